/*
 * A page of PromotionAmount45 entries with a record count.
 */
namespace Welmetro.Entities
{
    public class PromotionAmount45Pagination
    {
        public List<PromotionAmount45> Promotions { get; set; }
        public int TotalRecords { get; set; }
    }
}
