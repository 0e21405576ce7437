/*
 * One page of wholesale order detail lines together with a record count.
 */
namespace Welmetro.Entities
{
    public class GetDetailOrderWholesalePagination
    {
        public List<OrderWholesaleDetail> Details { get; set; }
        public int TotalRecords { get; set; }
    }
}
