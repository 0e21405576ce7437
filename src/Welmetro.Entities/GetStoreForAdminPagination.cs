/*
 * A page of stores in admin form, with a record count.
 */
namespace Welmetro.Entities
{
    public class GetStoreForAdminPagination
    {
        public List<StoreDetailForAdmin> Stores { get; set; }
        public int TotalRecords { get; set; }
    }
}
