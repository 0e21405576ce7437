/*
 * Holds a single user id and nothing else.
 */
namespace Welmetro.Entities
{
    public class UserIdByTypePurchases
    {
        public int UserId { get; set; }
    }
}
