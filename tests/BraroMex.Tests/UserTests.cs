/*
 * Exercises member accounts and network periods through the User and NetworkPeriod endpoints. On
 * the member side it covers registration with sponsor chains, profile edits, passwords, image
 * uploads, admin search and reports; on the period side, period creation, update and the active
 * period. RegisterUser and EnsureActivePeriod are internal static helpers that give other test
 * classes a fresh member or a period covering today. Most checks read the API's answers, but the
 * sponsor chain is checked directly in the user_network table. AssertError pins both the status
 * and the message, which shows that some refusals answer 500 and others 400.
 */
using System.Net;
using System.Text.Json;
using Npgsql;
using Xunit;

namespace BraroMex.Tests
{
    [Collection("Api")]
    public class UserTests
    {
        /// <summary>
        /// Path prefixes for the NetworkPeriod and User endpoints.
        /// </summary>
        private const string N = "v1/NetworkPeriod/", U = "v1/User/";

        private readonly ApiFixture _api;

        public UserTests(ApiFixture api)
        {
            _api = api;
        }

        // Registers a member with a unique document and email; answers its id
        internal static async Task<int> RegisterUser(ApiFixture api, int? patronId = null, int packageId = 1)
        {
            // Twelve hex characters of a new Guid serve as the document number and, with a domain
            // added, as the email, so both are unique on every call; the first name is F plus the
            // same key, which the admin test searches by.
            string key = Guid.NewGuid().ToString("N")[..12];
            // The password secret1 is what the password test starts from, and the member id comes
            // back as the bare payload.
            return (await api.Data(U + "RegisterUser", new { FirstName = "F" + key, LastName = "L", DocumentNumber = key, Email = key + "@t.pe", Password = "secret1", PatronId = patronId, PackageId = packageId })).GetInt32();
        }

        // Creates a period covering today when none does; answers the active period's id
        internal static async Task<int> EnsureActivePeriod(ApiFixture api)
        {
            // A 400 from the active-period query means no period covers today, and only then is
            // one created.
            if ((await api.Call(N + "GetNetworkPeriodActive")).Status == HttpStatusCode.BadRequest)
            {
                // The new period spans 30 days on either side of today.
                await api.Data(N + "CreateNetworkPeriod", new { Name = "Current", StartDate = DateTime.Today.AddDays(-30), EndDate = DateTime.Today.AddDays(30) });
            }
            // The active period is queried again after a possible create, so the returned id is
            // the one the API reports as active.
            return (await api.Data(N + "GetNetworkPeriodActive")).GetProperty("id").GetInt32();
        }

        private static bool HasId(JsonElement rows, int id)
        {
            return rows.EnumerateArray().Any(r => r.GetProperty("id").GetInt32() == id);
        }

        private async Task<JsonElement> Profile(int id)
        {
            return await _api.Data(U + "GetUserProfile", new { UserId = id });
        }

        private async Task AssertError(HttpStatusCode status, string message, string url, object body)
        {
            // Checks the status and the message together, since the message is what tells these
            // refusals apart.
            var (got, answer) = await _api.Call(url, body);
            Assert.Equal(status, got);
            Assert.Equal(message, answer.GetProperty("message").GetString());
        }

        [Fact]
        public async Task NetworkPeriods_CreateListUpdateDetailAdminList()
        {
            string name = "P" + Guid.NewGuid();
            // The period is set far in the future and named with a fresh Guid, so Single below
            // finds exactly this one.
            await _api.Data(N + "CreateNetworkPeriod", new { Name = name, StartDate = "2999-01-01", EndDate = "2999-01-31" });
            int id = (await _api.Data(N + "ListAllNetworkPeriod")).EnumerateArray().Single(p => p.GetProperty("name").GetString() == name).GetProperty("id").GetInt32();
            // A period in 2999 is not yet in the MLM list; once moved into 2001, it is.
            Assert.False(HasId(await _api.Data(N + "GetNetworkPeriodForMLM"), id));

            await _api.Data(N + "UpdateNetworkPeriod", new { NetworkPeriodId = id, Name = name, StartDate = "2001-02-01", EndDate = "2001-02-28" });
            // End dates come back as ISO text with a zero time of day.
            Assert.Equal("2001-02-28T00:00:00", (await _api.Data(N + "GetNetworkPeriodDetailForAdmin", new { NetworkPeriodId = id })).GetProperty("endDate").GetString());
            Assert.True(HasId(await _api.Data(N + "GetNetworkPeriodForMLM"), id));

            JsonElement page = await _api.Data(N + "GetNetworkPeriodForAdmin", new { PageNumber = 1, PageSize = 1 });
            // Page size 1 yields one row, and totalRecords then sets a page large enough to hold
            // every period.
            Assert.Equal(1, page.GetProperty("networkPeriods").GetArrayLength());
            int total = page.GetProperty("totalRecords").GetInt32();
            Assert.True(HasId((await _api.Data(N + "GetNetworkPeriodForAdmin", new { PageNumber = 1, PageSize = total })).GetProperty("networkPeriods"), id));
        }

