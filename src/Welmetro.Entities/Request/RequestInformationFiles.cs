/*
 * Page number and size for information files, with an optional file type id.
 */
namespace Welmetro.Entities.Request
{
    public class RequestInformationFiles
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public int? FileTypeId { get; set; }
    }
}
