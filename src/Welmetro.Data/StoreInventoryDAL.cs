/*
 * Reads and changes per-store product stock in PostgreSQL through Dapper, with one row per store
 * and product in store_inventory and one history row per change in store_inventory_detail. The
 * read methods open their own connection and build their SQL from the two shared SELECT prefixes,
 * appending joins, WHERE, ORDER BY and paging clauses. Stock changes go through ChangeStock, which
 * runs inside a caller's transaction. UpdateStock wraps a single change in its own transaction and
 * commits only when the stock stays at zero or above.
 */
using Dapper;
using Melbera.Data;
using Npgsql;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Data
{
    public class StoreInventoryDAL : IStoreInventoryDAL
    {
        /// <summary>
        /// Prefix for inventory reads; callers append further joins or a WHERE after it, so it must
        /// end with its FROM/JOIN clause and carry no WHERE of its own.
        /// </summary>
        private const string SelectInventory = @"
            SELECT i.id, i.store_id, i.product_id, p.name AS product_name, i.stock
            FROM store_inventory i JOIN product p ON p.id = i.product_id";

        /// <summary>
        /// Prefix for history rows, reaching the product name through the inventory row; callers
        /// filter on columns of d or i.
        /// </summary>
        private const string SelectDetail = @"
            SELECT d.id, d.store_inventory_id, p.name AS product_name, d.quantity, d.stock_after, d.description, d.created_at
            FROM store_inventory_detail d JOIN store_inventory i ON i.id = d.store_inventory_id JOIN product p ON p.id = i.product_id";

        public StoreInventory GetStoreInventory(int storeId, int productId)
        {
            using var connection = Connection.Open();
            // Null when the store has no row for the product yet; ChangeStock creates the row on
            // the first change.
            return connection.QueryFirstOrDefault<StoreInventory>(SelectInventory + " WHERE i.store_id = @storeId AND i.product_id = @productId", new { storeId, productId });
        }

        public StoreInventory GetStockForWarehouse(int productId)
        {
            using var connection = Connection.Open();
            // Among warehouse stores that hold the product, ORDER BY s.id makes
            // QueryFirstOrDefault pick the lowest store id; null when none has a row.
            return connection.QueryFirstOrDefault<StoreInventory>(SelectInventory + " JOIN store s ON s.id = i.store_id WHERE s.is_warehouse AND i.product_id = @productId ORDER BY s.id", new { productId });
        }

        public StoreInventoryPagination GetStoreInventoryForAdminPagination(int storeId, string search, int pageNumber, int pageSize)
        {
            using var connection = Connection.Open();
            // A null search turns off the name filter, and ILIKE matches regardless of case. The
            // same clause and parameters feed the count, so TotalRecords counts every match across
            // all pages.
            string where = " WHERE i.store_id = @storeId AND (@search IS NULL OR p.name ILIKE '%' || @search || '%')";
            var parameters = new { storeId, search, pageNumber, pageSize };
            // Paging starts at 1: page 3 of size 10 gives OFFSET 20, which is rows 21 to 30. A
            // pageNumber below 1 gives a negative OFFSET, which PostgreSQL rejects.
            return new StoreInventoryPagination
            {
                StoreInventories = connection.Query<StoreInventory>(SelectInventory + where + " ORDER BY p.name LIMIT @pageSize OFFSET (@pageNumber - 1) * @pageSize", parameters).ToList(),
                TotalRecords = connection.ExecuteScalar<int>("SELECT COUNT(*) FROM store_inventory i JOIN product p ON p.id = i.product_id" + where, parameters)
            };
        }

        public StoreInventoryDetailPagination GetDetailStoreInventoryForAdminPagination(int storeInventoryId, int pageNumber, int pageSize)
        {
            using var connection = Connection.Open();
            var parameters = new { storeInventoryId, pageNumber, pageSize };
            // Newest history first by id; the count needs no joins because it filters on the
            // detail table alone.
            return new StoreInventoryDetailPagination
            {
                StoreInventoryDetails = connection.Query<StoreInventoryDetail>(SelectDetail + " WHERE d.store_inventory_id = @storeInventoryId ORDER BY d.id DESC LIMIT @pageSize OFFSET (@pageNumber - 1) * @pageSize", parameters).ToList(),
                TotalRecords = connection.ExecuteScalar<int>("SELECT COUNT(*) FROM store_inventory_detail WHERE store_inventory_id = @storeInventoryId", parameters)
            };
        }

        public List<StoreInventoryDetail> GetDetailStoreInventoryByStoreId(int storeId)
        {
            using var connection = Connection.Open();
            // History rows of every product of the store, oldest first.
            return connection.Query<StoreInventoryDetail>(SelectDetail + " WHERE i.store_id = @storeId ORDER BY d.id", new { storeId }).ToList();
        }

        // One stock change in its own transaction: the change row's id, null when the stock would go below zero
        public int? UpdateStock(int storeId, int productId, int quantity, string description)
        {
            using var connection = Connection.Open();
            // Disposing the transaction without Commit rolls it back, so a rejected change leaves
            // neither the increment nor a newly created inventory row behind.
            using var transaction = connection.BeginTransaction();
            int? id = ChangeStock(connection, transaction, storeId, productId, quantity, description);
            if (id != null)
            {
                transaction.Commit();
            }
            return id;
        }

        // Adds the signed quantity to a store's stock (creating the inventory row when missing) and records the change
        // with the stock after it, in the caller's transaction; null when the stock would go below zero
        public static int? ChangeStock(NpgsqlConnection connection, NpgsqlTransaction transaction, int storeId, int productId, int quantity, string description)
        {
            // Makes sure the row exists, so the UPDATE below hits exactly one row as QuerySingle
            // requires; ON CONFLICT needs a unique constraint on (store_id, product_id).
            connection.Execute("INSERT INTO store_inventory (store_id, product_id, stock) VALUES (@storeId, @productId, 0) ON CONFLICT (store_id, product_id) DO NOTHING",
                new { storeId, productId }, transaction);
            // The change is applied first and checked afterwards: the UPDATE locks the row until
            // the transaction ends, and RETURNING gives the new stock. For example, stock 5 and
            // quantity -7 give -2, so null is returned and the caller must roll back.
            StoreInventory inventory = connection.QuerySingle<StoreInventory>(
                "UPDATE store_inventory SET stock = stock + @quantity WHERE store_id = @storeId AND product_id = @productId RETURNING id, stock",
                new { storeId, productId, quantity }, transaction);
            // Nothing is undone here; the caller's transaction decides whether the negative stock
            // is discarded.
            if (inventory.Stock < 0)
            {
                return null;
            }
            // The history row keeps the signed quantity and the resulting stock; quantity 3 on
            // stock 5 records stock_after 8. The new row's id is returned.
            return connection.QuerySingle<int>(
                "INSERT INTO store_inventory_detail (store_inventory_id, quantity, stock_after, description) VALUES (@Id, @quantity, @Stock, @description) RETURNING id",
                new { inventory.Id, quantity, inventory.Stock, description }, transaction);
        }
    }
}
