/*
 * A page of store products with a record count.
 */
namespace Welmetro.Entities
{
    public class ProductStorePagination
    {
        public List<ProductStore> Products { get; set; }
        public int TotalRecords { get; set; }
    }
}
