namespace Welmetro.Data.Interfaces
{
    public interface IPurchaseDAL
    {
        int GetApprovedPoints(int userId, int networkPeriodId);
    }
}
