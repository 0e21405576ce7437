/*
 * Registration data for a new user: personal and contact fields, password and package id. Birth
 * date, district id and patron id are nullable, so they can be left out.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUser
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DocumentNumber { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public DateTime? BirthDate { get; set; }
        public string Address { get; set; }
        public int? DistrictId { get; set; }
        public string Password { get; set; }
        public int? PatronId { get; set; }
        public int PackageId { get; set; }
    }
}
