/*
 * Store summary for shopping: id, name, address, wholesale flag and active flag.
 */
namespace Welmetro.Entities
{
    public class StoresForShopping
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public bool IsWholesale { get; set; }
        public bool Active { get; set; }
    }
}
