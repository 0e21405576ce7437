using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IUserDAL
    {
        bool ExistsDocumentNumber(string documentNumber);
        bool ExistsEmail(string email, int exceptUserId);
        bool ExistsUser(int userId);
        int RegisterUser(RequestUser requestUser, string passwordHash, int? networkPeriodId);
        UserProfile GetUserProfile(int userId);
        bool UpdateUserProfile(RequestUpdateUserProfile requestUser);
        string GetPasswordHash(int userId);
        void UpdatePassword(int userId, string passwordHash);
        GetUserForAdminPagination GetUserForAdminPagination(RequestUserForAdmin request);
        UserDetailForAdmin GetUserDetailForAdmin(int userId);
        bool UpdateUserForAdmin(RequestUserDetailForAdmin userProfile);
        List<PatronDropDown> GetDropDownPatrons(string search);
        bool DeleteUser(int userId);
        List<UserReport> GetUserForReport();
    }
}
