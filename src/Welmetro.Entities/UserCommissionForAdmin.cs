/*
 * Admin commission listing row: user id, full name, document number and decimal total commission.
 */
namespace Welmetro.Entities
{
    public class UserCommissionForAdmin
    {
        public int UserId { get; set; }
        public string FullName { get; set; }
        public string DocumentNumber { get; set; }
        public decimal TotalCommission { get; set; }
    }
}
