using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IPurchaseDAL
    {
        bool HasPurchases(int userId);
        int? GetActiveNetworkPeriodId();
        int? SavePurchase(RequestPurchases request, int networkPeriodId, CalculationByTypePurchase calculation);
        GetPurchasesByUserPagination PurchasesByUserPagination(RequestPurchasesByUser request);
        GetDetailPurchaseByPurchasePagination DetailPurchasesByPurchasePagination(int purchaseId, int pageNumber, int pageSize);
        bool DeletePurchase(int purchaseId);
        bool SavePaymentDeposit(RequestPaymentDeposit request);
        GetPurchaseForAdminPagination GetPurchaseForAdminPagination(RequestPurchaseForAdmin request);
        EditPurchaseAdmin GetEditPurchaseAdmin(int purchaseId);
        bool UpdatePurchase(RequestUpdatePurchaseAdmin request);
        int GetCountPurchaseByStatus(string status);
        bool ValidatePurchase(int purchaseId);
        GetPurchasesByWholesalePagination GetPurchasesByWholesale(RequestPurchaseByWholesale request);
        bool ApproveShippingStatus(int purchaseId);
        List<PurchaseSummary> GetPurchaseForReport(DateTime startDate, DateTime endDate);
        List<PurchaseDetailReport> GetDetailPurchaseForReport(DateTime startDate, DateTime endDate);
    }
}
