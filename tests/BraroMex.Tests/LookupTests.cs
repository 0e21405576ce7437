/*
 * Checks the read-only lookup endpoints against seeded reference data: locations walked from
 * department to province to district, packages, payment types, and home-page sliders and
 * advertising. Each test reads the response payload through the shared fixture and compares names
 * or fields in the order the API answers them. A change in the server's sort order therefore
 * breaks these assertions just as a change in the data does.
 */
using System.Net;
using System.Text.Json;
using Xunit;

namespace BraroMex.Tests
{
    /// <summary>
    /// Joining the Api collection makes xUnit hand each test the one shared ApiFixture and run the
    /// collection's tests one at a time.
    /// </summary>
    [Collection("Api")]
    public class LookupTests
    {
        private readonly ApiFixture _api;

        public LookupTests(ApiFixture api)
        {
            _api = api;
        }

        /// <summary>
        /// Projects each row's name in response order; a row without a name property throws rather
        /// than being skipped.
        /// </summary>
        private static List<string> Names(JsonElement data)
        {
            return data.EnumerateArray().Select(row => row.GetProperty("name").GetString()).ToList();
        }

        [Fact]
        public async Task Locations_ListDepartmentsTheirProvincesAndDistricts()
        {
            JsonElement departments = await _api.Data("v1/Location/GetDepartments", new { });
            // The expected list is alphabetical, so the departments must come back sorted by name.
            Assert.Equal(new[] { "Arequipa", "Cusco", "Lima" }, Names(departments));
            // Lima's id is found by name rather than by position, since the province query needs
            // it.
            int lima = departments.EnumerateArray().First(d => d.GetProperty("name").GetString() == "Lima").GetProperty("id").GetInt32();

            JsonElement provinces = await _api.Data("v1/Location/GetProvince", new { Id = lima });
            Assert.Equal(new[] { "Callao", "Lima" }, Names(provinces));
            // Callao is taken by position, which holds only because the assertion above has just
            // fixed the order to Callao, then Lima.
            int callao = provinces[0].GetProperty("id").GetInt32();

            Assert.Equal(new[] { "Bellavista", "La Perla" }, Names(await _api.Data("v1/Location/GetDistrict", new { Id = callao })));
        }

        [Fact]
        public async Task Locations_UnknownIdAnswers400()
        {
            // 999 is not among the seeded ids, so both the province and the district lookups must
            // answer 400, and the province refusal must carry the Incorrect data message.
            var (status, body) = await _api.Call("v1/Location/GetProvince", new { Id = 999 });
            Assert.Equal(HttpStatusCode.BadRequest, status);
            Assert.Equal("Incorrect data", body.GetProperty("message").GetString());
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call("v1/Location/GetDistrict", new { Id = 999 })).Status);
        }

        [Fact]
        public async Task CallWithoutToken_Answers401()
        {
            using HttpClient anonymous = _api.CreateClient();
            // The same departments call that succeeds through the fixture goes out here from a
            // freshly created client with no token, so it must answer 401.
            HttpResponseMessage response = await anonymous.PostAsync("v1/Location/GetDepartments", null);
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        }

        [Fact]
        public async Task Packages_ListedWithTheirPrices()
        {
            JsonElement packages = await _api.Data("v1/Package/GetAllPackagesForUserEdit");
            Assert.Equal(new[] { "Basic", "Executive", "Business" }, Names(packages));
            // Index 1 is Executive by the order checked above, and its price must read exactly
            // 500.
            Assert.Equal(500m, packages[1].GetProperty("price").GetDecimal());
        }

        [Fact]
        public async Task TypePayments_BuyingOffersOnlyActiveTypes_EditingOffersAll()
        {
            // Card appears only in the edit list, so the purchase list leaves out a type that
            // editing still offers.
            Assert.Equal(new[] { "Bank deposit", "Cash" }, Names(await _api.Data("v1/TypePayment/GetTypePayments")));
            Assert.Equal(new[] { "Bank deposit", "Cash", "Card" }, Names(await _api.Data("v1/TypePayment/GetTypePaymentsForEditPurchase")));
        }

        [Fact]
        public async Task SlidersAndAdvertising_ListedByPosition()
        {
            JsonElement sliders = await _api.Data("v1/IndexPresentation/GetSlidersPresentation");
            // Sliders must come back ordered by position, 1 then 2.
            Assert.Equal(new[] { 1, 2 }, sliders.EnumerateArray().Select(s => s.GetProperty("position").GetInt32()));
            JsonElement advertising = await _api.Data("v1/IndexPresentation/GetAdvertisingsPresentation");
            Assert.Equal(new[] { "New products", "Repurchase discounts" }, advertising.EnumerateArray().Select(a => a.GetProperty("title").GetString()));
        }
    }
}
