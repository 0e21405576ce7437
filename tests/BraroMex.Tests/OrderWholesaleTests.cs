/*
 * Drives the wholesale ordering flow over HTTP: a product is seeded with warehouse stock, a
 * wholesale store orders it, and the order moves through payment proof, approval and receipt.
 * Helpers chain the catalog and inventory helpers to set up data, read stock for the main
 * warehouse and the store, and look orders up in the admin list and the store history. The tests
 * pin the price for each order type, the minimum and stock limits on saving, the one-time move of
 * stock on approval, and that only pending orders can be deleted. SaveOrder and ProductInWarehouse
 * are internal static, so other test classes can call them.
 */
using System.Net;
using System.Text.Json;
using Xunit;

namespace BraroMex.Tests
{
    [Collection("Api")]
    public class OrderWholesaleTests
    {
        private readonly ApiFixture _api;

        public OrderWholesaleTests(ApiFixture api)
        {
            _api = api;
        }

        // A product (wholesale price 100) with this stock in the main warehouse, and a wholesale store
        internal static async Task<(int ProductId, int StoreId)> ProductInWarehouse(ApiFixture api, int stock)
        {
            // Per the comment above, 100 is the wholesale price, and every total below is derived
            // from it; for example, 6 units at 90 give 540.
            int productId = await CatalogTests.SaveProduct(api, 150, 100, 10);
            // Store 1 is where the stock goes, and Stock reads that same store back as the
            // warehouse figure.
            await InventoryTests.AddStock(api, 1, productId, stock);
            return (productId, await CatalogTests.SaveStore(api, wholesale: true));
        }

        internal static async Task<(HttpStatusCode Status, JsonElement Body)> SaveOrder(ApiFixture api, int storeId, int typeId, int productId, int quantity)
        {
            // Posts a one-line order and returns the status and body unchecked, so tests can
            // assert refusals as well as successes.
            return await api.Call("v1/OrderWholesale/SaveOrder", new { StoreId = storeId, TypePurchaseWholesaleId = typeId, Products = new[] { new { ProductId = productId, Quantity = quantity } } });
        }

        private async Task<int> OrderId(int storeId, int typeId, int productId, int quantity)
        {
            // Fails the test unless the order saves with 200, then reads the new id from the
            // body's data payload.
            var (status, body) = await SaveOrder(_api, storeId, typeId, productId, quantity);
            Assert.Equal(HttpStatusCode.OK, status);
            return body.GetProperty("data").GetProperty("orderWholesaleId").GetInt32();
        }

        private async Task<HttpStatusCode> Post(string action, int orderId)
        {
            return (await _api.Call("v1/OrderWholesale/" + action, new { OrderWholesaleId = orderId })).Status;
        }

        private async Task<JsonElement> History(int storeId)
        {
            // Only the first page of ten is read, which is enough for the few orders of a store
            // created inside one test.
            return (await _api.Data("v1/OrderWholesale/GetWholesaleOrderHistorical", new { StoreId = storeId, PageNumber = 1, PageSize = 10 })).GetProperty("orders");
        }

        private async Task<bool> InAdminList(string status, int orderId)
        {
            // The page of 1000 must reach the order sought; an order beyond it would read as
            // absent.
            JsonElement orders = (await _api.Data("v1/OrderWholesale/GetWholesaleOrderForAdmin", new { Status = status, PageNumber = 1, PageSize = 1000 })).GetProperty("orders");
            return orders.EnumerateArray().Any(o => o.GetProperty("id").GetInt32() == orderId);
        }

        private async Task<(int Warehouse, int Store)> Stock(int productId, int storeId)
        {
            int warehouse = (await _api.Data("v1/StoreInventory/GetStockForWarehouse", new { ProductId = productId })).GetProperty("stock").GetInt32();
            var (status, body) = await _api.Call("v1/StoreInventory/GetStockForProductAndStore", new { StoreId = storeId, ProductId = productId, Quantity = 0 });
            // Any status other than OK is read as zero store stock, so a refused stock query
            // compares as 0 instead of failing the helper.
            return (warehouse, status == HttpStatusCode.OK ? body.GetProperty("data").GetProperty("stock").GetInt32() : 0);
        }

