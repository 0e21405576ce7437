/*
 * Paging input for listing the purchases of one user id.
 */
namespace Welmetro.Entities.Request
{
    public class RequestPurchasesByUser
    {
        public int UserId { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
