/*
 * Covers retail purchases end to end: members buy from a store; admins record the deposit, edit,
 * validate and deliver; reports are written; and validation pays commissions up the sponsor chain.
 * Setup goes through the catalog, inventory and user helpers. Buy first makes sure a network
 * period covering today exists. Results are read back through the API, except commissions, which
 * Commissions selects straight from the user_commission table over Npgsql using the fixture's
 * connection string. The worked amounts follow type 2 taking 20 % off the price.
 */
using System.Net;
using System.Text.Json;
using Npgsql;
using Xunit;

namespace BraroMex.Tests
{
    [Collection("Api")]
    public class PurchaseTests
    {
        /// <summary>
        /// This prefix is joined to each action name to form the Purchase endpoint paths.
        /// </summary>
        private const string P = "v1/Purchase/";

        private readonly ApiFixture _api;

        public PurchaseTests(ApiFixture api)
        {
            _api = api;
        }

        // A new product of that price (1 point) with that stock in the store; answers its id
        internal static async Task<int> ProductInStore(ApiFixture api, int storeId, decimal price, int stock)
        {
            // The price is passed as both prices, with 1 point per unit, so the totals and points
            // below follow directly from price and quantity.
            int productId = await CatalogTests.SaveProduct(api, price, price, 1);
            await InventoryTests.AddStock(api, storeId, productId, stock);
            return productId;
        }

        // Buys the products (bank deposit) in the active period, created when missing; answers the purchase id
        internal static async Task<int> Buy(ApiFixture api, int userId, int storeId, int typePurchaseId, params (int ProductId, int Quantity)[] products)
        {
            await UserTests.EnsureActivePeriod(api);
            // The tuples are turned into anonymous objects so the JSON carries ProductId and
            // Quantity property names, which named tuple elements would not give.
            var lines = products.Select(p => new { p.ProductId, p.Quantity });
            // TypePaymentId 1 is the bank deposit; only the purchaseId is returned, and the totals
            // are left unchecked.
            return (await api.Data(P + "SavePurchase", new { UserId = userId, StoreId = storeId, TypePurchaseId = typePurchaseId, TypePaymentId = 1, Products = lines })).GetProperty("purchaseId").GetInt32();
        }

        internal static async Task Validate(ApiFixture api, int purchaseId)
        {
            await api.Data(P + "ValidatePurchaseFromViewAdministrator", new { PurchaseId = purchaseId });
        }

        private async Task<int> Stock(int storeId, int productId)
        {
            return (await _api.Data("v1/StoreInventory/GetStockForProductAndStore", new { StoreId = storeId, ProductId = productId, Quantity = 0 })).GetProperty("stock").GetInt32();
        }

        private static List<int> Ids(JsonElement page)
        {
            // Reads the ids from the purchases array of a paged result, keeping page order.
            return page.GetProperty("purchases").EnumerateArray().Select(p => p.GetProperty("id").GetInt32()).ToList();
        }

