/*
 * Stores member purchases and their lines, pages through them for members, stores and admins, and
 * answers the figures used for reports and points. SavePurchase creates a purchase as
 * Pending/Pending and takes its stock from the chosen store. While the purchase is Pending, it can
 * be deleted (which puts that stock back) or validated to Approved. Only Approved purchases count
 * in GetApprovedPoints and in StoreDAL's store summary. The paged lists share SelectPurchase and
 * Page through QueryPurchases, each supplying only its own WHERE text.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data
{
    public class PurchaseDAL : IPurchaseDAL
    {
        public bool HasPurchases(int userId)
        {
            using var connection = Connection.Open();
            // True for a purchase in any status.
            return connection.ExecuteScalar<bool>("SELECT EXISTS (SELECT 1 FROM purchase WHERE user_id = @userId)", new { userId });
        }

        /// <summary>
        /// Inner joins to user, store, purchase type, payment type and period. A purchase lacking
        /// any of these rows is left out of every list built on this text.
        /// </summary>
        private const string SelectPurchase = @"
            SELECT p.id, p.user_id, u.first_name || ' ' || u.last_name AS user_full_name, s.name AS store_name, t.name AS type_purchase_name,
                   y.name AS type_payment_name, n.name AS network_period_name, p.total_amount, p.total_points, p.status, p.shipping_status, p.created_at
            FROM purchase p
            JOIN users u ON u.id = p.user_id
            JOIN store s ON s.id = p.store_id
            JOIN type_purchase t ON t.id = p.type_purchase_id
            JOIN type_payment y ON y.id = p.type_payment_id
            JOIN network_period n ON n.id = p.network_period_id";

        /// <summary>
        /// Newest purchase first. Page 2 with PageSize 20 skips 20 rows and returns rows 21 to 40.
        /// </summary>
        private const string Page = " ORDER BY p.id DESC LIMIT @PageSize OFFSET (@PageNumber - 1) * @PageSize";

        // A page of purchases matching the filter and the count of all that match
        private static (List<PurchaseSummary> Rows, int Total) QueryPurchases(string where, object parameters)
        {
            using var connection = Connection.Open();
            // The where text is appended both to the joined select and to a count over purchase p
            // with no joins. It may therefore refer only to p's columns and to request properties.
            using var results = connection.QueryMultiple(SelectPurchase + where + Page + "; SELECT COUNT(*)::int FROM purchase p" + where, parameters);
            return (results.Read<PurchaseSummary>().ToList(), results.ReadSingle<int>());
        }

        // The period whose dates contain today; the latest started when several do
        public int? GetActiveNetworkPeriodId()
        {
            using var connection = Connection.Open();
            // Null when no period is active.
            return connection.QueryFirstOrDefault<int?>("SELECT id FROM active_network_period");
        }

        // In one transaction: the purchase (Pending/Pending), its lines and the stock taken from the store;
        // answers the purchase id, null (nothing written) when a stock would go below zero
        public int? SavePurchase(RequestPurchases request, int networkPeriodId, CalculationByTypePurchase calculation)
        {
            using var connection = Connection.Open();
            using var transaction = connection.BeginTransaction();
            // Totals are taken from the calculation as given, and both statuses start as Pending.
            int purchaseId = connection.QuerySingle<int>(@"
                INSERT INTO purchase (user_id, store_id, type_purchase_id, type_payment_id, network_period_id, total_amount, total_points, status, shipping_status)
                VALUES (@UserId, @StoreId, @TypePurchaseId, @TypePaymentId, @networkPeriodId, @TotalAmount, @TotalPoints, 'Pending', 'Pending') RETURNING id",
                new { request.UserId, request.StoreId, request.TypePurchaseId, request.TypePaymentId, networkPeriodId, calculation.TotalAmount, calculation.TotalPoints }, transaction);
            // Each line is stored, and then its quantity is taken from the purchase's store,
            // labelled for example "Purchase 42".
            foreach (CalculationProduct line in calculation.Products)
            {
                connection.Execute(@"
                    INSERT INTO purchase_detail (purchase_id, product_id, quantity, unit_price, subtotal, points, gift)
                    VALUES (@purchaseId, @ProductId, @Quantity, @UnitPrice, @Subtotal, @Points, @Gift)",
                    new { purchaseId, line.ProductId, line.Quantity, line.UnitPrice, line.Subtotal, line.Points, line.Gift }, transaction);
                if (StoreInventoryDAL.ChangeStock(connection, transaction, request.StoreId, line.ProductId, -line.Quantity, "Purchase " + purchaseId) == null)
                {
                    // Returning without Commit lets disposal roll back the purchase row, its lines
                    // and any stock already taken.
                    return null;
                }
            }
            transaction.Commit();
            return purchaseId;
        }

        public GetPurchasesByUserPagination PurchasesByUserPagination(RequestPurchasesByUser request)
        {
            var (rows, total) = QueryPurchases(" WHERE p.user_id = @UserId", request);
            return new GetPurchasesByUserPagination { Purchases = rows, TotalRecords = total };
        }

        public GetDetailPurchaseByPurchasePagination DetailPurchasesByPurchasePagination(int purchaseId, int pageNumber, int pageSize)
        {
            using var connection = Connection.Open();
            var parameters = new { purchaseId, pageNumber, pageSize };
            return new GetDetailPurchaseByPurchasePagination
            {
                PurchaseDetails = connection.Query<PurchaseDetail>(@"
                    SELECT d.id, d.product_id, r.name AS product_name, d.quantity, d.unit_price, d.subtotal, d.points, d.gift
                    FROM purchase_detail d JOIN product r ON r.id = d.product_id WHERE d.purchase_id = @purchaseId
                    ORDER BY d.id LIMIT @pageSize OFFSET (@pageNumber - 1) * @pageSize", parameters).ToList(),
                TotalRecords = connection.ExecuteScalar<int>("SELECT COUNT(*) FROM purchase_detail WHERE purchase_id = @purchaseId", parameters)
            };
        }

        // In one transaction: a Pending purchase gives its stock back and is deleted with its lines; false when it is not Pending
        public bool DeletePurchase(int purchaseId)
        {
            using var connection = Connection.Open();
            using var transaction = connection.BeginTransaction();
            // FOR UPDATE locks the Pending purchase until commit, so a ValidatePurchase running at
            // the same time waits and then finds the row gone. Null means the purchase is unknown
            // or no longer Pending, and nothing has been changed.
            int? storeId = connection.QueryFirstOrDefault<int?>("SELECT store_id FROM purchase WHERE id = @purchaseId AND status = 'Pending' FOR UPDATE", new { purchaseId }, transaction);
            if (storeId == null)
            {
                return false;
            }
            foreach (PurchaseDetail line in connection.Query<PurchaseDetail>("SELECT product_id, quantity FROM purchase_detail WHERE purchase_id = @purchaseId ORDER BY id", new { purchaseId }, transaction))
            {
                // Adds the quantity back to the same store, reversing SavePurchase's -Quantity,
                // labelled for example "Delete purchase 42".
                StoreInventoryDAL.ChangeStock(connection, transaction, storeId.Value, line.ProductId, line.Quantity, "Delete purchase " + purchaseId);
            }
            // Both deletes go in one command: the lines first, then the purchase.
            connection.Execute("DELETE FROM purchase_detail WHERE purchase_id = @purchaseId; DELETE FROM purchase WHERE id = @purchaseId", new { purchaseId }, transaction);
            transaction.Commit();
            return true;
        }

        public bool SavePaymentDeposit(RequestPaymentDeposit request)
        {
            using var connection = Connection.Open();
            // Overwrites the deposit fields on a purchase in any status. Returns false only when
            // the id is unknown.
            return connection.Execute("UPDATE purchase SET payment_image = @PaymentImage, operation_number = @OperationNumber, deposit_date = @DepositDate WHERE id = @PurchaseId", request) > 0;
        }

        // Optional filters: Status and NetworkPeriodId (null = all)
        public GetPurchaseForAdminPagination GetPurchaseForAdminPagination(RequestPurchaseForAdmin request)
        {
            // Status "Pending" with a null period lists every pending purchase across all periods.
            // With both filters null, every purchase is listed.
            var (rows, total) = QueryPurchases(" WHERE (@Status IS NULL OR p.status = @Status) AND (@NetworkPeriodId IS NULL OR p.network_period_id = @NetworkPeriodId)", request);
            return new GetPurchaseForAdminPagination { Purchases = rows, TotalRecords = total };
        }

        public EditPurchaseAdmin GetEditPurchaseAdmin(int purchaseId)
        {
            using var connection = Connection.Open();
            // Also returns the ids, deposit fields and observation that the summary lists omit,
            // with deposit_date cast to timestamp. Only user and store are joined here. Null when
            // the id is unknown.
            return connection.QueryFirstOrDefault<EditPurchaseAdmin>(@"
                SELECT p.id, p.user_id, u.first_name || ' ' || u.last_name AS user_full_name, p.store_id, s.name AS store_name, p.type_purchase_id,
                       p.type_payment_id, p.network_period_id, p.total_amount, p.total_points, p.status, p.shipping_status, p.payment_image,
                       p.operation_number, p.deposit_date::timestamp AS deposit_date, p.observation, p.created_at
                FROM purchase p JOIN users u ON u.id = p.user_id JOIN store s ON s.id = p.store_id WHERE p.id = @purchaseId", new { purchaseId });
        }

        public bool UpdatePurchase(RequestUpdatePurchaseAdmin request)
        {
            using var connection = Connection.Open();
            // Changes only the two types and the observation. Totals, statuses and stock are left
            // as they are.
            return connection.Execute("UPDATE purchase SET type_purchase_id = @TypePurchaseId, type_payment_id = @TypePaymentId, observation = @Observation WHERE id = @PurchaseId", request) > 0;
        }

        public int GetCountPurchaseByStatus(string status)
        {
            using var connection = Connection.Open();
            // Counts by exact status text across all stores and periods.
            return connection.ExecuteScalar<int>("SELECT COUNT(*) FROM purchase WHERE status = @status", new { status });
        }

        // Pending → Approved; false when the purchase is not Pending
        public bool ValidatePurchase(int purchaseId)
        {
            using var connection = Connection.Open();
            // Because the status test is in the UPDATE itself, only one of two calls for the same
            // purchase can get true.
            return connection.Execute("UPDATE purchase SET status = 'Approved' WHERE id = @purchaseId AND status = 'Pending'", new { purchaseId }) > 0;
        }

        public GetPurchasesByWholesalePagination GetPurchasesByWholesale(RequestPurchaseByWholesale request)
        {
            // Purchases made at the given store, paged like the other lists.
            var (rows, total) = QueryPurchases(" WHERE p.store_id = @StoreId", request);
            return new GetPurchasesByWholesalePagination { Purchases = rows, TotalRecords = total };
        }

        public bool ApproveShippingStatus(int purchaseId)
        {
            using var connection = Connection.Open();
            // Sets Delivered whatever the status. Returns false only when the id is unknown.
            // Wholesale orders use Received instead.
            return connection.Execute("UPDATE purchase SET shipping_status = 'Delivered' WHERE id = @purchaseId", new { purchaseId }) > 0;
        }

        // Purchases created in the date range (both days included)
        public List<PurchaseSummary> GetPurchaseForReport(DateTime startDate, DateTime endDate)
        {
            using var connection = Connection.Open();
            // created_at and both parameters are cut to dates, so the time parts of startDate and
            // endDate are ignored. A purchase made at any hour of endDate is included.
            return connection.Query<PurchaseSummary>(SelectPurchase + " WHERE p.created_at::date BETWEEN @startDate::date AND @endDate::date ORDER BY p.id",
                new { startDate, endDate }).ToList();
        }

        // Lines of the purchases created in the date range (both days included)
        public List<PurchaseDetailReport> GetDetailPurchaseForReport(DateTime startDate, DateTime endDate)
        {
            using var connection = Connection.Open();
            // Same day-based range as GetPurchaseForReport, one row per line, grouped by purchase
            // and then in line order.
            return connection.Query<PurchaseDetailReport>(@"
                SELECT p.id AS purchase_id, p.created_at, u.first_name || ' ' || u.last_name AS user_full_name, r.name AS product_name,
                       d.quantity, d.unit_price, d.subtotal, d.points, d.gift
                FROM purchase_detail d JOIN purchase p ON p.id = d.purchase_id JOIN users u ON u.id = p.user_id JOIN product r ON r.id = d.product_id
                WHERE p.created_at::date BETWEEN @startDate::date AND @endDate::date ORDER BY p.id, d.id", new { startDate, endDate }).ToList();
        }

        // The member's own approved purchase points in the period
        public int GetApprovedPoints(int userId, int networkPeriodId)
        {
            using var connection = Connection.Open();
            // COALESCE gives 0 when nothing is approved, and the sum is cast to int for the
            // result.
            return connection.ExecuteScalar<int>("SELECT COALESCE(SUM(total_points), 0)::int FROM purchase WHERE user_id = @userId AND network_period_id = @networkPeriodId AND status = 'Approved'", new { userId, networkPeriodId });
        }
    }
}