        [Fact]
        public async Task NetworkPeriods_EndBeforeStartRefused_UnknownRefused_ActiveCoversToday()
        {
            string message = "The end date cannot be before the start date";
            // A reversed range answers 500 with this message on both create and update.
            await AssertError(HttpStatusCode.InternalServerError, message, N + "CreateNetworkPeriod", new { Name = "x", StartDate = "2020-02-01", EndDate = "2020-01-01" });
            await AssertError(HttpStatusCode.InternalServerError, message, N + "UpdateNetworkPeriod", new { NetworkPeriodId = 1, Name = "x", StartDate = "2020-02-01", EndDate = "2020-01-01" });
            await AssertError(HttpStatusCode.InternalServerError, "The network period does not exist", N + "UpdateNetworkPeriod", new { NetworkPeriodId = 999999, Name = "x", StartDate = "2020-01-01", EndDate = "2020-02-01" });
            // An unknown id answers 500 on update but 400 with Incorrect data on the detail query.
            await AssertError(HttpStatusCode.BadRequest, "Incorrect data", N + "GetNetworkPeriodDetailForAdmin", new { NetworkPeriodId = 999999 });

            int id = await EnsureActivePeriod(_api);
            JsonElement active = await _api.Data(N + "GetNetworkPeriodDetailForAdmin", new { NetworkPeriodId = id });
            // Whether it was found or just created, the active period's range must include today.
            Assert.True(active.GetProperty("startDate").GetDateTime() <= DateTime.Today && DateTime.Today <= active.GetProperty("endDate").GetDateTime());
        }