        [Fact]
        public async Task Buy_ListsAndDetails_TakesStock_DeleteGivesItBack()
        {
            int store = await CatalogTests.SaveStore(_api), user = await UserTests.RegisterUser(_api);
            int product = await ProductInStore(_api, store, 100m, 10);
            await UserTests.EnsureActivePeriod(_api);
            // The purchase is saved inline rather than through Buy so the returned totals can be
            // checked.
            JsonElement saved = await _api.Data(P + "SavePurchase", new { UserId = user, StoreId = store, TypePurchaseId = 2, TypePaymentId = 1, Products = new[] { new { ProductId = product, Quantity = 3 } } });
            int id = saved.GetProperty("purchaseId").GetInt32();
            // Type 2 takes 20 % off 100: 3 × 80 = 240, and 3 units at 1 point give 3 points.
            Assert.Equal(240m, saved.GetProperty("totalAmount").GetDecimal());
            Assert.Equal(3, saved.GetProperty("totalPoints").GetInt32());
            // Saving already takes the 3 units out of store stock: 10 - 3 = 7.
            Assert.Equal(7, await Stock(store, product));

            Assert.Equal(new[] { id }, Ids(await _api.Data(P + "PurchasesByUser", new { UserId = user, PageNumber = 1, PageSize = 10 })));
            JsonElement lines = await _api.Data(P + "DetailPurchasesByPurchase", new { PurchaseId = id, PageNumber = 1, PageSize = 10 });
            Assert.Equal(80m, lines.GetProperty("purchaseDetails")[0].GetProperty("unitPrice").GetDecimal());

            await _api.Data(P + "DeletePurchase", new { PurchaseId = id });
            // Deleting puts the 3 units back, and after that the purchase no longer loads for
            // editing.
            Assert.Equal(10, await Stock(store, product));
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(P + "GetEditPurchaseAdmin", new { PurchaseId = id })).Status);
        }

        [Fact]
        public async Task Buy_Refused_WhenStockShort_OrAffiliationBelowPackage()
        {
            // The buyer is registered on package 3, which the comment below gives a 1000 minimum.
            int store = await CatalogTests.SaveStore(_api), user = await UserTests.RegisterUser(_api, null, 3);
            int product = await ProductInStore(_api, store, 400m, 2);
            await UserTests.EnsureActivePeriod(_api);
            // 3 units against 2 in stock: this refusal comes back as 500 with a message naming the
            // product, not as 400.
            var (status, body) = await _api.Call(P + "SavePurchase", new { UserId = user, StoreId = store, TypePurchaseId = 2, TypePaymentId = 1, Products = new[] { new { ProductId = product, Quantity = 3 } } });
            Assert.Equal(HttpStatusCode.InternalServerError, status);
            Assert.StartsWith("Not enough stock of Product", body.GetProperty("message").GetString());
            // Business package: 1000
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(P + "SavePurchase", new { UserId = user, StoreId = store, TypePurchaseId = 1, TypePaymentId = 1, Products = new[] { new { ProductId = product, Quantity = 2 } } })).Status);
            // Neither refusal takes stock, so both units remain.
            Assert.Equal(2, await Stock(store, product));
        }

        [Fact]
        public async Task Admin_DepositEditUpdateValidateOnce_StoreDelivers()
        {
            // true is the store's wholesale flag, as the wholesale tests name it.
            int store = await CatalogTests.SaveStore(_api, true), user = await UserTests.RegisterUser(_api);
            // This is a type 3 purchase of 2 units at 50 each.
            int id = await Buy(_api, user, store, 3, (await ProductInStore(_api, store, 50m, 5), 2));
            var form = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1 }), "imageFile", "v.png" } };
            string image = JsonDocument.Parse(await (await _api.Client.PostAsync(P + "SavePaymentImage", form)).Content.ReadAsStringAsync()).RootElement.GetProperty("data").GetString();
            // Payment images for purchases land under StaticFiles/PaymentImg, apart from the
            // wholesale ones.
            Assert.True(File.Exists(Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles", "PaymentImg", image)));
            Assert.Equal(HttpStatusCode.BadRequest, await _api.UploadStatus(P + "SavePaymentImage", "v.html"));
            await _api.Data(P + "SavePaymentDeposit", new { PurchaseId = id, PaymentImage = image, OperationNumber = "OP1", DepositDate = DateTime.Today });
            await _api.Data(P + "UpdatePurchase", new { PurchaseId = id, TypePurchaseId = 3, TypePaymentId = 2, Observation = "checked" });
            JsonElement edit = await _api.Data(P + "GetEditPurchaseAdmin", new { PurchaseId = id });
            // The operation number, observation and status must read back from the edit view, and
            // after the deposit and the update the status is still Pending.
            Assert.Equal(new[] { "OP1", "checked", "Pending" }, new[] { "operationNumber", "observation", "status" }.Select(f => edit.GetProperty(f).GetString()));
            Assert.Equal(2, edit.GetProperty("typePaymentId").GetInt32());
            Assert.Equal(1, (await _api.Data(P + "GetPurchaseDetailForAdmin", new { PurchaseId = id, PageNumber = 1, PageSize = 10 })).GetProperty("totalRecords").GetInt32());
            // An unknown purchase id must be refused with 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(P + "UpdatePurchase", new { PurchaseId = 999999, TypePurchaseId = 3, TypePaymentId = 2 })).Status);

            // The count of pending purchases is used as the page size, so one page lists every
            // pending purchase, this one included.
            int pending = (await _api.Data(P + "GetCountPendingPurchase", new { Status = "Pending" })).GetInt32();
            Assert.Contains(id, Ids(await _api.Data(P + "GetPurchaseForAdmin", new { Status = "Pending", PageNumber = 1, PageSize = pending })));
            await Validate(_api, id);
            // A second validation is refused with 400, and a validated purchase can no longer be
            // deleted; that refusal comes back as 500.
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(P + "ValidatePurchaseFromViewAdministrator", new { PurchaseId = id })).Status);
            Assert.Equal(HttpStatusCode.InternalServerError, (await _api.Call(P + "DeletePurchase", new { PurchaseId = id })).Status);
            // The page size counted before validation still covers every remaining pending
            // purchase, so the purchase's absence here means its status changed.
            Assert.DoesNotContain(id, Ids(await _api.Data(P + "GetPurchaseForAdmin", new { Status = "Pending", PageNumber = 1, PageSize = pending })));

            // This call marks the purchase Delivered in the store's sales list.
            await _api.Data(P + "ApprobeShippingStatusPurchase", new { PurchaseId = id });
            JsonElement sales = await _api.Data(P + "GetPurchasesByWholesale", new { StoreId = store, PageNumber = 1, PageSize = 10 });
            Assert.Equal("Delivered", sales.GetProperty("purchases")[0].GetProperty("shippingStatus").GetString());
            // The store is new, so exactly this one sale is listed.
            Assert.Equal(1, sales.GetProperty("totalRecords").GetInt32());
        }

        [Fact]
        public async Task Reports_PurchasesAndLinesOfTheRange_NoneInRangeAnswers400()
        {
            int store = await CatalogTests.SaveStore(_api);
            await Buy(_api, await UserTests.RegisterUser(_api), store, 3, (await ProductInStore(_api, store, 10m, 1), 1));
            foreach (string report in new[] { "GeneratePurchaseReport", "GenerateDetailPurchaseReport" })
            {
                // Today's range includes the purchase just made, and the answer is the report's
                // file name under StaticFiles/Reports.
                string file = (await _api.Data(P + report, new { StartDate = DateTime.Today, EndDate = DateTime.Today })).GetString();
                Assert.True(File.Exists(Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles", "Reports", file)));
                // A range in 1990 holds no purchases, which must answer 400.
                Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(P + report, new { StartDate = "1990-01-01", EndDate = "1990-12-31" })).Status);
            }
        }

        // The user_commission rows of a purchase: (user, bonus type, amount)
        private List<(int, string, decimal)> Commissions(int purchaseId)
        {
            using var connection = new NpgsqlConnection(_api.ConnectionString);
            connection.Open();
            // Rows come highest user id first; the expected tuples rely on ids rising in
            // registration order, so the buyer comes before c, b and a.
            using var command = new NpgsqlCommand("SELECT user_id, bonus_type, amount FROM user_commission WHERE purchase_id = @id ORDER BY user_id DESC", connection);
            command.Parameters.AddWithValue("id", purchaseId);
            using var reader = command.ExecuteReader();
            var rows = new List<(int, string, decimal)>();
            while (reader.Read())
            {
                rows.Add((reader.GetInt32(0), reader.GetString(1), reader.GetDecimal(2)));
            }
            return rows;
        }

        [Fact]
        public async Task Validation_PaysTheUpLineByLevel_AndMakesLeaders()
        {
            // top ← a ← b ← c ← buyer: levels 4, 3, 2, 1, 0
            int top = await UserTests.RegisterUser(_api), a = await UserTests.RegisterUser(_api, top), b = await UserTests.RegisterUser(_api, a);
            int c = await UserTests.RegisterUser(_api, b), buyer = await UserTests.RegisterUser(_api, c);
            int store = await CatalogTests.SaveStore(_api);
            // A stock of 2 covers the two purchases of one unit each.
            int product = await ProductInStore(_api, store, 300000m, 2);

            int affiliation = await Buy(_api, buyer, store, 1, (product, 1));
            await Validate(_api, affiliation);
            // On an affiliation of 300000, the direct sponsor c gets 10 % (30000), b gets 3 %
            // (9000), a gets 2 % (6000), and top at level 4 gets nothing.
            Assert.Equal(new[] { (c, "PatronBonus", 30000m), (b, "RetirementBonus", 9000m), (a, "RetirementBonus", 6000m) }, Commissions(affiliation));

            // repurchase: 300000 - 20 % = 240000
            int repurchase = await Buy(_api, buyer, store, 2, (product, 1));
            await Validate(_api, repurchase);
            // On 240000 the buyer gets 5 % back (12000), then c, b and a get team bonuses of 5 %,
            // 3 % and 2 % (12000, 7200 and 4800); top again gets nothing.
            Assert.Equal(new[] { (buyer, "RTIBonus", 12000m), (c, "TeamBonus", 12000m), (b, "TeamBonus", 7200m), (a, "TeamBonus", 4800m) }, Commissions(repurchase));

            JsonElement leaders = await _api.Data("v1/IndexPresentation/GetMainLeadersPresentation");
            JsonElement leader = leaders.EnumerateArray().Single(l => l.GetProperty("userId").GetInt32() == c);
            // c's total sums both purchases: 30000 + 12000 = 42000.
            Assert.Equal(42000m, leader.GetProperty("totalCommission").GetDecimal());
            // top earned no commission and must not be listed among the leaders.
            Assert.DoesNotContain(leaders.EnumerateArray(), l => l.GetProperty("userId").GetInt32() == top);
        }
    }
}
