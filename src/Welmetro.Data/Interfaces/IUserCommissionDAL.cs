namespace Welmetro.Data.Interfaces
{
    public interface IUserCommissionDAL
    {
        bool HasCommissions(int userId);
        int InsertCommissions(int? purchaseId, int? networkPeriodId, string bonusType);
    }
}
