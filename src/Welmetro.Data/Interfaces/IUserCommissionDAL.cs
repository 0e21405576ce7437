namespace Welmetro.Data.Interfaces
{
    public interface IUserCommissionDAL
    {
        bool HasCommissions(int userId);
    }
}
