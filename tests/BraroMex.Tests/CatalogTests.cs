using System.Net;
using System.Text.Json;
using Npgsql;
using Xunit;

namespace BraroMex.Tests
{
    [Collection("Api")]
    public class CatalogTests
    {
        private readonly ApiFixture _api;

        public CatalogTests(ApiFixture api)
        {
            _api = api;
        }

        private static async Task<HttpStatusCode> PostForm(ApiFixture api, string url, Dictionary<string, string> fields)
        {
            return (await api.Client.PostAsync(url, new FormUrlEncodedContent(fields))).StatusCode;
        }

        private static Dictionary<string, string> ProductForm(string name, decimal price, decimal wholesalePrice, int points, bool active)
        {
            // Field names match the API's property names; every value is sent as text.
            return new Dictionary<string, string> { ["Name"] = name, ["Description"] = "d", ["Price"] = $"{price}", ["WholesalePrice"] = $"{wholesalePrice}", ["Points"] = $"{points}", ["Active"] = $"{active}" };
        }

        // Saves a product with a unique name and answers its id
        internal static async Task<int> SaveProduct(ApiFixture api, decimal price, decimal wholesalePrice, int points, bool active = true)
        {
            // The Guid keeps lookups by name unique, even with many tests sharing one database.
            string name = "Product " + Guid.NewGuid().ToString("N");
            Assert.Equal(HttpStatusCode.OK, await PostForm(api, "v1/Product/SaveProduct", ProductForm(name, price, wholesalePrice, points, active)));
            // The id is read back through the dropdown search on the unique name, taking the first
            // match.
            return (await api.Data("v1/Product/GetDropDownProduct", new { Search = name }))[0].GetProperty("id").GetInt32();
        }

        // Saves a store with a unique name and answers its id
        internal static async Task<int> SaveStore(ApiFixture api, bool wholesale = false, decimal commissionPercent = 0, bool active = true)
        {
            string name = "Store " + Guid.NewGuid().ToString("N");
            // Stores are saved as JSON, whereas products go as form fields.
            await api.Data("v1/Store/SaveStore", new { Name = name, Address = "Av. 1", IsWholesale = wholesale, CommissionPercent = commissionPercent, Active = active });
            return (await api.Data("v1/Store/GetStoreForAdmin", new { Search = name, PageNumber = 1, PageSize = 5 })).GetProperty("stores")[0].GetProperty("id").GetInt32();
        }

