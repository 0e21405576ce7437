/*
 * Handles wholesale orders placed by stores. It prices and checks a new order against the main
 * warehouse, pages a store's orders, the admin's orders and an order's lines, and moves an order
 * through deletion, approval, payment deposit and shipping receipt. Each state change loads the
 * order, checks it and then calls the data layer, and a refusal comes back as null rather than an
 * exception. The responses carry the order's id and total as read before the change.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class OrderWholesaleManager
    {
        private readonly IOrderWholesaleDAL _orderWholesaleDAL;
        private readonly IStoreInventoryDAL _storeInventoryDAL;
        private readonly IStoreDAL _storeDAL;

        public OrderWholesaleManager(IOrderWholesaleDAL orderWholesaleDAL, IStoreInventoryDAL storeInventoryDAL, IStoreDAL storeDAL)
        {
            _orderWholesaleDAL = orderWholesaleDAL;
            _storeInventoryDAL = storeInventoryDAL;
            _storeDAL = storeDAL;
        }

        // Wholesale prices less the type's discount; null when the type or a product is unknown,
        // a line is above the main warehouse's stock or the total is below the type's minimum
        public ResponseOrderWholesale SaveOrder(RequestOrderWholesale request)
        {
            // The whole order is judged before anything is saved, and a missing type or product
            // list returns null at once.
            TypePurchaseWholesale type = _orderWholesaleDAL.GetTypePurchaseWholesale(request.TypePurchaseWholesaleId);
            if (type == null || request.Products == null)
            {
                return null;
            }
            List<OrderWholesaleDetail> details = new List<OrderWholesaleDetail>();
            foreach (ProductCart product in request.Products)
            {
                // Each line needs a wholesale price and a main-warehouse row holding at least its
                // quantity; one failing line rejects the whole order.
                decimal? wholesalePrice = _orderWholesaleDAL.GetWholesalePrice(product.ProductId);
                StoreInventory warehouse = _storeInventoryDAL.GetStockForWarehouse(product.ProductId);
                if (wholesalePrice == null || warehouse == null || warehouse.Stock < product.Quantity)
                {
                    return null;
                }
                // The unit price is rounded to two decimals before the quantity is applied.
                // Math.Round on a decimal rounds midpoints to even, so 12.345 becomes 12.34 and
                // three units give a subtotal of 37.02.
                decimal unitPrice = Math.Round(wholesalePrice.Value * (1 - type.DiscountPercent / 100), 2);
                details.Add(new OrderWholesaleDetail
                {
                    ProductId = product.ProductId,
                    Quantity = product.Quantity,
                    UnitPrice = unitPrice,
                    Subtotal = unitPrice * product.Quantity
                });
            }
            // The minimum is compared with the discounted total, and a total exactly equal to the
            // minimum is accepted.
            decimal totalAmount = details.Sum(detail => detail.Subtotal);
            if (totalAmount < type.MinimumAmount)
            {
                return null;
            }
            // The order is written only after every check passes, with the computed lines and
            // total, and the data layer's new id is returned.
            int orderWholesaleId = _orderWholesaleDAL.SaveOrder(request.StoreId, request.TypePurchaseWholesaleId, totalAmount, details);
            return new ResponseOrderWholesale { OrderWholesaleId = orderWholesaleId, TotalAmount = totalAmount };
        }

        public GetWholesaleOrderHistoricalPagination GetWholesaleOrderHistorical(RequestOrderWholesaleByStore request)
        {
            return _orderWholesaleDAL.GetWholesaleOrderHistorical(request.StoreId, request.PageNumber, request.PageSize);
        }

        public GetWholesaleOrderForAdminPagination GetWholesaleOrderForAdmin(RequestOrderWholesaleByAdmin request)
        {
            return _orderWholesaleDAL.GetWholesaleOrderForAdmin(request.Status, request.PageNumber, request.PageSize);
        }

        public GetDetailOrderWholesalePagination GetDetailWholesaleOrder(RequestOrderWholesaleDetailByOrderWholesaleId request)
        {
            return _orderWholesaleDAL.GetDetailWholesaleOrder(request.OrderWholesaleId, request.PageNumber, request.PageSize);
        }

        // Only a pending order is deleted; null otherwise
        public ResponseOrderWholesale DeleteOrderWholesale(RequestOrderWholesaleId request)
        {
            OrderWholesale order = _orderWholesaleDAL.GetOrderWholesale(request.OrderWholesaleId);
            // The status test is an exact, case-sensitive match on Pending. Short-circuit
            // evaluation means the delete is tried only when the order exists and passes it, and a
            // failed delete also yields null.
            if (order == null || order.Status != "Pending" || !_orderWholesaleDAL.DeleteOrderWholesale(order.Id))
            {
                return null;
            }
            // The total comes from the order loaded before the deletion.
            return new ResponseOrderWholesale { OrderWholesaleId = order.Id, TotalAmount = order.TotalAmount };
        }

        // Only a pending order is approved, moving its stock from the main warehouse to the store; null otherwise or when stock lacks
        public ResponseOrderWholesale ApproveOrderWholesale(RequestOrderWholesaleId request)
        {
            OrderWholesale order = _orderWholesaleDAL.GetOrderWholesale(request.OrderWholesaleId);
            // This is the same guard as for deletion: unknown or non-pending orders never reach
            // the data layer, and a false from it also gives null.
            if (order == null || order.Status != "Pending" || !_orderWholesaleDAL.ApproveOrderWholesale(order.Id))
            {
                return null;
            }
            return new ResponseOrderWholesale { OrderWholesaleId = order.Id, TotalAmount = order.TotalAmount };
        }

        // Null when the order is unknown
        public ResponseOrderWholesale SavePaymentDepositWholesale(RequestSavePaymentDepositWholesale request)
        {
            OrderWholesale order = _orderWholesaleDAL.GetOrderWholesale(request.OrderWholesaleId);
            // No status is checked here, so a deposit can be recorded for an order in any state;
            // the image and operation number go to the data layer as given.
            if (order == null || !_orderWholesaleDAL.SavePaymentDepositWholesale(order.Id, request.PaymentImage, request.OperationNumber))
            {
                return null;
            }
            return new ResponseOrderWholesale { OrderWholesaleId = order.Id, TotalAmount = order.TotalAmount };
        }

        // Shipping becomes Received; null when the order is unknown
        public ResponseOrderWholesale ApproveShippingStatus(RequestOrderWholesaleId request)
        {
            OrderWholesale order = _orderWholesaleDAL.GetOrderWholesale(request.OrderWholesaleId);
            // Like the deposit, this has no status check, only the existence check and the data
            // layer's flag.
            if (order == null || !_orderWholesaleDAL.ApproveShippingStatus(order.Id))
            {
                return null;
            }
            return new ResponseOrderWholesale { OrderWholesaleId = order.Id, TotalAmount = order.TotalAmount };
        }
    }
}
