/*
 * An information file as users see it: title, description, file name, type id and name, and
 * creation time.
 */
namespace Welmetro.Entities
{
    public class InformationFilesForUser
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        public int FileTypeId { get; set; }
        public string FileTypeName { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
