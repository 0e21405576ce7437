using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface ITypePurchaseDAL
    {
        List<TypePurchase> GetTypePurchases();
        bool HasApprovedAffiliation(int userId);
    }
}
