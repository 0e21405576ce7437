/*
 * Serves the product lists that the shop, the wholesale catalogue and the admin screens page
 * through, plus single-product reads and writes. Each paged method sends its page query and its
 * COUNT in one QueryMultiple batch built from the same FROM/WHERE text, so the total always uses
 * the same filter as the rows. Results are read in statement order: rows first, then the count.
 * PageNumber and PageSize come from the request object, and pages start at 1.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data
{
    public class ProductDAL : IProductDAL
    {
        // Active products with stock in the store
        private const string FromProductsStore = " FROM product p JOIN store_inventory i ON i.product_id = p.id WHERE i.store_id = @StoreId AND p.active AND i.stock > 0";

        public ProductStorePagination ProductsPagination(RequestProductPagination request)
        {
            return ProductsStore(FromProductsStore, request);
        }

        public ProductStorePagination ProductsByNamePagination(RequestProductByNamePagination request)
        {
            // A null Name becomes the pattern '%%', which lists everything. A Name of "tea"
            // matches any product name containing it, in any letter case.
            return ProductsStore(FromProductsStore + " AND p.name ILIKE '%' || COALESCE(@Name, '') || '%'", request);
        }

        private static ProductStorePagination ProductsStore(string from, object request)
        {
            using var connection = Connection.Open();
            // Sorting by name and then id keeps rows that share a name in a fixed order, so pages
            // neither repeat nor skip them. COUNT is cast to int because PostgreSQL returns bigint
            // for it.
            using var results = connection.QueryMultiple(
                "SELECT p.id, p.name, p.description, p.image, p.price, p.points, i.stock" + from + " ORDER BY p.name, p.id LIMIT @PageSize OFFSET (@PageNumber - 1) * @PageSize;" +
                "SELECT COUNT(*)::int" + from, request);
            return new ProductStorePagination { Products = results.Read<ProductStore>().ToList(), TotalRecords = results.ReadSingle<int>() };
        }

        public ProductForAdminPagination GetProductForAdminPagination(RequestProductForAdmin request)
        {
            // There is no active filter here, so the admin also sees inactive products. A null
            // Search lists all of them.
            const string from = " FROM product WHERE name ILIKE '%' || COALESCE(@Search, '') || '%'";
            using var connection = Connection.Open();
            using var results = connection.QueryMultiple(
                "SELECT id, name, image, price, wholesale_price, points, active" + from + " ORDER BY id DESC LIMIT @PageSize OFFSET (@PageNumber - 1) * @PageSize;" +
                "SELECT COUNT(*)::int" + from, request);
            return new ProductForAdminPagination { Products = results.Read<ProductForAdmin>().ToList(), TotalRecords = results.ReadSingle<int>() };
        }

        public ProductEdit GetProductForEdit(int productId)
        {
            using var connection = Connection.Open();
            // id is returned under the name product_id. Null when the product is unknown.
            return connection.QueryFirstOrDefault<ProductEdit>(
                "SELECT id AS product_id, name, description, image, price, wholesale_price, points, active FROM product WHERE id = @productId", new { productId });
        }

        public int SaveProduct(SaveProduct saveProduct)
        {
            using var connection = Connection.Open();
            // Answers the new product's id from RETURNING.
            return connection.ExecuteScalar<int>(@"
                INSERT INTO product (name, description, image, price, wholesale_price, points, active)
                VALUES (@Name, @Description, @Image, @Price, @WholesalePrice, @Points, @Active) RETURNING id", saveProduct);
        }

        public bool UpdateProduct(ProductEdit productEdit)
        {
            using var connection = Connection.Open();
            // False when no product has that ProductId.
            return connection.Execute(@"
                UPDATE product SET name = @Name, description = @Description, image = @Image, price = @Price,
                    wholesale_price = @WholesalePrice, points = @Points, active = @Active
                WHERE id = @ProductId", productEdit) > 0;
        }

        // Active products with the main warehouse's stock
        public ProductWholesalePagination ProductsWholesalePagination(RequestProductWholesalePagination request)
        {
            using var connection = Connection.Open();
            // The LEFT JOIN keeps active products that have no warehouse inventory row, shown with
            // stock 0. If no store is a warehouse, the subquery is null and every stock reads 0.
            // The count covers all active products, matching that list.
            using var results = connection.QueryMultiple(@"
                SELECT p.id, p.name, p.image, p.wholesale_price, COALESCE(i.stock, 0) AS stock
                FROM product p LEFT JOIN store_inventory i ON i.product_id = p.id
                    AND i.store_id = (SELECT id FROM store WHERE is_warehouse ORDER BY id LIMIT 1)
                WHERE p.active ORDER BY p.name, p.id LIMIT @PageSize OFFSET (@PageNumber - 1) * @PageSize;
                SELECT COUNT(*)::int FROM product WHERE active", request);
            return new ProductWholesalePagination { Products = results.Read<ProductWholesale>().ToList(), TotalRecords = results.ReadSingle<int>() };
        }

        public List<ProductDropDown> GetDropDownProduct(string search)
        {
            using var connection = Connection.Open();
            // Inactive products are included. At most 20 names, in alphabetical order.
            return connection.Query<ProductDropDown>(
                "SELECT id, name FROM product WHERE name ILIKE '%' || COALESCE(@search, '') || '%' ORDER BY name, id LIMIT 20", new { search }).ToList();
        }

        // The products of a cart, for pricing
        public List<ProductEdit> GetProductsByIds(List<int> productIds)
        {
            using var connection = Connection.Open();
            // There is no ORDER BY, so rows come back in no set order. Ids with no product are
            // simply absent, an id passed twice still gives one row, and inactive products are
            // included.
            return connection.Query<ProductEdit>("SELECT id AS product_id, name, price, wholesale_price, points FROM product WHERE id = ANY(@productIds)", new { productIds }).ToList();
        }
    }
}
