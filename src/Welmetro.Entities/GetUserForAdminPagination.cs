/*
 * A page of members for the admin list, with a record count.
 */
namespace Welmetro.Entities
{
    public class GetUserForAdminPagination
    {
        public List<UserForAdmin> Users { get; set; }
        public int TotalRecords { get; set; }
    }
}
