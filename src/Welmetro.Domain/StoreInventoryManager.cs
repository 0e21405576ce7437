/*
 * Covers the stock held by stores and the main warehouse, and the pricing of a shopping cart.
 * Lookups and admin pages read through the inventory data layer, and UpdateStockForAdmin applies a
 * signed change and logs it. NewCalculationByTypePurchase combines the purchase type, the product
 * prices, the user's package price and the promotions in force into one calculation.
 * PurchasesManager.SavePurchase checks that calculation against store stock before saving.
 */
using Melbera.CrossCutting;
using Melbera.Entities;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class StoreInventoryManager
    {
        private readonly IStoreInventoryDAL _storeInventoryDAL;
        private readonly IPackageDAL _packageDAL;
        private readonly ITypePurchaseDAL _typePurchaseDAL;
        private readonly IProductDAL _productDAL;
        private readonly IPromotionDAL _promotionDAL;
        private readonly IApplicationLogDAL _applicationLogDAL;

        public StoreInventoryManager(IStoreInventoryDAL storeInventoryDAL, IPackageDAL packageDAL, ITypePurchaseDAL typePurchaseDAL,
            IProductDAL productDAL, IPromotionDAL promotionDAL, IApplicationLogDAL applicationLogDAL)
        {
            _storeInventoryDAL = storeInventoryDAL;
            _packageDAL = packageDAL;
            _typePurchaseDAL = typePurchaseDAL;
            _productDAL = productDAL;
            _promotionDAL = promotionDAL;
            _applicationLogDAL = applicationLogDAL;
        }

        // The store's inventory row when it holds at least the quantity asked for
        public StoreInventory GetStockForProductAndStore(RequestAddProductCart request)
        {
            StoreInventory storeInventory = _storeInventoryDAL.GetStoreInventory(request.StoreId, request.ProductId);
            // Too little stock and an unknown product both give null, so a caller cannot tell them
            // apart; equal stock passes, for example a stock of 2 for a quantity of 2.
            return storeInventory != null && storeInventory.Stock >= request.Quantity ? storeInventory : null;
        }

        public StoreInventory GetStockForWarehouse(RequestStoreInventory request)
        {
            return _storeInventoryDAL.GetStockForWarehouse(request.ProductId);
        }

        public StoreInventoryPagination GetStoreInventoryForAdminPagination(RequestStoreInventoryForAdmin request)
        {
            return _storeInventoryDAL.GetStoreInventoryForAdminPagination(request.StoreId, request.Search, request.PageNumber, request.PageSize);
        }

        public StoreInventoryDetailPagination GetDetailStoreInventoryForAdminPagination(RequestDetailStoreInventoryForAdmin request)
        {
            return _storeInventoryDAL.GetDetailStoreInventoryForAdminPagination(request.StoreInventoryId, request.PageNumber, request.PageSize);
        }

        public List<StoreInventoryDetail> GetDetailStoreInventoryByStoreId(RequestDetailStoreInventoryForAdmin request)
        {
            return _storeInventoryDAL.GetDetailStoreInventoryByStoreId(request.StoreId);
        }

        // Adds the signed quantity to the store's stock; the stock may not go below zero
        public int UpdateStockForAdmin(RequestUpdateStockForAdmin request)
        {
            // A null result from the data layer is treated as the stock going below zero and is
            // thrown before anything is logged.
            int? detailId = _storeInventoryDAL.UpdateStock(request.StoreId, request.ProductId, request.Quantity, request.Description);
            if (detailId == null)
            {
                throw new Exception("The stock can not be less than zero");
            }
            // The entry is logged only after a successful change. The format shows the sign
            // explicitly, so 5 prints as +5, -3 as -3 and 0 as 0.
            _applicationLogDAL.InsertApplicationLog(new ApplicationLog
            {
                Module = "StoreInventory",
                Action = "UpdateStock",
                Description = $"Store {request.StoreId}, product {request.ProductId}: {request.Quantity:+#;-#;0} ({request.Description})"
            });
            return detailId.Value;
        }

        // The store's stock changes as an .xlsx file; null when there are none
        public string GenerateStoreInventoryReport(RequestDetailStoreInventoryForReport request)
        {
            // Uses the same per-store query as GetDetailStoreInventoryByStoreId, so the file
            // matches that list.
            return ExcelReport.Generate(_storeInventoryDAL.GetDetailStoreInventoryByStoreId(request.StoreId), "StoreInventory");
        }

        // The cart priced for the purchase type: discount, points, totals, the affiliation minimum and the gifts of the promotions in force
        public CalculationByTypePurchase NewCalculationByTypePurchase(SessionPurchase request)
        {
            // Purchase types are loaded in full and filtered in memory, and the products for all
            // cart lines are fetched in one call.
            TypePurchase typePurchase = _typePurchaseDAL.GetTypePurchases().FirstOrDefault(type => type.Id == request.TypePurchaseId);
            List<ProductEdit> products = _productDAL.GetProductsByIds(request.Products.Select(line => line.ProductId).ToList());
            // An unknown purchase type, or any cart line whose product was not returned, makes the
            // whole calculation null, which SavePurchase treats as a refusal.
            if (typePurchase == null || request.Products.Any(line => products.All(product => product.ProductId != line.ProductId)))
            {
                return null;
            }
            CalculationByTypePurchase calculation = new CalculationByTypePurchase { Products = new List<CalculationProduct>() };
            foreach (ProductCart line in request.Products)
            {
                // Lines are priced one by one, so a product listed twice in the cart gives two
                // lines with the same id.
                ProductEdit product = products.First(p => p.ProductId == line.ProductId);
                // The discounted unit price is rounded to two decimals before the quantity is
                // applied, so the subtotal is an exact multiple of it; for example, a rounded
                // price of 8.50 for 3 units gives 25.50.
                decimal unitPrice = Math.Round(product.Price * (1 - typePurchase.DiscountPercent / 100), 2);
                calculation.Products.Add(new CalculationProduct
                {
                    ProductId = product.ProductId,
                    ProductName = product.Name,
                    Quantity = line.Quantity,
                    UnitPrice = unitPrice,
                    Subtotal = unitPrice * line.Quantity,
                    Points = product.Points * line.Quantity
                });
            }
            calculation.TotalAmount = calculation.Products.Sum(line => line.Subtotal);
            calculation.TotalPoints = calculation.Products.Sum(line => line.Points);
            // Only affiliation purchase types carry a minimum, which is the user's package price;
            // other types get 0.
            calculation.MinimumAmount = typePurchase.Affiliation ? _packageDAL.GetPackagePriceByUser(request.UserId) : 0;
            // Gifts are added after the totals are summed, so they change neither the amount nor
            // the points. Every promotion whose threshold is at or below the total applies; for
            // example, a total of 45 meets a threshold of 45 and yields its gift line.
            foreach (PromotionAmount45 promotion in _promotionDAL.GetPromotionsInForce().Where(p => p.Amount <= calculation.TotalAmount))
            {
                // Gift lines set no price, subtotal or points, but their quantity still counts
                // toward the store stock check in SavePurchase.
                calculation.Products.Add(new CalculationProduct
                {
                    ProductId = promotion.ProductId,
                    ProductName = promotion.ProductName,
                    Quantity = promotion.Quantity,
                    Gift = true
                });
            }
            return calculation;
        }
    }
}
