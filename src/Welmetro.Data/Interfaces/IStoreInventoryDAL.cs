/*
 * Contract for per-product stock. It covers one store's stock and the warehouse stock of a
 * product, paged admin listings with a search text, a store's detail lines, and stock updates that
 * carry a description.
 */
using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface IStoreInventoryDAL
    {
        StoreInventory GetStoreInventory(int storeId, int productId);
        StoreInventory GetStockForWarehouse(int productId);
        StoreInventoryPagination GetStoreInventoryForAdminPagination(int storeId, string search, int pageNumber, int pageSize);
        StoreInventoryDetailPagination GetDetailStoreInventoryForAdminPagination(int storeInventoryId, int pageNumber, int pageSize);
        List<StoreInventoryDetail> GetDetailStoreInventoryByStoreId(int storeId);
        int? UpdateStock(int storeId, int productId, int quantity, string description);
    }
}
