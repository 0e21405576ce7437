/*
 * Paging input for listing the detail rows of one wholesale order.
 */
namespace Welmetro.Entities.Request
{
    public class RequestOrderWholesaleDetailByOrderWholesaleId
    {
        public int OrderWholesaleId { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
