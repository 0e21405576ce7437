/*
 * A page of commission rows for the admin list, with a record count.
 */
namespace Welmetro.Entities
{
    public class GetUserCommissionPagination
    {
        public List<UserCommissionForAdmin> UserCommissions { get; set; }
        public int TotalRecords { get; set; }
    }
}
