/*
 * Reads and writes the wholesale orders that stores place with the main warehouse, along with the
 * lookups used to price them: a purchase type's row and a product's wholesale price. Each method
 * opens its own connection. SaveOrder, DeleteOrderWholesale and ApproveOrderWholesale write
 * several rows inside one transaction and commit only at the end, so any return before Commit
 * leaves the transaction to be rolled back when it is disposed. An order starts Pending/Pending,
 * and only a Pending order can be deleted or approved. Approval is the step that moves stock from
 * the warehouse to the ordering store.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Data
{
    public class OrderWholesaleDAL : IOrderWholesaleDAL
    {
        /// <summary>
        /// Shared columns and joins for every order read. Because the joins are inner joins, an
        /// order whose store or purchase type row is missing is never returned.
        /// </summary>
        private const string SelectOrder = @"
            SELECT o.id, o.store_id, s.name AS store_name, t.name AS type_purchase_wholesale_name, o.total_amount, o.status,
                o.shipping_status, o.payment_image, o.operation_number, o.created_at
            FROM order_wholesale o JOIN store s ON s.id = o.store_id JOIN type_purchase_wholesale t ON t.id = o.type_purchase_wholesale_id";

        /// <summary>
        /// Null when no type has that id.
        /// </summary>
        public TypePurchaseWholesale GetTypePurchaseWholesale(int typePurchaseWholesaleId)
        {
            using var connection = Connection.Open();
            return connection.QueryFirstOrDefault<TypePurchaseWholesale>(
                "SELECT id, name, minimum_amount, discount_percent FROM type_purchase_wholesale WHERE id = @typePurchaseWholesaleId", new { typePurchaseWholesaleId });
        }

        /// <summary>
        /// Null both when the product does not exist and when its wholesale_price is NULL, so a
        /// caller cannot tell the two apart.
        /// </summary>
        public decimal? GetWholesalePrice(int productId)
        {
            using var connection = Connection.Open();
            return connection.QueryFirstOrDefault<decimal?>("SELECT wholesale_price FROM product WHERE id = @productId", new { productId });
        }

        // The order and its lines in one transaction; answers the order's id
        public int SaveOrder(int storeId, int typePurchaseWholesaleId, decimal totalAmount, List<OrderWholesaleDetail> details)
        {
            using var connection = Connection.Open();
            using var transaction = connection.BeginTransaction();
            // Both statuses start as Pending. totalAmount is stored as passed and is not
            // recomputed from the lines.
            int orderWholesaleId = connection.QuerySingle<int>(@"
                INSERT INTO order_wholesale (store_id, type_purchase_wholesale_id, total_amount, status, shipping_status)
                VALUES (@storeId, @typePurchaseWholesaleId, @totalAmount, 'Pending', 'Pending') RETURNING id",
                new { storeId, typePurchaseWholesaleId, totalAmount }, transaction);
            // Each line is written with the new order id, inside the transaction. An empty list
            // gives an order with no lines.
            foreach (OrderWholesaleDetail detail in details)
            {
                connection.Execute(@"
                    INSERT INTO order_wholesale_detail (order_wholesale_id, product_id, quantity, unit_price, subtotal)
                    VALUES (@orderWholesaleId, @ProductId, @Quantity, @UnitPrice, @Subtotal)",
                    new { orderWholesaleId, detail.ProductId, detail.Quantity, detail.UnitPrice, detail.Subtotal }, transaction);
            }
            transaction.Commit();
            return orderWholesaleId;
        }

        public GetWholesaleOrderHistoricalPagination GetWholesaleOrderHistorical(int storeId, int pageNumber, int pageSize)
        {
            using var connection = Connection.Open();
            var parameters = new { storeId, pageNumber, pageSize };
            // Pages start at 1, newest id first: pageNumber 3 with pageSize 10 skips (3-1)*10 = 20
            // rows and returns rows 21 to 30. The count filters on the store without the joins.
            return new GetWholesaleOrderHistoricalPagination
            {
                Orders = connection.Query<OrderWholesale>(SelectOrder + " WHERE o.store_id = @storeId ORDER BY o.id DESC LIMIT @pageSize OFFSET (@pageNumber - 1) * @pageSize", parameters).ToList(),
                TotalRecords = connection.ExecuteScalar<int>("SELECT COUNT(*) FROM order_wholesale WHERE store_id = @storeId", parameters)
            };
        }

        public GetWholesaleOrderForAdminPagination GetWholesaleOrderForAdmin(string status, int pageNumber, int pageSize)
        {
            using var connection = Connection.Open();
            var parameters = new { status, pageNumber, pageSize };
            // Same paging as the store history, but filtered on the exact status text. For
            // example, "Pending" lists the orders awaiting approval.
            return new GetWholesaleOrderForAdminPagination
            {
                Orders = connection.Query<OrderWholesale>(SelectOrder + " WHERE o.status = @status ORDER BY o.id DESC LIMIT @pageSize OFFSET (@pageNumber - 1) * @pageSize", parameters).ToList(),
                TotalRecords = connection.ExecuteScalar<int>("SELECT COUNT(*) FROM order_wholesale WHERE status = @status", parameters)
            };
        }

        public GetDetailOrderWholesalePagination GetDetailWholesaleOrder(int orderWholesaleId, int pageNumber, int pageSize)
        {
            using var connection = Connection.Open();
            var parameters = new { orderWholesaleId, pageNumber, pageSize };
            // Lines come in id order, which is the order SaveOrder inserted them.
            return new GetDetailOrderWholesalePagination
            {
                Details = connection.Query<OrderWholesaleDetail>(@"
                    SELECT d.id, d.product_id, p.name AS product_name, d.quantity, d.unit_price, d.subtotal
                    FROM order_wholesale_detail d JOIN product p ON p.id = d.product_id
                    WHERE d.order_wholesale_id = @orderWholesaleId ORDER BY d.id LIMIT @pageSize OFFSET (@pageNumber - 1) * @pageSize", parameters).ToList(),
                TotalRecords = connection.ExecuteScalar<int>("SELECT COUNT(*) FROM order_wholesale_detail WHERE order_wholesale_id = @orderWholesaleId", parameters)
            };
        }

        public OrderWholesale GetOrderWholesale(int orderWholesaleId)
        {
            using var connection = Connection.Open();
            // Null when the id is unknown.
            return connection.QueryFirstOrDefault<OrderWholesale>(SelectOrder + " WHERE o.id = @orderWholesaleId", new { orderWholesaleId });
        }

        // Deletes a pending order and its lines in one transaction; false when it is not pending
        public bool DeleteOrderWholesale(int orderWholesaleId)
        {
            using var connection = Connection.Open();
            using var transaction = connection.BeginTransaction();
            // The lines are removed before the order. If the order is not Pending, the early
            // return skips Commit, and disposing the transaction rolls these deletes back so the
            // lines survive.
            connection.Execute("DELETE FROM order_wholesale_detail WHERE order_wholesale_id = @orderWholesaleId", new { orderWholesaleId }, transaction);
            // Zero rows affected means either no such order or one that is no longer Pending.
            if (connection.Execute("DELETE FROM order_wholesale WHERE id = @orderWholesaleId AND status = 'Pending'", new { orderWholesaleId }, transaction) == 0)
            {
                return false;
            }
            transaction.Commit();
            return true;
        }

        public bool SavePaymentDepositWholesale(int orderWholesaleId, string paymentImage, string operationNumber)
        {
            using var connection = Connection.Open();
            // No status check: the image and operation number are overwritten on an order in any
            // status. Returns false only when the id is unknown.
            return connection.Execute("UPDATE order_wholesale SET payment_image = @paymentImage, operation_number = @operationNumber WHERE id = @orderWholesaleId",
                new { orderWholesaleId, paymentImage, operationNumber }) > 0;
        }

        // In one transaction: a pending order becomes Approved and each line's stock moves from the main warehouse to the store;
        // false (nothing written) when the order is not pending or the warehouse lacks stock
        public bool ApproveOrderWholesale(int orderWholesaleId)
        {
            using var connection = Connection.Open();
            using var transaction = connection.BeginTransaction();
            // The conditional UPDATE both guards and reads: it changes only a Pending row and
            // returns that row's store. Null therefore means the order is unknown or already past
            // Pending, and nothing has been written.
            int? storeId = connection.QueryFirstOrDefault<int?>(
                "UPDATE order_wholesale SET status = 'Approved' WHERE id = @orderWholesaleId AND status = 'Pending' RETURNING store_id", new { orderWholesaleId }, transaction);
            if (storeId == null)
            {
                return false;
            }
            // The main warehouse is the is_warehouse store with the lowest id, the same rule
            // ProductsWholesalePagination uses. QuerySingle throws when no store is a warehouse.
            int warehouseId = connection.QuerySingle<int>("SELECT id FROM store WHERE is_warehouse ORDER BY id LIMIT 1", null, transaction);
            string description = "Wholesale order " + orderWholesaleId;
            List<OrderWholesaleDetail> details = connection.Query<OrderWholesaleDetail>(
                "SELECT product_id, quantity FROM order_wholesale_detail WHERE order_wholesale_id = @orderWholesaleId ORDER BY id", new { orderWholesaleId }, transaction).ToList();
            foreach (OrderWholesaleDetail detail in details)
            {
                // For a 5-unit line on order 17, the warehouse gets -5 and the store +5, both
                // labelled "Wholesale order 17". Because of ||, the store is credited only after
                // the warehouse debit succeeds. A null from either call undoes the Approved status
                // and every earlier line.
                if (StoreInventoryDAL.ChangeStock(connection, transaction, warehouseId, detail.ProductId, -detail.Quantity, description) == null
                    || StoreInventoryDAL.ChangeStock(connection, transaction, storeId.Value, detail.ProductId, detail.Quantity, description) == null)
                {
                    transaction.Rollback();
                    return false;
                }
            }
            transaction.Commit();
            return true;
        }

        public bool ApproveShippingStatus(int orderWholesaleId)
        {
            using var connection = Connection.Open();
            // Sets Received whatever the order's status. Returns false only when the id is
            // unknown.
            return connection.Execute("UPDATE order_wholesale SET shipping_status = 'Received' WHERE id = @orderWholesaleId", new { orderWholesaleId }) > 0;
        }
    }
}
