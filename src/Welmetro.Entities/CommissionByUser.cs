/*
 * A member's period commissions by bonus type, plus Points, which UserCommissionManager fills from
 * approved purchases.
 */
namespace Welmetro.Entities
{
    public class CommissionByUser
    {
        public decimal PatronBonus { get; set; }
        public decimal TeamBonus { get; set; }
        public decimal RTIBonus { get; set; }
        public decimal RetirementBonus { get; set; }
        public decimal TotalCommission { get; set; }
        public int Points { get; set; }
    }
}
