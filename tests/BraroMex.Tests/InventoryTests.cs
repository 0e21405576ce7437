/*
 * Tests stock handling and cart pricing through the API. It covers admin stock changes and their
 * history, the stock a store can offer to a cart, and which products each shopping list shows. It
 * also checks the price, points and minimum a purchase type gives a cart, promotion gifts, and
 * which purchase types a member may use. AddStock is the single way these tests move stock. Stock
 * placed in store 1 is what GetStockForWarehouse and GetProductsWholesale report.
 */
using System.Net;
using System.Text.Json;
using Xunit;

namespace BraroMex.Tests
{
    [Collection("Api")]
    public class InventoryTests
    {
        private const string I = "v1/StoreInventory/";
        private readonly ApiFixture _api;

        public InventoryTests(ApiFixture api)
        {
            _api = api;
        }

        // Adds (or takes, when negative) stock through the admin job; answers the stock change row's id
        internal static async Task<int> AddStock(ApiFixture api, int storeId, int productId, int quantity)
        {
            return (await api.Data(I + "UpdateStockForAdmin", new { StoreId = storeId, ProductId = productId, Quantity = quantity, Description = "Test stock" })).GetInt32();
        }

        /// <summary>
        /// Collects one integer property (id by default) from each row, keeping the rows' order so
        /// tests can compare whole sequences.
        /// </summary>
        private static List<int> Ids(JsonElement rows, string idName = "id")
        {
            return rows.EnumerateArray().Select(row => row.GetProperty(idName).GetInt32()).ToList();
        }

        [Fact]
        public async Task StockChanges_AreRecordedWithTheStockAfterEach_AndNeverGoBelowZero()
        {
            int store = await CatalogTests.SaveStore(_api);
            int product = await CatalogTests.SaveProduct(_api, 100, 60, 10);
            int first = await AddStock(_api, store, product, 10);
            int second = await AddStock(_api, store, product, -3);
            // Taking 8 from a stock of 7 would leave -1. The API refuses with 500 and this
            // message, and the stock stays at 7, as checked below.
            var (status, body) = await _api.Call(I + "UpdateStockForAdmin", new { StoreId = store, ProductId = product, Quantity = -8, Description = "Too much" });
            Assert.Equal(HttpStatusCode.InternalServerError, status);
            Assert.Equal("The stock can not be less than zero", body.GetProperty("message").GetString());

            JsonElement inventory = (await _api.Data(I + "GetStoreInventoryForAdminPagination", new { StoreId = store, PageNumber = 1, PageSize = 10 })).GetProperty("storeInventories")[0];
            Assert.Equal(7, inventory.GetProperty("stock").GetInt32());
            JsonElement changes = await _api.Data(I + "GetDetailStoreInventoryForAdminPagination", new { StoreInventoryId = inventory.GetProperty("id").GetInt32(), PageNumber = 1, PageSize = 10 });
            Assert.Equal(2, changes.GetProperty("totalRecords").GetInt32());
            // The paginated history lists the newest change first, so stockAfter reads 7 then 10.
            // The by-store list below gives the two ids oldest first.
            Assert.Equal(new[] { 7, 10 }, changes.GetProperty("storeInventoryDetails").EnumerateArray().Select(c => c.GetProperty("stockAfter").GetInt32()));
            Assert.Equal(new[] { first, second }, Ids(await _api.Data(I + "GetDetailStoreInventoryByStoreId", new { StoreId = store })));

            Assert.EndsWith(".xlsx", (await _api.Data(I + "GenerateStoreInventoryReport", new { StoreId = store })).GetString());
            // A fresh store with no inventory has nothing to report and answers 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(I + "GenerateStoreInventoryReport", new { StoreId = await CatalogTests.SaveStore(_api) })).Status);
        }

        [Fact]
        public async Task CartStock_IsOfferedUpToTheStoreStock_AndTheWarehouseStockIsShown()
        {
            int store = await CatalogTests.SaveStore(_api);
            int product = await CatalogTests.SaveProduct(_api, 100, 60, 10);
            await AddStock(_api, store, product, 5);
            // Asking for 5 against a stock of 5 is allowed and answers the stock. Asking for 6
            // exceeds it and answers 400.
            Assert.Equal(5, (await _api.Data(I + "GetStockForProductAndStore", new { StoreId = store, ProductId = product, Quantity = 5 })).GetProperty("stock").GetInt32());
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(I + "GetStockForProductAndStore", new { StoreId = store, ProductId = product, Quantity = 6 })).Status);

