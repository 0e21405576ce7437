/*
 * Gives the order screens the wholesale purchase types, either as the full list or as the one
 * entry whose Id matches a request. It reads them through the data-access object on every call.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class TypePurchaseWholesaleManager
    {
        private readonly ITypePurchaseWholesaleDAL _typePurchaseWholesaleDAL;

        public TypePurchaseWholesaleManager(ITypePurchaseWholesaleDAL typePurchaseWholesaleDAL)
        {
            _typePurchaseWholesaleDAL = typePurchaseWholesaleDAL;
        }

        public List<TypePurchaseWholesale> GetTypePurchaseWholesaleForOrder()
        {
            return _typePurchaseWholesaleDAL.GetTypePurchaseWholesale();
        }

        // The type's minimum amount and discount; null when the type is unknown
        public TypePurchaseWholesale GetRulesForWholesaleOrder(RequestGetRulesForTypePurchase request)
        {
            // The list is filtered in memory, so if Ids repeat, the first one returned wins.
            return _typePurchaseWholesaleDAL.GetTypePurchaseWholesale().FirstOrDefault(type => type.Id == request.TypePurchaseWholesaleId);
        }
    }
}
