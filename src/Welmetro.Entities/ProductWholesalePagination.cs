/*
 * A page of wholesale products with a record count.
 */
namespace Welmetro.Entities
{
    public class ProductWholesalePagination
    {
        public List<ProductWholesale> Products { get; set; }
        public int TotalRecords { get; set; }
    }
}
