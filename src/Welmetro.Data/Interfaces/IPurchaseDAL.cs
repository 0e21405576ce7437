namespace Welmetro.Data.Interfaces
{
    public interface IPurchaseDAL
    {
        bool HasPurchases(int userId);
    }
}
