/*
 * Start and end dates that bound a purchase report request.
 */
namespace Welmetro.Entities.Request
{
    public class RequestPurchaseForReport
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
