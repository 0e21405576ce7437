/*
 * Admin user listing row: names, document number, email, active flag and creation time. Patron and
 * package are given by name rather than by id.
 */
namespace Welmetro.Entities
{
    public class UserForAdmin
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DocumentNumber { get; set; }
        public string Email { get; set; }
        public string PatronName { get; set; }
        public string PackageName { get; set; }
        public bool Active { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
