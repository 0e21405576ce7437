/*
 * Carries only the id of the purchase to delete.
 */
namespace Welmetro.Entities.Request
{
    public class RequestDeletePurchase
    {
        public int PurchaseId { get; set; }
    }
}
