/*
 * New profile values for a store: name, address, phone, email and bank account.
 */
namespace Welmetro.Entities.Request
{
    public class RequestInformationWholesaleProfile
    {
        public int StoreId { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string BankAccount { get; set; }
    }
}
