/*
 * Pairs a user id with a network period id for commission lookups.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUserCommissionByUser
    {
        public int UserId { get; set; }
        public int NetworkPeriodId { get; set; }
    }
}