            // Before any stock is added to store 1, the warehouse lookup for the product answers
            // 400. After 40 is added there, it reports 40.
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(I + "GetStockForWarehouse", new { ProductId = product })).Status);
            await AddStock(_api, 1, product, 40);
            Assert.Equal(40, (await _api.Data(I + "GetStockForWarehouse", new { ProductId = product })).GetProperty("stock").GetInt32());
        }

        [Fact]
        public async Task ShoppingLists_ShowOnlyActiveProductsWithStockInThatStore()
        {
            int store = await CatalogTests.SaveStore(_api);
            int stocked = await CatalogTests.SaveProduct(_api, 100, 60, 10);
            int inactive = await CatalogTests.SaveProduct(_api, 100, 60, 10, active: false);
            int elsewhere = await CatalogTests.SaveProduct(_api, 100, 60, 10);
            await AddStock(_api, store, stocked, 3);
            await AddStock(_api, store, inactive, 3);
            // There are three products: one stocked in this store, one stocked here but inactive,
            // and one stocked only in another store. Only the first may appear in this store's
            // lists.
            await AddStock(_api, await CatalogTests.SaveStore(_api), elsewhere, 3);

            JsonElement products = (await _api.Data("v1/Product/GetProductsStore", new { StoreId = store, PageNumber = 1, PageSize = 10 })).GetProperty("products");
            Assert.Equal(new[] { stocked }, Ids(products));
            Assert.Equal(3, products[0].GetProperty("stock").GetInt32());
            string name = (await _api.Data("v1/Product/GetProductForEdit", new { ProductId = stocked })).GetProperty("name").GetString();
            Assert.Equal(new[] { stocked }, Ids((await _api.Data("v1/Product/GetProductsByName", new { StoreId = store, Name = name, PageNumber = 1, PageSize = 10 })).GetProperty("products")));

            // The wholesale list shows the product's stock in store 1, so it shows 7 rather than
            // the 3 held in the test store, and it leaves out the inactive product.
            await AddStock(_api, 1, stocked, 7);
            List<JsonElement> wholesale = (await _api.Data("v1/Product/GetProductsWholesale", new { PageNumber = 1, PageSize = 1000 })).GetProperty("products").EnumerateArray().ToList();
            Assert.Equal(7, wholesale.Single(p => p.GetProperty("id").GetInt32() == stocked).GetProperty("stock").GetInt32());
            Assert.DoesNotContain(wholesale, p => p.GetProperty("id").GetInt32() == inactive);
        }

        [Fact]
        public async Task Calculation_PricesTheCartWithTheTypeDiscountPointsAndAffiliationMinimum()
        {
            int user = await UserTests.RegisterUser(_api, packageId: 2);
            int product = await CatalogTests.SaveProduct(_api, 99.99m, 60, 10);
            var cart = new { UserId = user, StoreId = 1, TypePurchaseId = 2, Products = new[] { new { ProductId = product, Quantity = 3 } } };
            // Purchase type 2 prices each unit at 79.99 instead of 99.99, so 3 units come to 3 ×
            // 79.99 = 239.97. The cart earns 30 points and has no minimum amount.
            JsonElement repurchase = await _api.Data(I + "NewCalculationByTypePurchase", cart);
            Assert.Equal(79.99m, repurchase.GetProperty("products")[0].GetProperty("unitPrice").GetDecimal());
            Assert.Equal(239.97m, repurchase.GetProperty("totalAmount").GetDecimal());
            Assert.Equal(30, repurchase.GetProperty("totalPoints").GetInt32());
            Assert.Equal(0m, repurchase.GetProperty("minimumAmount").GetDecimal());

            // Type 1 charges the full 99.99 per unit (3 × 99.99 = 299.97) and carries a minimum
            // amount of 500. An unknown type 99 answers 400.
            JsonElement affiliation = await _api.Data(I + "NewCalculationByTypePurchase", cart with { TypePurchaseId = 1 });
            Assert.Equal(299.97m, affiliation.GetProperty("totalAmount").GetDecimal());
            Assert.Equal(500m, affiliation.GetProperty("minimumAmount").GetDecimal());
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(I + "NewCalculationByTypePurchase", cart with { TypePurchaseId = 99 })).Status);
        }

        [Fact]
        public async Task Calculation_AddsAPromotionGiftOnlyAtOrAboveItsAmountAndWithinItsDates()
        {
            int product = await CatalogTests.SaveProduct(_api, 100, 60, 10);
            int gift = await CatalogTests.SaveProduct(_api, 50, 30, 5);
            DateTime today = DateTime.Today;
            // Both promotions give the same gift product. The expired one, with a threshold of 1,
            // would match any cart if its dates were ignored.
            int inForce = (await _api.Data("v1/Promotion/InsertPromotionAmount45", new { Name = "Gift", Amount = 300, ProductId = gift, Quantity = 2, StartDate = today, EndDate = today })).GetProperty("id").GetInt32();
            int expired = (await _api.Data("v1/Promotion/InsertPromotionAmount45", new { Name = "Old", Amount = 1, ProductId = gift, Quantity = 9, StartDate = today.AddDays(-9), EndDate = today.AddDays(-1) })).GetProperty("id").GetInt32();
            try
            {
                // Prices a type-3 cart of the main product for user 1 in store 1 and keeps only
                // the lines for the gift product.
                async Task<List<JsonElement>> Gifts(int quantity) => (await _api.Data(I + "NewCalculationByTypePurchase", new { UserId = 1, StoreId = 1, TypePurchaseId = 3, Products = new[] { new { ProductId = product, Quantity = quantity } } }))
                    .GetProperty("products").EnumerateArray().Where(line => line.GetProperty("productId").GetInt32() == gift).ToList();
                // 2 units fall below the 300 threshold and get no gift. 3 units reach it and get
                // one gift line of quantity 2 with subtotal 0, and Single shows that the expired
                // promotion added no line.
                Assert.Empty(await Gifts(2));
                JsonElement line = Assert.Single(await Gifts(3));
                Assert.True(line.GetProperty("gift").GetBoolean());
                Assert.Equal(2, line.GetProperty("quantity").GetInt32());
                Assert.Equal(0m, line.GetProperty("subtotal").GetDecimal());
            }
            finally
            {
                // The promotions are deleted even when an assert fails, so they cannot add gifts
                // to carts priced by other tests.
                await _api.Data("v1/Promotion/DeletePromotionAmount45", new { PromotionAmountId = inForce });
                await _api.Data("v1/Promotion/DeletePromotionAmount45", new { PromotionAmountId = expired });
            }
        }

        [Fact]
        public async Task PurchaseTypes_OnlyAffiliationUntilApprovedAffiliation_EditingOffersAll_WholesaleRules()
        {
            int user = await UserTests.RegisterUser(_api);
            // A new member may use only type 1.
            Assert.Equal(new[] { 1 }, Ids(await _api.Data("v1/TypePurchase/GetTypePurchases", new { UserId = user })));
            int store = await CatalogTests.SaveStore(_api);
            int affiliation = await PurchaseTests.Buy(_api, user, store, 1, (await PurchaseTests.ProductInStore(_api, store, 200, 1), 1));
            // An affiliation purchase that is not yet validated changes nothing. Once it is
            // validated, the member gets types 2 and 3 and loses type 1.
            Assert.Equal(new[] { 1 }, Ids(await _api.Data("v1/TypePurchase/GetTypePurchases", new { UserId = user })));
            await PurchaseTests.Validate(_api, affiliation);
            Assert.Equal(new[] { 2, 3 }, Ids(await _api.Data("v1/TypePurchase/GetTypePurchases", new { UserId = user })));
            // Editing a purchase offers all three types whatever the member's state.
            Assert.Equal(new[] { 1, 2, 3 }, Ids(await _api.Data("v1/TypePurchase/GetTypePurchasesForEditPurchase")));

            Assert.Equal(new[] { 1, 2 }, Ids(await _api.Data("v1/TypePurchaseWholesale/GetTypePurchaseWholesaleForOrder")));
            JsonElement premium = await _api.Data("v1/TypePurchaseWholesale/GetRulesForWholesaleOrder", new { TypePurchaseWholesaleId = 2 });
            // Wholesale type 2 requires a minimum of 2000 and gives 20 percent off. An unknown
            // type 9 answers 400.
            Assert.Equal(2000m, premium.GetProperty("minimumAmount").GetDecimal());
            Assert.Equal(20m, premium.GetProperty("discountPercent").GetDecimal());
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call("v1/TypePurchaseWholesale/GetRulesForWholesaleOrder", new { TypePurchaseWholesaleId = 9 })).Status);
        }
    }
}
