/*
 * Admin edit of an existing user by id. It has the same personal fields as RequestUser but no
 * password or patron id, and it adds an active flag.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUserDetailForAdmin
    {
        public int UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DocumentNumber { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public DateTime? BirthDate { get; set; }
        public string Address { get; set; }
        public int? DistrictId { get; set; }
        public int PackageId { get; set; }
        public bool Active { get; set; }
    }
}
