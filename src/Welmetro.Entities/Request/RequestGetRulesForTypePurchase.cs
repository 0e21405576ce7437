namespace Welmetro.Entities.Request
{
    /// <summary>
    /// Body asking for the rules of one wholesale purchase type.
    /// </summary>
    public class RequestGetRulesForTypePurchase
    {
        public int TypePurchaseWholesaleId { get; set; }
    }
}
