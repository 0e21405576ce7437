/*
 * Paging input only, with page number and size, for the PromotionAmount45 admin listing.
 */
namespace Welmetro.Entities.Request
{
    public class RequestPromotionAmount45ForAdmin
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
