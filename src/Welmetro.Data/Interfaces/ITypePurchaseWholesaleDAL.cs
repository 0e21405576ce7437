using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface ITypePurchaseWholesaleDAL
    {
        List<TypePurchaseWholesale> GetTypePurchaseWholesale();
    }
}
