/*
 * An information file as listed for admins, with its type name, an Active flag and creation time.
 */
namespace Welmetro.Entities
{
    public class InformationFilesForAdmin
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string FileName { get; set; }
        public string FileTypeName { get; set; }
        public bool Active { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
