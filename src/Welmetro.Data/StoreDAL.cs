/*
 * Reads and edits stores: the lists for shopping and for admin, a store's own profile, the admin
 * search and detail, and a dashboard summary for a wholesale store. The summary draws on purchase,
 * order_wholesale and the active_network_period view that PurchaseDAL also reads.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data
{
    public class StoreDAL : IStoreDAL
    {
        private const string SelectStoreDetail = "SELECT id, name, address, phone, email, district_id, bank_account, is_warehouse, is_wholesale, commission_percent, active FROM store";

        public List<StoresForShopping> GetStoresForShopping()
        {
            using var connection = Connection.Open();
            // Only active stores, in id order. GetStoresForAdmin returns the same columns for
            // every store.
            return connection.Query<StoresForShopping>("SELECT id, name, address, is_wholesale, active FROM store WHERE active ORDER BY id").ToList();
        }

        public List<StoresForShopping> GetStoresForAdmin()
        {
            using var connection = Connection.Open();
            return connection.Query<StoresForShopping>("SELECT id, name, address, is_wholesale, active FROM store ORDER BY id").ToList();
        }

        // Approved purchases of the active period, purchases not yet delivered, pending wholesale orders; null when unknown store
        public InformationWholesale GetIndexInformationWholesale(int storeId)
        {
            using var connection = Connection.Open();
            // The approved CTE has aggregates and no GROUP BY, so it always gives exactly one row,
            // with 0 when the store sold nothing. The CROSS JOIN therefore keeps the store row,
            // and only an unknown store gives null. With no active period, the subquery is null,
            // nothing matches, and both count and amount are 0.
            return connection.QueryFirstOrDefault<InformationWholesale>(@"
                WITH approved AS (
                    SELECT COUNT(*)::int AS purchases_count, COALESCE(SUM(total_amount), 0) AS purchases_amount FROM purchase
                    WHERE store_id = @storeId AND status = 'Approved' AND network_period_id = (SELECT id FROM active_network_period))
                SELECT s.name AS store_name, a.purchases_count, a.purchases_amount,
                    (SELECT COUNT(*)::int FROM purchase WHERE store_id = s.id AND shipping_status <> 'Delivered') AS pending_delivery_count,
                    (SELECT COUNT(*)::int FROM order_wholesale WHERE store_id = s.id AND status = 'Pending') AS pending_orders_count
                FROM store s CROSS JOIN approved a WHERE s.id = @storeId", new { storeId });
        }

        public InformationWholesaleProfile GetInformationWholesaleProfile(int storeId)
        {
            using var connection = Connection.Open();
            // id comes back as store_id. Null when the store is unknown.
            return connection.QueryFirstOrDefault<InformationWholesaleProfile>(
                "SELECT id AS store_id, name, address, phone, email, bank_account FROM store WHERE id = @storeId", new { storeId });
        }

        public bool UpdateInformationWholesaleProfile(RequestInformationWholesaleProfile request)
        {
            using var connection = Connection.Open();
            // Changes only the contact and bank fields. The warehouse, wholesale, commission and
            // active settings are left unchanged.
            return connection.Execute(
                "UPDATE store SET name = @Name, address = @Address, phone = @Phone, email = @Email, bank_account = @BankAccount WHERE id = @StoreId", request) > 0;
        }

        public GetStoreForAdminPagination GetStoreForAdmin(RequestStoreForAdmin request)
        {
            // A null Search matches every store, and the same text filters both the rows and the
            // count.
            const string where = " WHERE name ILIKE '%' || COALESCE(@Search, '') || '%'";
            using var connection = Connection.Open();
            using var results = connection.QueryMultiple(
                SelectStoreDetail + where + " ORDER BY id LIMIT @PageSize OFFSET (@PageNumber - 1) * @PageSize;" +
                "SELECT COUNT(*)::int FROM store" + where, request);
            return new GetStoreForAdminPagination { Stores = results.Read<StoreDetailForAdmin>().ToList(), TotalRecords = results.ReadSingle<int>() };
        }

        public void SaveStore(RequestSaveStore request)
        {
            using var connection = Connection.Open();
            // is_warehouse is not among the inserted columns, so it takes the table's default. The
            // new id is not returned.
            connection.Execute(@"
                INSERT INTO store (name, address, phone, email, district_id, bank_account, is_wholesale, commission_percent, active)
                VALUES (@Name, @Address, @Phone, @Email, @DistrictId, @BankAccount, @IsWholesale, @CommissionPercent, @Active)", request);
        }

        public bool UpdateStore(RequestUpdateStore request)
        {
            using var connection = Connection.Open();
            // is_warehouse is not changed here either. Returns false when the id is unknown.
            return connection.Execute(@"
                UPDATE store SET name = @Name, address = @Address, phone = @Phone, email = @Email, district_id = @DistrictId,
                    bank_account = @BankAccount, is_wholesale = @IsWholesale, commission_percent = @CommissionPercent, active = @Active
                WHERE id = @StoreId", request) > 0;
        }

        public StoreDetailForAdmin DetailStoreForAdmin(int storeId)
        {
            using var connection = Connection.Open();
            // Null when the id is unknown.
            return connection.QueryFirstOrDefault<StoreDetailForAdmin>(SelectStoreDetail + " WHERE id = @storeId", new { storeId });
        }
    }
}
