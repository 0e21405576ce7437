/*
 * A page of wholesale orders for the admin list, with a record count.
 */
namespace Welmetro.Entities
{
    public class GetWholesaleOrderForAdminPagination
    {
        public List<OrderWholesale> Orders { get; set; }
        public int TotalRecords { get; set; }
    }
}
