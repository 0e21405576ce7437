/*
 * Contract for wholesale store commissions and the store's movement ledger, implemented by
 * CommissionWholesaleDAL. It covers per-period recalculation and settlement, the balance,
 * withdrawal requests, admin movements, and paged user and admin listings.
 */
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface ICommissionWholesaleDAL
    {
        void RecalculationCommissionWholesale(int networkPeriodId);
        CommissionWholesaleByViewStore CommissionWholesaleByView(int storeId, int networkPeriodId);
        /// <summary>
        /// Settles only rows still Pending, which RecalculationCommissionWholesale writes, and
        /// returns how many stores were credited.
        /// </summary>
        int InsertComissionWholesaleTobeReceived(int networkPeriodId);
        GetMovementOfCommitteesWholesalePagination GetMovementOfCommitteesWholesaleForUser(RequestMovementOfCommitteesWholesaleForUser request);
        decimal GetBalance(int storeId);
        DetailMovementOfCommitteesWholesale GetDetailMovementOfCommitteesWholesale(int movementId);
        bool SaveMovementOfCommitteesWholesale(RequestSaveMovementOfCommitteesWholesaleByUser request);
        GetMovementOfCommitteesWholesalePaginationForAdmin GetMovementOfCommitteesWholesaleForAdmin(RequestMovementOfCommitteesWholesaleForAdmin request);
        bool SaveMovementOfCommitteesWholesaleForAdmin(RequestSaveMovementOfCommitteesWholesaleByAdmin request);
        bool UpdateMovementOfCommitteesWholesaleForAdmin(RequestUpdateMovementOfCommitteesWholesaleByAdmin request);
    }
}