        [Fact]
        public async Task Order_SavedListedPaidApprovedAndReceived()
        {
            var (productId, storeId) = await ProductInWarehouse(_api, 20);
            int orderId = await OrderId(storeId, 1, productId, 6);

            JsonElement line = (await _api.Data("v1/OrderWholesale/GetDetailWholesaleOrder", new { OrderWholesaleId = orderId, PageNumber = 1, PageSize = 10 })).GetProperty("details")[0];
            // Type 1 takes 10 % off the wholesale price of 100: the unit price is 90, and 6 × 90 =
            // 540 for the line.
            Assert.Equal((90m, 540m), (line.GetProperty("unitPrice").GetDecimal(), line.GetProperty("subtotal").GetDecimal()));
            Assert.True(await InAdminList("Pending", orderId));

            // Two arbitrary bytes under a .png name are enough for the upload to succeed, while
            // UploadStatus with an .html name must get 400.
            var form = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1, 2 }), "imageFile", "v.png" } };
            string image = JsonDocument.Parse(await (await _api.Client.PostAsync("v1/OrderWholesale/SavePaymentImage", form)).Content.ReadAsStringAsync()).RootElement.GetProperty("data").GetString();
            // The answered name must exist under StaticFiles/PaymentWholesale in the test's
            // working directory, so the API writes into the directory this process runs in.
            Assert.True(File.Exists(Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles", "PaymentWholesale", image)));
            Assert.Equal(HttpStatusCode.BadRequest, await _api.UploadStatus("v1/OrderWholesale/SavePaymentImage", "v.html"));
            await _api.Data("v1/OrderWholesale/SavePaymentDepositWholesale", new { OrderWholesaleId = orderId, PaymentImage = image, OperationNumber = "OP-1" });

            Assert.Equal(HttpStatusCode.OK, await Post("ApproveOrderWholesale", orderId));
            Assert.True(await InAdminList("Approved", orderId));
            // Approving shipping is what makes the history show the order as Received.
            Assert.Equal(HttpStatusCode.OK, await Post("ApproveShippingStatus", orderId));

            JsonElement order = (await History(storeId))[0];
            // Properties are compared through ToString, so the total must serialize as 540.00,
            // with two decimals.
            Assert.Equal(new[] { "540.00", "Approved", "Received", image, "OP-1" }, new[] { "totalAmount", "status", "shippingStatus", "paymentImage", "operationNumber" }.Select(p => order.GetProperty(p).ToString()));
            // Order id 0 matches no order, so saving a deposit against it must be refused.
            Assert.Equal(HttpStatusCode.BadRequest, await Post("SavePaymentDepositWholesale", 0));
        }

        [Fact]
        public async Task Order_TotalHasTheTypeDiscount_MustReachTheMinimum_AndStayWithinWarehouseStock()
        {
            var (productId, storeId) = await ProductInWarehouse(_api, 30);
            // 5 units are refused for type 1, while 6 pass in the other tests; 24 is below type
            // 2's minimum, and 31 exceeds the 30 units in the warehouse.
            Assert.Equal(HttpStatusCode.BadRequest, (await SaveOrder(_api, storeId, 1, productId, 5)).Status);
            Assert.Equal(HttpStatusCode.BadRequest, (await SaveOrder(_api, storeId, 2, productId, 24)).Status);
            Assert.Equal(HttpStatusCode.BadRequest, (await SaveOrder(_api, storeId, 2, productId, 31)).Status);
            // Type 2 takes 20 % off: 25 × 80 = 2000, and 25 units both meet the minimum and fit
            // the 30 in stock.
            Assert.Equal(2000m, (await _api.Data("v1/OrderWholesale/SaveOrder", new { StoreId = storeId, TypePurchaseWholesaleId = 2, Products = new[] { new { ProductId = productId, Quantity = 25 } } })).GetProperty("totalAmount").GetDecimal());
        }

        [Fact]
        public async Task Approval_MovesStockFromWarehouseToStoreOnce_AndNotBeyondTheWarehouseStock()
        {
            var (productId, storeId) = await ProductInWarehouse(_api, 20);
            // Two orders of 15 each are accepted against 20 in stock, so saving checks each order
            // on its own; only approval has to fit the stock.
            int first = await OrderId(storeId, 1, productId, 15);
            int second = await OrderId(storeId, 1, productId, 15);

            Assert.Equal(HttpStatusCode.OK, await Post("ApproveOrderWholesale", first));
            // After the first approval the warehouse holds 20 - 15 = 5 and the store holds 15.
            Assert.Equal((5, 15), await Stock(productId, storeId));
            // Store 1 must show exactly one movement of -15 and the new store exactly one of +15,
            // each described with the order id.
            foreach (var (store, quantity) in new[] { (1, -15), (storeId, 15) })
            {
                JsonElement changes = await _api.Data("v1/StoreInventory/GetDetailStoreInventoryByStoreId", new { StoreId = store });
                Assert.Single(changes.EnumerateArray(), c => c.GetProperty("description").GetString() == "Wholesale order " + first && c.GetProperty("quantity").GetInt32() == quantity);
            }

            // Approving the same order again is refused, and the second order no longer fits the 5
            // units left, so it stays Pending and the stock is unchanged.
            Assert.Equal(HttpStatusCode.BadRequest, await Post("ApproveOrderWholesale", first));
            Assert.Equal(HttpStatusCode.BadRequest, await Post("ApproveOrderWholesale", second));
            Assert.Equal((5, 15), await Stock(productId, storeId));
            Assert.True(await InAdminList("Pending", second));
        }

        [Fact]
        public async Task Delete_OnlyPendingOrders()
        {
            var (productId, storeId) = await ProductInWarehouse(_api, 20);
            int approved = await OrderId(storeId, 1, productId, 6);
            int pending = await OrderId(storeId, 1, productId, 6);
            Assert.Equal(HttpStatusCode.OK, await Post("ApproveOrderWholesale", approved));

            Assert.Equal(HttpStatusCode.BadRequest, await Post("DeleteOrderWholesale", approved));
            Assert.Equal(HttpStatusCode.OK, await Post("DeleteOrderWholesale", pending));
            // Only the approved order is left in the store's history after the pending one is
            // deleted.
            Assert.Equal(new[] { approved }, (await History(storeId)).EnumerateArray().Select(o => o.GetProperty("id").GetInt32()));
        }
    }
}
