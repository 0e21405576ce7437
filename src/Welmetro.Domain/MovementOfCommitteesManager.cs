/*
 * Domain layer for commission movements. It turns a period's commissions into credits, pages a
 * user's movements with the balance attached, takes withdrawal requests, lets an admin list, save
 * and edit movements, shows one movement's detail and exports an Excel report. Most methods hand
 * their request straight to the movement data layer. The user page, the withdrawal guard and the
 * insert's count-to-flag step add logic of their own.
 */
using Melbera.CrossCutting;
using Melbera.Entities.Request;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class MovementOfCommitteesManager
    {
        private readonly IMovementOfCommitteesDAL _movementOfCommitteesDAL;
        private readonly IUserCommissionDAL _userCommissionDAL;

        public MovementOfCommitteesManager(IMovementOfCommitteesDAL movementOfCommitteesDAL, IUserCommissionDAL userCommissionDAL)
        {
            _movementOfCommitteesDAL = movementOfCommitteesDAL;
            _userCommissionDAL = userCommissionDAL;
        }

        // The period's Pending commissions become one credit per member; false when there are none
        public bool InsertComissionTobeReceived(RequestCommissionPeriodId request)
        {
            // The data layer returns how many rows it inserted, so any positive count gives true
            // and zero gives false.
            return _movementOfCommitteesDAL.InsertComissionTobeReceived(request.NetworkPeriodId) > 0;
        }

        public GetMovementOfCommitteesPagination GetMovementOfCommitteesForUser(RequestMovementOfCommittees request)
        {
            // The page comes from one query and the balance from a second keyed only by UserId, so
            // the balance is not limited to the rows on this page.
            GetMovementOfCommitteesPagination movements = _movementOfCommitteesDAL.GetMovementOfCommitteesForUser(request);
            movements.Balance = _movementOfCommitteesDAL.GetBalance(request.UserId);
            return movements;
        }

        // A withdrawal request; false when the amount is not positive or above the balance
        public bool SaveMovementOfCommittees(RequestSaveMovementOfCommitteesByUser request)
        {
            // Zero and negative amounts are refused here before any call to the data layer, so a
            // request of 0 returns false.
            if (request.Amount <= 0)
            {
                return false;
            }
            return _movementOfCommitteesDAL.SaveMovementOfCommittees(request);
        }

        public GetMovementOfCommitteesPaginationForAdmin GetMovementOfCommitteesForAdmin(RequestMovementOfCommitteesForAdmin request)
        {
            return _movementOfCommitteesDAL.GetMovementOfCommitteesForAdmin(request);
        }

        public bool SaveMovementOfCommitteesForAdmin(RequestSaveMovementOfCommitteesByAdmin request)
        {
            return _movementOfCommitteesDAL.SaveMovementOfCommitteesForAdmin(request);
        }

        public bool UpdateMovementOfCommitteesForAdmin(RequestUpdateMovementOfCommitteesByAdmin request)
        {
            return _movementOfCommitteesDAL.UpdateMovementOfCommitteesForAdmin(request);
        }

        public DetailMovementOfCommittees GetDetailMovementOfCommittees(RequestMovementOfCommitteesId request)
        {
            return _movementOfCommitteesDAL.GetDetailMovementOfCommittees(request.MovementId);
        }

        public string GetMovementOfCommitteesForReport(RequestMovementOfCommitteesForReport request)
        {
            // The rows selected by the request's filters go to the generator with the name
            // MovementOfCommittees, and its string result is returned unchanged.
            return ExcelReport.Generate(_movementOfCommitteesDAL.GetMovementOfCommitteesForReport(request), "MovementOfCommittees");
        }
    }
}
