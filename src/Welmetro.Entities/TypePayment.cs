/*
 * Payment type lookup row: id, name and active flag.
 */
namespace Welmetro.Entities
{
    public class TypePayment
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
    }
}
