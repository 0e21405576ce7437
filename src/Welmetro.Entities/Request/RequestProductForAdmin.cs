/*
 * Paging input for an admin product listing filtered by search text.
 */
namespace Welmetro.Entities.Request
{
    public class RequestProductForAdmin
    {
        public string Search { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
