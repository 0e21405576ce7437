/*
 * Password change input: a user id with the current password and the new one.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUpdatePassword
    {
        public int UserId { get; set; }
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
