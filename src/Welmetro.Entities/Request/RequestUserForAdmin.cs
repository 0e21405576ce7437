/*
 * Paging input with search text for the admin user listing.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUserForAdmin
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public string Search { get; set; }
    }
}
