/*
 * Carries a commission id and the decimal amount to update it with.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUpdateCommissionByCommissionId
    {
        public int CommissionId { get; set; }
        public decimal Amount { get; set; }
    }
}
