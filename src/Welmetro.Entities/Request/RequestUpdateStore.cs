/*
 * Full update of a store by id: contact fields, a district id that can be null, bank account,
 * wholesale flag, decimal commission percent and active flag.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUpdateStore
    {
        public int StoreId { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public int? DistrictId { get; set; }
        public string BankAccount { get; set; }
        public bool IsWholesale { get; set; }
        public decimal CommissionPercent { get; set; }
        public bool Active { get; set; }
    }
}
