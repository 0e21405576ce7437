/*
 * Handles member accounts: registration, profile and password changes, admin listing and editing,
 * patron lookup, deletion and a user export through ExcelReport. Writes are preceded by checks
 * against the data layer: unique document and email, an existing patron, the current password, or
 * no purchases, commissions or sponsored members. A failed check comes back as a ResponseSaveUser
 * with Status false, or as false, except the password check, which throws. Passwords reach the
 * data layer here only as BCrypt hashes.
 */
using BraroMex.Entities;
using Melbera.CrossCutting;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class UserManager
    {
        private readonly IUserDAL _userDAL;
        private readonly INetworkPeriodDAL _networkPeriodDAL;
        private readonly IUserNetworkDAL _userNetworkDAL;
        private readonly IUserCommissionDAL _userCommissionDAL;
        private readonly IPurchaseDAL _purchaseDAL;

        public UserManager(IUserDAL userDAL, INetworkPeriodDAL networkPeriodDAL, IUserNetworkDAL userNetworkDAL,
            IUserCommissionDAL userCommissionDAL, IPurchaseDAL purchaseDAL)
        {
            _userDAL = userDAL;
            _networkPeriodDAL = networkPeriodDAL;
            _userNetworkDAL = userNetworkDAL;
            _userCommissionDAL = userCommissionDAL;
            _purchaseDAL = purchaseDAL;
        }

        // Registers a member under its patron, in the active period (or none)
        public ResponseSaveUser RegisterUser(RequestUser requestUser)
        {
            // The checks run in order and the first failure returns, so a request with both a
            // taken document number and a taken email reports only the document.
            if (_userDAL.ExistsDocumentNumber(requestUser.DocumentNumber))
            {
                return new ResponseSaveUser { Status = false, Message = "The document number is already registered" };
            }
            // UpdateUserProfile passes the member's own id in this slot, where registration passes
            // 0.
            if (_userDAL.ExistsEmail(requestUser.Email, 0))
            {
                return new ResponseSaveUser { Status = false, Message = "The email is already registered" };
            }
            // A null PatronId skips this check, so a member can be registered with no patron.
            if (requestUser.PatronId != null && !_userDAL.ExistsUser(requestUser.PatronId.Value))
            {
                return new ResponseSaveUser { Status = false, Message = "The patron does not exist" };
            }
            // With no active period this stays null, and activePeriod?.Id passes null to the data
            // layer instead of throwing.
            NetworkPeriod activePeriod = _networkPeriodDAL.GetNetworkPeriodActive();
            // BCrypt salts each hash itself, so the same password gives different hashes and only
            // Verify can match them.
            string passwordHash = BCrypt.Net.BCrypt.HashPassword(requestUser.Password);
            int userId = _userDAL.RegisterUser(requestUser, passwordHash, activePeriod?.Id);
            return new ResponseSaveUser { Status = true, Message = "Success", UserId = userId };
        }

        public UserProfile GetUserProfile(int userId)
        {
            return _userDAL.GetUserProfile(userId);
        }

        public ResponseSaveUser UpdateUserProfile(RequestUpdateUserProfile requestUser)
        {
            if (_userDAL.ExistsEmail(requestUser.Email, requestUser.UserId))
            {
                return new ResponseSaveUser { Status = false, Message = "The email is already registered" };
            }
            if (!_userDAL.UpdateUserProfile(requestUser))
            {
                return new ResponseSaveUser { Status = false, Message = "Incorrect data" };
            }
            return new ResponseSaveUser { Status = true, Message = "Success", UserId = requestUser.UserId };
        }

        public void UpdatePassword(RequestUpdatePassword requestPassword)
        {
            string passwordHash = _userDAL.GetPasswordHash(requestPassword.UserId);
            // The null test comes first, so Verify never receives a missing hash; an unknown user
            // and a wrong password both end in the same exception.
            if (passwordHash == null || !BCrypt.Net.BCrypt.Verify(requestPassword.CurrentPassword, passwordHash))
            {
                throw new Exception("The current password is incorrect");
            }
            _userDAL.UpdatePassword(requestPassword.UserId, BCrypt.Net.BCrypt.HashPassword(requestPassword.NewPassword));
        }

        public GetUserForAdminPagination GetUserForAdminPagination(RequestUserForAdmin requestUserForAdmin)
        {
            return _userDAL.GetUserForAdminPagination(requestUserForAdmin);
        }

        public UserDetailForAdmin GetUserDetailForAdmin(RequestGetUserProfile requestUser)
        {
            return _userDAL.GetUserDetailForAdmin(requestUser.UserId);
        }

        public bool UpdateUserForAdmin(RequestUserDetailForAdmin userProfile)
        {
            return _userDAL.UpdateUserForAdmin(userProfile);
        }

        public List<PatronDropDown> GetDropDownPatrons(RequestGetDropDownPatron requestPatron)
        {
            return _userDAL.GetDropDownPatrons(requestPatron.Search);
        }

        // A member with purchases, commissions or sponsored members is kept
        public bool DeleteUser(RequestDeleteUser requestDelete)
        {
            // The || stops at the first lookup that returns true; any one of the three is enough
            // to keep the member and return false.
            if (_purchaseDAL.HasPurchases(requestDelete.UserId) || _userCommissionDAL.HasCommissions(requestDelete.UserId)
                || _userNetworkDAL.HasSponsoredUsers(requestDelete.UserId))
            {
                return false;
            }
            return _userDAL.DeleteUser(requestDelete.UserId);
        }

        public string GetUserForReport()
        {
            return ExcelReport.Generate(_userDAL.GetUserForReport(), "Users");
        }
    }
}
