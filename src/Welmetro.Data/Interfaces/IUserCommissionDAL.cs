using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IUserCommissionDAL
    {
        bool HasCommissions(int userId);
        int InsertCommissions(int? purchaseId, int? networkPeriodId, string bonusType);
        bool ExistsNetworkPeriod(int networkPeriodId);
        void DeletePendingCommissions(int networkPeriodId, string bonusType);
        CommissionByUser GetCommissionByUser(int userId, int networkPeriodId);
        GetUserCommissionPagination GetUserCommissionForAdmin(RequestUserCommissionForAdmin request);
        DetailCommissionByCommissionId GetDetailCommissionByCommissionId(int commissionId);
        bool UpdateCommissionUserByCommissionId(RequestUpdateCommissionByCommissionId request);
        List<ReportNetworkWithCommission> GetReportNetworkWithCommission(int networkPeriodId);
        List<DetailCommissionByCommissionId> GetReportGeneralCommission(int networkPeriodId);
    }
}
