/*
 * Exercises the commission endpoints end to end against the API and database reached through
 * ApiFixture. Each test builds its own users, stores and purchases with helpers from UserTests,
 * PurchaseTests and CatalogTests. It then drives the recalculation, crediting and withdrawal
 * endpoints and checks the amounts they report. Pending commission rows are rewritten by
 * recalculation, but rows already credited as ToBeReceived are left unchanged, and balances follow
 * credits, withdrawals, rejections and admin adjustments. A direct SQL query finds commission row
 * ids, and bursts of concurrent withdrawal requests check that a balance never goes below zero.
 */
using System.Net;
using System.Text.Json;
using Npgsql;
using Xunit;

namespace BraroMex.Tests
{
    /// <summary>
    /// Under xUnit, tests in the "Api" collection share one ApiFixture instance and do not run in
    /// parallel with each other.
    /// </summary>
    [Collection("Api")]
    public class CommissionTests
    {
        /// <summary>
        /// Route prefixes: C is for member commissions, M for member withdrawal movements and W for
        /// store wholesale commissions. Every endpoint name is appended to one of them.
        /// </summary>
        private const string C = "v1/UserCommission/", M = "v1/MovementOfCommittees/", W = "v1/CommissionWholesale/";

        private readonly ApiFixture _api;

        public CommissionTests(ApiFixture api)
        {
            _api = api;
        }

        /// <summary>
        /// Reads the id of the user_commission row for one user, purchase and bonus type straight
        /// from the database, so a test can update or inspect that single row. ExecuteScalar gives
        /// null when no row matches, and the unboxing cast then throws, so the test fails at this
        /// point.
        /// </summary>
        private int CommissionId(int userId, int purchaseId, string bonusType)
        {
            using NpgsqlConnection connection = new NpgsqlConnection(_api.ConnectionString);
            connection.Open();
            var command = new NpgsqlCommand("SELECT id FROM user_commission WHERE user_id = @u AND purchase_id = @p AND bonus_type = @b", connection) { Parameters = { new("u", userId), new("p", purchaseId), new("b", bonusType) } };
            return (int)command.ExecuteScalar();
        }

        /// <summary>
        /// Fetches one user's commission summary for a period. Its patronBonus, teamBonus,
        /// retirementBonus, rtiBonus and totalCommission are the sums the tests compare.
        /// </summary>
        private async Task<JsonElement> Commission(int userId, int period)
        {
            return await _api.Data(C + "GetCommissionByUser", new { UserId = userId, NetworkPeriodId = period });
        }

        private static decimal Get(JsonElement row, string name)
        {
            return row.GetProperty(name).GetDecimal();
        }

