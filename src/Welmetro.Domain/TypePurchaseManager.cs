using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Domain
{
    public class TypePurchaseManager
    {
        private readonly ITypePurchaseDAL _typePurchaseDAL;

        public TypePurchaseManager(ITypePurchaseDAL typePurchaseDAL)
        {
            _typePurchaseDAL = typePurchaseDAL;
        }

        // A member without an approved affiliation purchase may only affiliate; once affiliated, only the other types
        public List<TypePurchase> GetTypePurchases(int userId)
        {
            bool affiliated = _typePurchaseDAL.HasApprovedAffiliation(userId);
            return _typePurchaseDAL.GetTypePurchases().Where(type => type.Affiliation != affiliated).ToList();
        }

        public List<TypePurchase> GetTypePurchasesForEditPurchase()
        {
            return _typePurchaseDAL.GetTypePurchases();
        }
    }
}
