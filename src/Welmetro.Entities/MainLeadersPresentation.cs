/*
 * A member shown among leaders: id, name, profile image and total commission.
 */
namespace Welmetro.Entities
{
    public class MainLeadersPresentation
    {
        public int UserId { get; set; }
        public string FullName { get; set; }
        public string ProfileImage { get; set; }
        public decimal TotalCommission { get; set; }
    }
}