        [Fact]
        public async Task Register_SponsorChainGivesNetworkLevels_DeleteRefusesSponsor()
        {
            int a = await RegisterUser(_api);
            int b = await RegisterUser(_api, a);
            // c is registered on package 2, which its profile reads back as Executive.
            int c = await RegisterUser(_api, b, 2);
            using (NpgsqlConnection connection = new NpgsqlConnection(_api.ConnectionString))
            {
                connection.Open();
                using NpgsqlDataReader reader = new NpgsqlCommand($"SELECT ancestor_id, level FROM user_network WHERE user_id = {c} ORDER BY level", connection).ExecuteReader();
                List<(int, int)> rows = new();
                while (reader.Read())
                {
                    rows.Add((reader.GetInt32(0), reader.GetInt32(1)));
                }
                Assert.Equal(new[] { (c, 0), (b, 1), (a, 2) }, rows);
            }
            JsonElement profile = await Profile(c);
            // The patron name is the patron's first name plus the last name L, as RegisterUser
            // sets them.
            Assert.Equal((await Profile(b)).GetProperty("firstName").GetString() + " L", profile.GetProperty("patronName").GetString());
            Assert.Equal("Executive", profile.GetProperty("packageName").GetString());

            // b still sponsors c, so deleting b is refused; once c is deleted, its profile answers
            // 400 and b can be deleted.
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(U + "DeleteUser", new { UserId = b })).Status);
            await _api.Data(U + "DeleteUser", new { UserId = c });
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(U + "GetUserProfile", new { UserId = c })).Status);
            await _api.Data(U + "DeleteUser", new { UserId = b });
        }

        [Fact]
        public async Task Register_UsedDocumentOrEmailAndUnknownPatronRefused()
        {
            JsonElement user = await Profile(await RegisterUser(_api));
            // key is a fresh full Guid, so only the reused document or email triggers each
            // refusal.
            string document = user.GetProperty("documentNumber").GetString(), email = user.GetProperty("email").GetString(), key = Guid.NewGuid().ToString("N");
            await AssertError(HttpStatusCode.BadRequest, "The document number is already registered", U + "RegisterUser", new { FirstName = "a", LastName = "b", DocumentNumber = document, Email = key, Password = "p", PackageId = 1 });
            await AssertError(HttpStatusCode.BadRequest, "The email is already registered", U + "RegisterUser", new { FirstName = "a", LastName = "b", DocumentNumber = key, Email = email, Password = "p", PackageId = 1 });
            // 999999 matches no member, so naming it as patron is refused.
            await AssertError(HttpStatusCode.BadRequest, "The patron does not exist", U + "RegisterUser", new { FirstName = "a", LastName = "b", DocumentNumber = key, Email = key, Password = "p", PackageId = 1, PatronId = 999999 });
        }

        [Fact]
        public async Task UpdateUser_ChangesProfile_RefusesAnotherUsersEmail()
        {
            int id = await RegisterUser(_api);
            string taken = (await Profile(await RegisterUser(_api))).GetProperty("email").GetString(), email = Guid.NewGuid() + "@t.pe";
            // Every editable field is set here, and four of them are read back below.
            await _api.Data(U + "UpdateUser", new { UserId = id, FirstName = "Ana", LastName = "Diaz", Email = email, Phone = "999", BirthDate = "1990-05-01", ProfileImage = "a.png", DistrictId = 2 });
            JsonElement profile = await Profile(id);
            Assert.Equal(new[] { "Ana", email, "999", "a.png" }, new[] { "firstName", "email", "phone", "profileImage" }.Select(p => profile.GetProperty(p).GetString()));
            // Reusing the other member's email is refused on update too.
            await AssertError(HttpStatusCode.BadRequest, "The email is already registered", U + "UpdateUser", new { UserId = id, FirstName = "Ana", LastName = "Diaz", Email = taken });
        }

        [Fact]
        public async Task UpdatePassword_ChecksTheCurrentPassword()
        {
            int id = await RegisterUser(_api);
            string wrong = "The current password is incorrect";
            // A wrong current password answers 500; after the change, secret1 fails in the same
            // way and only new1 is accepted.
            await AssertError(HttpStatusCode.InternalServerError, wrong, U + "UpdatePassword", new { UserId = id, CurrentPassword = "bad", NewPassword = "new1" });
            await _api.Data(U + "UpdatePassword", new { UserId = id, CurrentPassword = "secret1", NewPassword = "new1" });
            await AssertError(HttpStatusCode.InternalServerError, wrong, U + "UpdatePassword", new { UserId = id, CurrentPassword = "secret1", NewPassword = "x" });
            await _api.Data(U + "UpdatePassword", new { UserId = id, CurrentPassword = "new1", NewPassword = "x" });
        }

        /// <summary>
        /// Sends three bytes as me.png in the imageFile field; deleteFile, when given, names the
        /// earlier image to replace, and the stored name comes back as the payload.
        /// </summary>
        private async Task<string> Upload(string action, string deleteFile = null)
        {
            using MultipartFormDataContent form = new() { { new ByteArrayContent(new byte[] { 1, 2, 3 }), "imageFile", "me.png" } };
            if (deleteFile != null)
            {
                form.Add(new StringContent(deleteFile), "deleteFile");
            }
            HttpResponseMessage response = await _api.Client.PostAsync(U + action, form);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("data").GetString();
        }

        private async Task<HttpStatusCode> Download(string path)
        {
            // Fetches a saved file by its path under StaticFiles to check whether it is served.
            return (await _api.Client.GetAsync("StaticFiles/" + path)).StatusCode;
        }

        [Fact]
        public async Task ProfileImage_SavedThenReplacedAndOldOneRemoved()
        {
            string first = await Upload("SaveProfileImage");
            Assert.Equal(HttpStatusCode.OK, await Download("ProfileImg/" + first));
            string second = await Upload("UpdateProfileImage", first);
            Assert.Equal(HttpStatusCode.OK, await Download("ProfileImg/" + second));
            // The replacement removed the first file, so it now answers 404.
            Assert.Equal(HttpStatusCode.NotFound, await Download("ProfileImg/" + first));
            // Only images are kept
            Assert.Equal(HttpStatusCode.BadRequest, await _api.UploadStatus(U + "SaveProfileImage", "v.html"));
        }

        [Fact]
        public async Task Admin_SearchDetailUpdateAndDropDownPatrons()
        {
            int id = await RegisterUser(_api);
            string document = (await Profile(id)).GetProperty("documentNumber").GetString();
            JsonElement page = await _api.Data(U + "GetUserForAdmin", new { PageNumber = 1, PageSize = 10, Search = document });
            // The document is unique, so a search by it finds exactly one member.
            Assert.Equal(1, page.GetProperty("totalRecords").GetInt32());
            Assert.True(HasId(page.GetProperty("users"), id));
            // The patron drop-down is searched by first name, which is F plus the document.
            Assert.True(HasId(await _api.Data(U + "GetDropDownPatrons", new { Search = "F" + document }), id));

            // Package 3 and Active false are the changes; the other fields repeat the current
            // values.
            await _api.Data(U + "UpdateUserForAdmin", new { UserId = id, FirstName = "F" + document, LastName = "L", DocumentNumber = document, Email = document + "@t.pe", PackageId = 3, Active = false });
            JsonElement detail = await _api.Data(U + "GetUserDetailForAdmin", new { UserId = id });
            Assert.Equal(3, detail.GetProperty("packageId").GetInt32());
            Assert.False(detail.GetProperty("active").GetBoolean());
            // An inactive member is no longer offered as a patron.
            Assert.False(HasId(await _api.Data(U + "GetDropDownPatrons", new { Search = "F" + document }), id));
            // An unknown member id is refused with 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call(U + "UpdateUserForAdmin", new { UserId = 999999 })).Status);
        }

        [Fact]
        public async Task GenerateUserReport_WritesADownloadableFile()
        {
            await RegisterUser(_api);
            string name = (await _api.Data(U + "GenerateUserReport", new { })).GetString();
            // The report's file name must be downloadable under StaticFiles/Reports.
            Assert.Equal(HttpStatusCode.OK, await Download("Reports/" + name));
        }
    }
}
