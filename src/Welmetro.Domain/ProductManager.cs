/*
 * Domain layer for products. Store and wholesale catalog pages, name search, the admin page, the
 * edit form and autocomplete pass straight to the product data layer. Saving and updating also
 * write an application log entry under the Product module.
 */
using Melbera.Entities;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class ProductManager
    {
        private readonly IProductDAL _productDAL;
        private readonly IApplicationLogDAL _applicationLogDAL;

        public ProductManager(IProductDAL productDAL, IApplicationLogDAL applicationLogDAL)
        {
            _productDAL = productDAL;
            _applicationLogDAL = applicationLogDAL;
        }

        public ProductStorePagination ProductsPagination(RequestProductPagination request)
        {
            return _productDAL.ProductsPagination(request);
        }

        public ProductStorePagination ProductsByNamePagination(RequestProductByNamePagination request)
        {
            return _productDAL.ProductsByNamePagination(request);
        }

        public ProductForAdminPagination GetProductForAdminPagination(RequestProductForAdmin request)
        {
            return _productDAL.GetProductForAdminPagination(request);
        }

        public ProductEdit GetProductForEdit(RequestGetProductForEdit request)
        {
            return _productDAL.GetProductForEdit(request.ProductId);
        }

        public bool SaveProduct(SaveProduct saveProduct)
        {
            // The log text uses the id returned by the save, for example "Product 17 Shampoo
            // saved". The method has no false path: once the save returns, the entry is logged and
            // true is returned.
            int productId = _productDAL.SaveProduct(saveProduct);
            _applicationLogDAL.InsertApplicationLog(new ApplicationLog { Module = "Product", Action = "SaveProduct", Description = $"Product {productId} {saveProduct.Name} saved" });
            return true;
        }

        // False when the product is unknown
        public bool UpdateProduct(ProductEdit productEdit)
        {
            // An update the data layer rejects returns before logging, so the log holds only
            // updates that took effect.
            if (!_productDAL.UpdateProduct(productEdit))
            {
                return false;
            }
            _applicationLogDAL.InsertApplicationLog(new ApplicationLog { Module = "Product", Action = "UpdateProduct", Description = $"Product {productEdit.ProductId} {productEdit.Name} updated" });
            return true;
        }

        public ProductWholesalePagination ProductsWholesalePagination(RequestProductWholesalePagination request)
        {
            return _productDAL.ProductsWholesalePagination(request);
        }

        public List<ProductDropDown> GetDropDownProduct(RequestProductAutocomplete request)
        {
            // Only the search text reaches the data layer.
            return _productDAL.GetDropDownProduct(request.Search);
        }
    }
}
