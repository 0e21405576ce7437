/*
 * Purchase type row with a decimal discount percent and an Affiliation flag.
 */
namespace Welmetro.Entities
{
    public class TypePurchase
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal DiscountPercent { get; set; }
        public bool Affiliation { get; set; }
    }
}
