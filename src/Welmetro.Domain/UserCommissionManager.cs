/*
 * Runs the member commission side: one member's period totals, reruns of the bonus engine per
 * bonus type and of store commissions, admin paging, detail and update of single commissions, and
 * two Excel reports. Each rerun first asks the data layer whether the network period exists; when
 * it does not, it returns false without touching any rows, so callers learn of a bad period from
 * the result rather than an exception. The four bonus entry points differ only in the bonus-type
 * string they pass to the shared private Recalculation.
 */
using Melbera.CrossCutting;
using Melbera.Entities.Request;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class UserCommissionManager
    {
        private readonly IUserCommissionDAL _userCommissionDAL;
        private readonly IPurchaseDAL _purchaseDAL;
        private readonly ICommissionWholesaleDAL _commissionWholesaleDAL;

        public UserCommissionManager(IUserCommissionDAL userCommissionDAL, IPurchaseDAL purchaseDAL, ICommissionWholesaleDAL commissionWholesaleDAL)
        {
            _userCommissionDAL = userCommissionDAL;
            _purchaseDAL = purchaseDAL;
            _commissionWholesaleDAL = commissionWholesaleDAL;
        }

        // The member's totals of the period by bonus type and its own approved purchase points
        public CommissionByUser GetCommissionByUser(RequestUserCommissionByUser request)
        {
            CommissionByUser commission = _userCommissionDAL.GetCommissionByUser(request.UserId, request.NetworkPeriodId);
            // Points comes from the purchase data, not the commission query, and overwrites
            // whatever the first call put there. The first call must return an object, since its
            // Points is set here straight away.
            commission.Points = _purchaseDAL.GetApprovedPoints(request.UserId, request.NetworkPeriodId);
            return commission;
        }

        public bool RecalculationPatronBonus(RequestCommissionPeriodId request)
        {
            // This string goes unchanged to both the delete and the insert in Recalculation, so it
            // has to match the bonus type those calls work with; the same holds for the three
            // methods below.
            return Recalculation(request.NetworkPeriodId, "PatronBonus");
        }

        public bool RecalculationRetirementBonus(RequestCommissionPeriodId request)
        {
            return Recalculation(request.NetworkPeriodId, "RetirementBonus");
        }

        public bool RecalculationRTIBonus(RequestCommissionPeriodId request)
        {
            return Recalculation(request.NetworkPeriodId, "RTIBonus");
        }

        public bool RecalculationTeamBonus(RequestCommissionPeriodId request)
        {
            return Recalculation(request.NetworkPeriodId, "TeamBonus");
        }

        // The store commissions of the period written again (ToBeReceived ones stay); false when the period is unknown
        public bool RecalculationCommissionWholesale(RequestCommissionPeriodId request)
        {
            if (!_userCommissionDAL.ExistsNetworkPeriod(request.NetworkPeriodId))
            {
                return false;
            }
            _commissionWholesaleDAL.RecalculationCommissionWholesale(request.NetworkPeriodId);
            return true;
        }

        public GetUserCommissionPagination GetUserCommissionForAdmin(RequestUserCommissionForAdmin request)
        {
            return _userCommissionDAL.GetUserCommissionForAdmin(request);
        }

        public DetailCommissionByCommissionId GetDetailCommissionByCommissionId(RequestCommissionId request)
        {
            return _userCommissionDAL.GetDetailCommissionByCommissionId(request.CommissionId);
        }

        // Only a Pending commission may change
        public bool UpdateCommissionUserByCommissionId(RequestUpdateCommissionByCommissionId request)
        {
            return _userCommissionDAL.UpdateCommissionUserByCommissionId(request);
        }

        public string GetReportNetworkWithCommission(RequestCommissionPeriodId request)
        {
            // The rows go to ExcelReport.Generate together with the report name, and its string
            // result is returned as is; GetReportGeneralCommission below works the same way.
            return ExcelReport.Generate(_userCommissionDAL.GetReportNetworkWithCommission(request.NetworkPeriodId), "NetworkWithCommission");
        }

        public string GetReportGeneralCommission(RequestCommissionPeriodId request)
        {
            return ExcelReport.Generate(_userCommissionDAL.GetReportGeneralCommission(request.NetworkPeriodId), "GeneralCommission");
        }

        // Deletes the bonus type's Pending rows of the period and runs the engine for it; false when the period is unknown
        private bool Recalculation(int networkPeriodId, string bonusType)
        {
            if (!_userCommissionDAL.ExistsNetworkPeriod(networkPeriodId))
            {
                return false;
            }
            // Deleting before inserting means a repeated run replaces the earlier Pending rows of
            // this bonus type instead of leaving them beside the new ones.
            _userCommissionDAL.DeletePendingCommissions(networkPeriodId, bonusType);
            _userCommissionDAL.InsertCommissions(null, networkPeriodId, bonusType);
            return true;
        }
    }
}
