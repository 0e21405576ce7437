/*
 * Contract for members' commission movements, implemented by MovementOfCommitteesDAL. It covers
 * period settlement, the balance, withdrawal requests, admin movements and status changes, paged
 * user and admin listings, a detail read and a date-range report.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IMovementOfCommitteesDAL
    {
        /// <summary>
        /// Turns a period's Pending commissions into one Approved credit per member and returns how
        /// many were written.
        /// </summary>
        int InsertComissionTobeReceived(int networkPeriodId);
        GetMovementOfCommitteesPagination GetMovementOfCommitteesForUser(RequestMovementOfCommittees request);
        decimal GetBalance(int userId);
        bool SaveMovementOfCommittees(RequestSaveMovementOfCommitteesByUser request);
        GetMovementOfCommitteesPaginationForAdmin GetMovementOfCommitteesForAdmin(RequestMovementOfCommitteesForAdmin request);
        bool SaveMovementOfCommitteesForAdmin(RequestSaveMovementOfCommitteesByAdmin request);
        bool UpdateMovementOfCommitteesForAdmin(RequestUpdateMovementOfCommitteesByAdmin request);
        DetailMovementOfCommittees GetDetailMovementOfCommittees(int movementId);
        List<DetailMovementOfCommittees> GetMovementOfCommitteesForReport(RequestMovementOfCommitteesForReport request);
    }
}
