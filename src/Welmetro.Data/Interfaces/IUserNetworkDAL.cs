namespace Welmetro.Data.Interfaces
{
    public interface IUserNetworkDAL
    {
        bool HasSponsoredUsers(int userId);
    }
}
