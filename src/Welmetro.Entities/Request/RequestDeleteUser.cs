/*
 * The member to delete; UserManager.DeleteUser may still refuse the deletion.
 */
namespace Welmetro.Entities.Request
{
    public class RequestDeleteUser
    {
        public int UserId { get; set; }
    }
}
