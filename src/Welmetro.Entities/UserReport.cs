/*
 * Flat user row for reports: personal and contact fields, a nullable birth date, an active flag
 * and creation time. District, patron and package are strings rather than ids.
 */
namespace Welmetro.Entities
{
    public class UserReport
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DocumentNumber { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public DateTime? BirthDate { get; set; }
        public string Address { get; set; }
        public string District { get; set; }
        public string Patron { get; set; }
        public string Package { get; set; }
        public bool Active { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
