/*
 * Domain layer for store wholesale commissions that passes requests to ICommissionWholesaleDAL,
 * mostly unchanged or with an id taken out of the request. Two methods add logic of their own. The
 * user movement list is fetched and then given the store's balance from a second DAL call. A
 * member withdrawal with a non-positive amount is rejected before it reaches the DAL.
 */
using Melbera.Entities.Request;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class CommissionWholesaleManager
    {
        /// <summary>
        /// The only dependency; every method here calls through it.
        /// </summary>
        private readonly ICommissionWholesaleDAL _commissionWholesaleDAL;

        public CommissionWholesaleManager(ICommissionWholesaleDAL commissionWholesaleDAL)
        {
            _commissionWholesaleDAL = commissionWholesaleDAL;
        }

        // The store's sales, percent and commission of the period and its balance; null when the store is unknown
        public CommissionWholesaleByViewStore CommissionWholesaleByView(RequestCommissionWholesaleByViewStore request)
        {
            return _commissionWholesaleDAL.CommissionWholesaleByView(request.StoreId, request.NetworkPeriodId);
        }

        // The period's Pending store commissions become one credit per store; false when there are none
        public bool InsertComissionWholesaleTobeReceived(RequestCommissionPeriodId request)
        {
            return _commissionWholesaleDAL.InsertComissionWholesaleTobeReceived(request.NetworkPeriodId) > 0;
        }

        public GetMovementOfCommitteesWholesalePagination GetMovementOfCommitteesWholesaleForUser(RequestMovementOfCommitteesWholesaleForUser request)
        {
            // The page is fetched first; the balance is a separate call keyed only on the store
            // id, so it covers the whole store and is not summed from the page.
            GetMovementOfCommitteesWholesalePagination movements = _commissionWholesaleDAL.GetMovementOfCommitteesWholesaleForUser(request);
            movements.Balance = _commissionWholesaleDAL.GetBalance(request.StoreId);
            return movements;
        }

        public DetailMovementOfCommitteesWholesale GetDetailMovementOfCommitteesWholesale(RequestMovementOfCommitteesWholesaleId request)
        {
            return _commissionWholesaleDAL.GetDetailMovementOfCommitteesWholesale(request.MovementId);
        }

        // A withdrawal request; false when the amount is not positive or above the balance
        public bool SaveMovementOfCommitteesWholesale(RequestSaveMovementOfCommitteesWholesaleByUser request)
        {
            // Zero and negative amounts stop here, before any DAL call.
            if (request.Amount <= 0)
            {
                return false;
            }
            return _commissionWholesaleDAL.SaveMovementOfCommitteesWholesale(request);
        }

        public GetMovementOfCommitteesWholesalePaginationForAdmin GetMovementOfCommitteesWholesaleForAdmin(RequestMovementOfCommitteesWholesaleForAdmin request)
        {
            return _commissionWholesaleDAL.GetMovementOfCommitteesWholesaleForAdmin(request);
        }

        public bool SaveMovementOfCommitteesWholesaleForAdmin(RequestSaveMovementOfCommitteesWholesaleByAdmin request)
        {
            // Admin movements go straight to the DAL with no amount check here, unlike the member
            // path.
            return _commissionWholesaleDAL.SaveMovementOfCommitteesWholesaleForAdmin(request);
        }

        public bool UpdateMovementOfCommitteesWholesaleForAdmin(RequestUpdateMovementOfCommitteesWholesaleByAdmin request)
        {
            return _commissionWholesaleDAL.UpdateMovementOfCommitteesWholesaleForAdmin(request);
        }
    }
}
