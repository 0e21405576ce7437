/*
 * A page of admin product rows with a record count.
 */
namespace Welmetro.Entities
{
    public class ProductForAdminPagination
    {
        public List<ProductForAdmin> Products { get; set; }
        public int TotalRecords { get; set; }
    }
}
