/*
 * Data to add an information file: title, description, stored file name and type id.
 */
namespace Welmetro.Entities.Request
{
    public class RequestInsertInformationFiles
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        public int FileTypeId { get; set; }
    }
}
