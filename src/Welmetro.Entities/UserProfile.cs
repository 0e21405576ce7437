/*
 * User profile view: personal and contact fields, a birth date and district id that can be null,
 * and a profile image string. Patron and package are given by name rather than by id.
 */
namespace Welmetro.Entities
{
    public class UserProfile
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DocumentNumber { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public DateTime? BirthDate { get; set; }
        public string Address { get; set; }
        public int? DistrictId { get; set; }
        public string ProfileImage { get; set; }
        public string PatronName { get; set; }
        public string PackageName { get; set; }
    }
}
