/*
 * Contract for wholesale orders. It covers purchase types and wholesale prices, saving an order
 * with its detail lines, paged listings for a store, for admins by status and for one order's
 * lines, and the delete, payment deposit and approval steps.
 */
using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface IOrderWholesaleDAL
    {
        TypePurchaseWholesale GetTypePurchaseWholesale(int typePurchaseWholesaleId);
        /// <summary>
        /// Returns decimal?, so a caller must handle a null price.
        /// </summary>
        decimal? GetWholesalePrice(int productId);
        int SaveOrder(int storeId, int typePurchaseWholesaleId, decimal totalAmount, List<OrderWholesaleDetail> details);
        GetWholesaleOrderHistoricalPagination GetWholesaleOrderHistorical(int storeId, int pageNumber, int pageSize);
        GetWholesaleOrderForAdminPagination GetWholesaleOrderForAdmin(string status, int pageNumber, int pageSize);
        GetDetailOrderWholesalePagination GetDetailWholesaleOrder(int orderWholesaleId, int pageNumber, int pageSize);
        OrderWholesale GetOrderWholesale(int orderWholesaleId);
        bool DeleteOrderWholesale(int orderWholesaleId);
        bool SavePaymentDepositWholesale(int orderWholesaleId, string paymentImage, string operationNumber);
        bool ApproveOrderWholesale(int orderWholesaleId);
        bool ApproveShippingStatus(int orderWholesaleId);
    }
}
