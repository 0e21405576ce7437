using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data.Interfaces
{
    public interface IProductDAL
    {
        ProductStorePagination ProductsPagination(RequestProductPagination request);
        ProductStorePagination ProductsByNamePagination(RequestProductByNamePagination request);
        ProductForAdminPagination GetProductForAdminPagination(RequestProductForAdmin request);
        ProductEdit GetProductForEdit(int productId);
        int SaveProduct(SaveProduct saveProduct);
        bool UpdateProduct(ProductEdit productEdit);
        ProductWholesalePagination ProductsWholesalePagination(RequestProductWholesalePagination request);
        List<ProductDropDown> GetDropDownProduct(string search);
        List<ProductEdit> GetProductsByIds(List<int> productIds);
    }
}