        /// <summary>
        /// Posts a one-byte file named v.png as the imageFile form field and answers the stored
        /// voucher name returned in data. It asserts 200 first, so a rejected upload fails here
        /// rather than later.
        /// </summary>
        private async Task<string> Upload(string url)
        {
            var form = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1 }), "imageFile", "v.png" } };
            HttpResponseMessage response = await _api.Client.PostAsync(url, form);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("data").GetString();
        }

        [Fact]
        public async Task Recalculations_RewriteOnlyPendingRows_NeverThoseToBeReceived()
        {
            // Builds a three-level chain: a is at the top, s is sponsored by a, and b is sponsored
            // by s. Purchases by b therefore pay s directly and pay a one level further up.
            int a = await UserTests.RegisterUser(_api), s = await UserTests.RegisterUser(_api, a), b = await UserTests.RegisterUser(_api, s);
            int product = await PurchaseTests.ProductInStore(_api, 1, 100m, 10);
            // Both purchases are for 2 units at 100 from store 1, with p1 as purchase type 1 and
            // p2 as type 2. The rows looked up below are PatronBonus and RetirementBonus on p1,
            // and RTIBonus and TeamBonus on p2.
            int p1 = await PurchaseTests.Buy(_api, b, 1, 1, (product, 2)), p2 = await PurchaseTests.Buy(_api, b, 1, 2, (product, 2));
            await PurchaseTests.Validate(_api, p1);
            await PurchaseTests.Validate(_api, p2);
            int period = await UserTests.EnsureActivePeriod(_api);

            // s earns a PatronBonus of 20 on p1, and the row starts as Pending, which is what lets
            // the loop below overwrite it.
            int patron = CommissionId(s, p1, "PatronBonus");
            JsonElement detail = await _api.Data(C + "GetDetailCommissionByCommissionId", new { CommissionId = patron });
            Assert.Equal(20m, Get(detail, "amount"));
            Assert.Equal("Pending", detail.GetProperty("status").GetString());
            // Each Pending row spoilt by hand comes back with its recalculation
            foreach (var (user, purchase, bonus) in new[] { (s, p1, "PatronBonus"), (a, p1, "RetirementBonus"), (b, p2, "RTIBonus"), (s, p2, "TeamBonus") })
            {
                // Each pass sets one row to 1 through the admin update and then runs only that
                // bonus's recalculation. The asserts after the loop pass only if each
                // recalculation restores its Pending row; otherwise the sums would contain the 1.
                await _api.Data(C + "UpdateCommissionUserByCommissionId", new { CommissionId = CommissionId(user, purchase, bonus), Amount = 1 });
                await _api.Data(C + "Recalculation" + bonus, new { NetworkPeriodId = period });
            }
            JsonElement sponsor = await Commission(s, period), top = await Commission(a, period), buyer = await Commission(b, period);
            // Expected sums: s has 20 patron plus 8 team for a total of 28, a has 6 retirement and
            // 4.8 team, and b has 8 RTI and 4 points.
            Assert.Equal((20m, 8m, 28m), (Get(sponsor, "patronBonus"), Get(sponsor, "teamBonus"), Get(sponsor, "totalCommission")));
            Assert.Equal((6m, 4.8m), (Get(top, "retirementBonus"), Get(top, "teamBonus")));
            Assert.Equal((8m, 4), (Get(buyer, "rtiBonus"), buyer.GetProperty("points").GetInt32()));

            string name = (await _api.Data("v1/User/GetUserProfile", new { UserId = s })).GetProperty("firstName").GetString();
            // The admin list, searched by s's first name, reports the same total of 28 for s.
            JsonElement page = await _api.Data(C + "GetUserCommissionForAdmin", new { NetworkPeriodId = period, Search = name, PageNumber = 1, PageSize = 5 });
            Assert.Equal(28m, Get(page.GetProperty("userCommissions")[0], "totalCommission"));
            Assert.EndsWith(".xlsx", (await _api.Data(C + "GetReportNetworkWithCommission", new { NetworkPeriodId = period })).GetString());
            Assert.EndsWith(".xlsx", (await _api.Data(C + "GetReportGeneralCommission", new { NetworkPeriodId = period })).GetString());

            // Credited: the rows are ToBeReceived; a purchase change and its recalculations leave them alone
            await _api.Data(M + "InsertComissionTobeReceived", new { NetworkPeriodId = period });
            // Changes p1 to purchase type 2 after the credit. The recalculations then keep
            // patronBonus at 20 while teamBonus rises from 8 to 18. The credited rows stay as they
            // were, and the 10 added comes from p1 under its new type.
            await _api.Data("v1/Purchase/UpdatePurchase", new { PurchaseId = p1, TypePurchaseId = 2, TypePaymentId = 1, Observation = "type" });
            await _api.Data(C + "RecalculationPatronBonus", new { NetworkPeriodId = period });
            await _api.Data(C + "RecalculationTeamBonus", new { NetworkPeriodId = period });
            sponsor = await Commission(s, period);
            Assert.Equal((20m, 18m), (Get(sponsor, "patronBonus"), Get(sponsor, "teamBonus")));
            // A credited row can no longer be edited, so the update that worked on the Pending row
            // now answers 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(C + "UpdateCommissionUserByCommissionId", new { CommissionId = patron, Amount = 1 })).Status);

            // The dashboard
            JsonElement index = await _api.Data("v1/IndexData/GetIndexData", new { UserId = s });
            // Traces s's dashboard. The totalCommission of 38 is 20 patron plus 18 team, and the
            // balance of 28 is what was credited before the type change. s has one direct partner,
            // b.
            Assert.Equal((38m, 28m, 1, 1), (Get(index, "totalCommission"), Get(index, "balance"), index.GetProperty("directPartners").GetInt32(), index.GetProperty("networkPartners").GetInt32()));
            // a counts both s and b in its network.
            Assert.Equal(2, (await _api.Data("v1/IndexData/GetIndexData", new { UserId = a })).GetProperty("networkPartners").GetInt32());
            Assert.Equal(360m, Get(await _api.Data("v1/IndexData/GetIndexData", new { UserId = b }), "purchaseAmount"));
        }

        [Fact]
        public async Task UnknownPeriodOrIds_Answer400()
        {
            // Each of these jobs answers 400 for the unknown period 999999.
            foreach (string job in new[] { "RecalculationPatronBonus", "RecalculationRetirementBonus", "RecalculationRTIBonus", "RecalculationTeamBonus", "RecalculationCommissionWholesale", "GetReportGeneralCommission" })
            {
                Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(C + job, new { NetworkPeriodId = 999999 })).Status);
            }
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(C + "GetDetailCommissionByCommissionId", new { CommissionId = 999999 })).Status);
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call("v1/IndexData/GetIndexData", new { UserId = 999999 })).Status);
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(W + "CommissionWholesaleByView", new { StoreId = 999999, NetworkPeriodId = 1 })).Status);
        }

        [Fact]
        public async Task MemberBalance_AfterCredit_WithdrawalRequest_AndRejection()
        {
            // s sponsors b, and b's validated 2-unit purchase earns s 20, which the credit below
            // turns into a balance of 20.
            int s = await UserTests.RegisterUser(_api), b = await UserTests.RegisterUser(_api, s);
            int product = await PurchaseTests.ProductInStore(_api, 1, 100m, 10);
            await PurchaseTests.Validate(_api, await PurchaseTests.Buy(_api, b, 1, 1, (product, 2)));
            int period = await UserTests.EnsureActivePeriod(_api);
            await _api.Data(M + "InsertComissionTobeReceived", new { NetworkPeriodId = period });
            // This local helper re-reads the first page of s's movements, which also carries the
            // current balance, so each step calls it again.
            async Task<JsonElement> Page() => await _api.Data(M + "GetMovementOfCommitteesForUser", new { UserId = s, PageNumber = 1, PageSize = 5 });
            Assert.Equal(20m, Get(await Page(), "balance"));

            var request = new { UserId = s, Amount = 20.01m, BankName = "Bank", AccountNumber = "001" };
            // 20.01 is one cent above the balance of 20 and is refused with 400. The same request
            // for 8 is then accepted, leaving 12.
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(M + "SaveMovementOfCommittees", request)).Status);
            await _api.Data(M + "SaveMovementOfCommittees", request with { Amount = 8m });
            JsonElement page = await Page();
            Assert.Equal(12m, Get(page, "balance"));
            // Index 0 is expected to be the withdrawal of 8, and it must appear in the admin's
            // Pending list.
            int id = page.GetProperty("movementOfCommittees")[0].GetProperty("id").GetInt32();
            JsonElement pending = await _api.Data(M + "GetMovementOfCommitteesForAdmin", new { Status = "Pending", PageNumber = 1, PageSize = 1000 });
            Assert.Contains(pending.GetProperty("movementOfCommittees").EnumerateArray(), m => m.GetProperty("id").GetInt32() == id);

            string voucher = await Upload(M + "SaveMovementOfCommitteesFile");
            // A .html upload is refused with 400, while the .png sent by Upload above was
            // accepted.
            Assert.Equal(HttpStatusCode.BadRequest, await _api.UploadStatus(M + "SaveMovementOfCommitteesFile", "v.html"));
            await _api.Data(M + "UpdateMovementOfCommitteesForAdmin", new { MovementId = id, Status = "Rejected", VoucherFile = voucher, Observation = "No" });
            JsonElement detail = await _api.Data(M + "GetDetailMovementOfCommittees", new { MovementId = id });
            // Withdrawals are stored as negative amounts (-8), and rejecting one gives the money
            // back, so the balance returns to 20.
            Assert.Equal(("Rejected", -8m, voucher), (detail.GetProperty("status").GetString(), Get(detail, "amount"), detail.GetProperty("voucherFile").GetString()));
            Assert.Equal(20m, Get(await Page(), "balance"));
            // An admin adjustment of -2.5 lowers the balance from 20 to 17.5.
            await _api.Data(M + "SaveMovementOfCommitteesForAdmin", new { UserId = s, Amount = -2.5m, Description = "Fee" });
            Assert.Equal(17.5m, Get(await Page(), "balance"));
            // Requests sent at once never withdraw more than the balance
            HttpStatusCode[] answers = await Task.WhenAll(Enumerable.Range(0, 10).Select(async _ => (await _api.Call(M + "SaveMovementOfCommittees", request with { Amount = 17.5m })).Status));
            Assert.Equal((1, 0m), (answers.Count(a => a == HttpStatusCode.OK), Get(await Page(), "balance")));
            // The report for today's date range comes back as the name of a generated .xlsx file.
            Assert.EndsWith(".xlsx", (await _api.Data(M + "GetMovementOfCommitteesForReport", new { StartDate = DateTime.Today, EndDate = DateTime.Today })).GetString());
        }

        [Fact]
        public async Task StoreCommission_OfItsSales_ThenBalanceAfterCreditAndWithdrawal()
        {
            // Creates a wholesale store that earns 10 percent commission, and a buyer with no
            // sponsor.
            int store = await CatalogTests.SaveStore(_api, wholesale: true, commissionPercent: 10), user = await UserTests.RegisterUser(_api);
            int product = await PurchaseTests.ProductInStore(_api, store, 100m, 10);
            // A type-3 purchase of 2 units gives sales of 200. The recalculated commission is 10%
            // of 200 = 20, with nothing credited yet, so the balance is 0.
            await PurchaseTests.Validate(_api, await PurchaseTests.Buy(_api, user, store, 3, (product, 2)));
            int period = await UserTests.EnsureActivePeriod(_api);
            async Task<JsonElement> View() => await _api.Data(W + "CommissionWholesaleByView", new { StoreId = store, NetworkPeriodId = period });
            await _api.Data(C + "RecalculationCommissionWholesale", new { NetworkPeriodId = period });
            JsonElement view = await View();
            Assert.Equal((200m, 10m, 20m, 0m), (Get(view, "salesAmount"), Get(view, "percent"), Get(view, "amount"), Get(view, "balance")));

            // Once to be received, a later sale and recalculation leave it alone
            await _api.Data(W + "InsertComissionWholesaleTobeReceived", new { NetworkPeriodId = period });
            // After the credit, a further 1-unit sale and recalculation leave salesAmount and
            // amount at 200 and 20, while the balance becomes the credited 20.
            await PurchaseTests.Validate(_api, await PurchaseTests.Buy(_api, user, store, 3, (product, 1)));
            await _api.Data(C + "RecalculationCommissionWholesale", new { NetworkPeriodId = period });
            view = await View();
            Assert.Equal((200m, 20m, 20m), (Get(view, "salesAmount"), Get(view, "amount"), Get(view, "balance")));

            var request = new { StoreId = store, Amount = 20.01m, BankName = "Bank", AccountNumber = "001" };
            // As for members, 20.01 against a balance of 20 is refused. Then 5 is accepted,
            // leaving 15, and the page holds two movements.
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(W + "SaveMovementOfCommitteesWholesale", request)).Status);
            await _api.Data(W + "SaveMovementOfCommitteesWholesale", request with { Amount = 5m });
            JsonElement page = await _api.Data(W + "GetMovementOfCommitteesWholesaleForUser", new { StoreId = store, PageNumber = 1, PageSize = 5 });
            Assert.Equal((15m, 2), (Get(page, "balance"), page.GetProperty("totalRecords").GetInt32()));
            int id = page.GetProperty("movementOfCommitteesWholesale")[0].GetProperty("id").GetInt32();
            JsonElement pending = await _api.Data(W + "GetMovementOfCommitteesWholesaleForAdmin", new { Status = "Pending", PageNumber = 1, PageSize = 1000 });
            Assert.Contains(pending.GetProperty("movementOfCommitteesWholesale").EnumerateArray(), m => m.GetProperty("id").GetInt32() == id);

            string voucher = await Upload(W + "SaveMovementOfCommitteesWholesaleFile");
            // Unlike the rejection in the member test, approval keeps the -5 deducted: the balance
            // of 15 only drops to 14 after the -1 fee.
            await _api.Data(W + "UpdateMovementOfCommitteesWholesaleForAdmin", new { MovementId = id, Status = "Approved", VoucherFile = voucher, Observation = "Paid" });
            JsonElement detail = await _api.Data(W + "GetDetailMovementOfCommitteesWholesale", new { MovementId = id });
            Assert.Equal(("Approved", -5m, voucher), (detail.GetProperty("status").GetString(), Get(detail, "amount"), detail.GetProperty("voucherFile").GetString()));
            await _api.Data(W + "SaveMovementOfCommitteesWholesaleForAdmin", new { StoreId = store, Amount = -1m, Description = "Fee" });
            Assert.Equal(14m, Get(await View(), "balance"));
            // Ten concurrent withdrawals of the full 14 are sent. Exactly one succeeds, and the
            // balance ends at 0.
            HttpStatusCode[] answers = await Task.WhenAll(Enumerable.Range(0, 10).Select(async _ => (await _api.Call(W + "SaveMovementOfCommitteesWholesale", request with { Amount = 14m })).Status));
            Assert.Equal((1, 0m), (answers.Count(a => a == HttpStatusCode.OK), Get(await View(), "balance")));
        }
    }
}
