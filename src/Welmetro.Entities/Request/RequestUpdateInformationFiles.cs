/*
 * Full update of an information file record by id: title, description, file name, file type id and
 * active flag.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUpdateInformationFiles
    {
        public int InformationFilesId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        public int FileTypeId { get; set; }
        public bool Active { get; set; }
    }
}
