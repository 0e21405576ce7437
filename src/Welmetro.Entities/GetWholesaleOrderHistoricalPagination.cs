/*
 * A page of past wholesale orders, with a record count.
 */
namespace Welmetro.Entities
{
    public class GetWholesaleOrderHistoricalPagination
    {
        public List<OrderWholesale> Orders { get; set; }
        public int TotalRecords { get; set; }
    }
}