        [Fact]
        public async Task ProductImage_UploadedAndTheOldOneRemoved()
        {
            async Task<string> Upload(string oldImageName)
            {
                // The first upload passes "empty" as the old name. The second passes the first
                // file's name, and that file must then be gone.
                var form = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1, 2, 3 }), "file", "a.png" }, { new StringContent(oldImageName), "oldImageName" } };
                HttpResponseMessage response = await _api.Client.PostAsync("v1/Product/SaveImageProduct", form);
                return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("data").GetString();
            }
            // Uploaded files land under StaticFiles/ProductsImg in the current directory, which
            // the in-process host shares with the tests.
            bool Exists(string name) => File.Exists(Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles", "ProductsImg", name));
            string first = await Upload("empty");
            Assert.True(Exists(first));
            string second = await Upload(first);
            Assert.False(Exists(first));
            Assert.True(Exists(second));
        }

        [Fact]
        public async Task Product_SavedEditedUpdatedAndLogged()
        {
            int id = await SaveProduct(_api, 100, 70, 10);
            JsonElement product = await _api.Data("v1/Product/GetProductForEdit", new { ProductId = id });
            string name = product.GetProperty("name").GetString();
            // The wholesale price of 70 must read back unchanged from the saved form.
            Assert.Equal(70m, product.GetProperty("wholesalePrice").GetDecimal());

            Dictionary<string, string> form = ProductForm(name, 120, 80, 12, true);
            form["ProductId"] = $"{id}";
            Assert.Equal(HttpStatusCode.OK, await PostForm(_api, "v1/Product/UpdateProduct", form));
            JsonElement page = await _api.Data("v1/Product/GetProductForAdmin", new { Search = name, PageNumber = 1, PageSize = 5 });
            Assert.Equal(1, page.GetProperty("totalRecords").GetInt32());
            Assert.Equal(120m, page.GetProperty("products")[0].GetProperty("price").GetDecimal());

            using NpgsqlConnection connection = new NpgsqlConnection(_api.ConnectionString);
            connection.Open();
            // The pattern ends in " name %", so only log lines that name this product count.
            // Saving once and updating once make 2.
            var log = new NpgsqlCommand("SELECT COUNT(*) FROM application_log WHERE module = 'Product' AND description LIKE '%' || @n", connection) { Parameters = { new("n", $" {name} %") } };
            Assert.Equal(2L, log.ExecuteScalar());
        }

        [Fact]
        public async Task Product_UnknownIdAnswers400()
        {
            // A missing product answers 400 for both the read and the update.
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call("v1/Product/GetProductForEdit", new { ProductId = 999999 })).Status);
            Dictionary<string, string> form = ProductForm("Nobody", 1, 1, 1, true);
            form["ProductId"] = "999999";
            Assert.Equal(HttpStatusCode.BadRequest, await PostForm(_api, "v1/Product/UpdateProduct", form));
        }

        [Fact]
        public async Task ProductsIndex_ShowsNewActiveProductsOnly()
        {
            // The inactive twin proves that the public index filters on Active.
            int active = await SaveProduct(_api, 50, 40, 5);
            int inactive = await SaveProduct(_api, 50, 40, 5, false);
            var ids = (await _api.Data("v1/IndexPresentation/GetProductsIndexPresentation")).EnumerateArray().Select(p => p.GetProperty("id").GetInt32()).ToList();
            Assert.Contains(active, ids);
            Assert.DoesNotContain(inactive, ids);
        }

        [Fact]
        public async Task Promotion_InsertListDetailUpdateDelete()
        {
            int gift = await SaveProduct(_api, 10, 8, 1);
            // Not in force: other tests' carts get no gift
            var body = new { Name = "Gift " + gift, Amount = 450m, ProductId = gift, Quantity = 1, StartDate = "2099-01-01", EndDate = "2099-01-31" };
            // The insert answers the new row, which is where its id comes from.
            int id = (await _api.Data("v1/Promotion/InsertPromotionAmount45", body)).GetProperty("id").GetInt32();
            JsonElement page = await _api.Data("v1/Promotion/GetPromotionAmount45Admin", new { PageNumber = 1, PageSize = 100 });
            Assert.Contains(id, page.GetProperty("promotions").EnumerateArray().Select(p => p.GetProperty("id").GetInt32()));

            var update = new { PromotionAmountId = id, Name = "Gift", Amount = 500m, ProductId = gift, Quantity = 2, StartDate = "2099-02-01", EndDate = "2099-02-28" };
            // The update answers the stored row, so quantity shows the new value of 2.
            Assert.Equal(2, (await _api.Data("v1/Promotion/UpdatePromotionAmount45", update)).GetProperty("quantity").GetInt32());
            JsonElement detail = await _api.Data("v1/Promotion/GetDetailPromotionAmount45", new { PromotionAmountId = id });
            Assert.Equal(500m, detail.GetProperty("amount").GetDecimal());
            // productName is the gift product's name, which SaveProduct built with the "Product "
            // prefix.
            Assert.StartsWith("Product ", detail.GetProperty("productName").GetString());

            Assert.Equal(id, (await _api.Data("v1/Promotion/DeletePromotionAmount45", new { PromotionAmountId = id })).GetProperty("id").GetInt32());
            // Unknown ids
            foreach ((string action, object request) in new (string, object)[] { ("GetDetail", new { PromotionAmountId = id }), ("Update", update), ("Delete", new { PromotionAmountId = id }), ("Insert", body with { ProductId = 999999 }) })
            {
                // After the delete, every call with this id answers 400. So does an insert naming
                // a gift product that does not exist.
                Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call($"v1/Promotion/{action}PromotionAmount45", request)).Status);
            }
        }

        [Fact]
        public async Task Store_SavedUpdatedDetailedAndWholesaleProfile()
        {
            // A wholesale store at 5 percent, which the update below changes to 7.5.
            int id = await SaveStore(_api, true, 5);
            Assert.True((await _api.Data("v1/Store/DetailStoreForAdmin", new { StoreId = id })).GetProperty("isWholesale").GetBoolean());
            await _api.Data("v1/Store/UpdateStore", new { StoreId = id, Name = "Store " + id, Address = "Av. 2", IsWholesale = true, CommissionPercent = 7.5m, Active = true });
            // 7.5 must come back exact, so the column keeps decimal places.
            Assert.Equal(7.5m, (await _api.Data("v1/Store/DetailStoreForAdmin", new { StoreId = id })).GetProperty("commissionPercent").GetDecimal());

            // The profile edit renames the store to "Shop …", and the index below must show that
            // name.
            await _api.Data("v1/Store/UpdateInformationWholesaleProfile", new { StoreId = id, Name = "Shop " + id, Address = "Av. 3", Phone = "1", Email = "s@x.pe", BankAccount = "123" });
            Assert.Equal("123", (await _api.Data("v1/Store/GetInformationWholesaleProfile", new { StoreId = id })).GetProperty("bankAccount").GetString());

            JsonElement index = await _api.Data("v1/Store/GetIndexInformationWholesale", new { StoreId = id });
            Assert.Equal("Shop " + id, index.GetProperty("storeName").GetString());
            // A store with no purchases shows zero in all three counters, so their sum is 0.
            Assert.Equal(0, index.GetProperty("purchasesCount").GetInt32() + index.GetProperty("pendingDeliveryCount").GetInt32() + index.GetProperty("pendingOrdersCount").GetInt32());
        }

        [Fact]
        public async Task InactiveStore_NotOfferedForShopping_ButListedForAdmin()
        {
            // The inactive store must be hidden from shoppers but still appear in the admin list.
            int active = await SaveStore(_api);
            int inactive = await SaveStore(_api, active: false);
            IEnumerable<int> Ids(JsonElement list) => list.EnumerateArray().Select(s => s.GetProperty("id").GetInt32());
            var shopping = Ids(await _api.Data("v1/Store/GetStoresForShopping")).ToList();
            Assert.Contains(active, shopping);
            Assert.DoesNotContain(inactive, shopping);
            Assert.Contains(inactive, Ids(await _api.Data("v1/Store/GetStoresForAdmin")));
        }

        [Fact]
        public async Task Store_UnknownIdAnswers400()
        {
            foreach (string action in new[] { "DetailStoreForAdmin", "GetInformationWholesaleProfile", "UpdateInformationWholesaleProfile", "GetIndexInformationWholesale" })
            {
                // Each of these calls answers 400 for a missing store.
                Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call("v1/Store/" + action, new { StoreId = 999999, Name = "x" })).Status);
            }
            // UpdateStore alone answers 500 for a missing store, and this line holds it to that
            // status.
            Assert.Equal(HttpStatusCode.InternalServerError, (await _api.Call("v1/Store/UpdateStore", new { StoreId = 999999, Name = "x" })).Status);
        }
    }
}
