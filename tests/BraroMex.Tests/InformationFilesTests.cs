/*
 * Checks the information-file library through the API: uploading a file, registering it with a
 * title and type, and listing it for admins and for members. It also covers editing, deactivating
 * and deleting the file, the 400 answers for a missing file or an unknown id, and the fixed list
 * of file types. Titles carry a fresh Guid so the test can pick out its own row among any others
 * in the lists.
 */
using System.Net;
using System.Text.Json;
using Xunit;

namespace BraroMex.Tests
{
    [Collection("Api")]
    public class InformationFilesTests
    {
        private readonly ApiFixture _api;

        public InformationFilesTests(ApiFixture api)
        {
            _api = api;
        }

        // Uploads a small file and answers its stored name
        internal static async Task<string> Upload(ApiFixture api, string fileName)
        {
            using MultipartFormDataContent form = new MultipartFormDataContent();
            // Three bytes are sent as the "file" form field under the given name. The stored name
            // that comes back keeps the extension, as the test below checks with .pdf.
            form.Add(new ByteArrayContent(new byte[] { 1, 2, 3 }), "file", fileName);
            HttpResponseMessage response = await api.Client.PostAsync("v1/InformationFiles/SaveInformationFile", form);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("data").GetString();
        }

        /// <summary>
        /// Answers the row whose title matches, or null when none does. Casting to JsonElement?
        /// makes FirstOrDefault give null rather than a default JsonElement, which is what callers
        /// test with Assert.Null and Assert.NotNull.
        /// </summary>
        private static JsonElement? Find(JsonElement page, string title)
        {
            return page.GetProperty("informationFiles").EnumerateArray().Cast<JsonElement?>().FirstOrDefault(f => f.Value.GetProperty("title").GetString() == title);
        }

        [Fact]
        public async Task InformationFiles_UploadInsertListDetailUpdateDelete()
        {
            string name = await Upload(_api, "guide.pdf");
            Assert.EndsWith(".pdf", name);
            // The uploaded file is served straight away under StaticFiles/InformationFiles.
            Assert.Equal(HttpStatusCode.OK, (await _api.Client.GetAsync("StaticFiles/InformationFiles/" + name)).StatusCode);

            string title = "Guide " + Guid.NewGuid();
            Assert.True((await _api.Data("v1/InformationFiles/InsertInformationFiles", new { Title = title, Description = "How to", FileName = name, FileTypeId = 2 })).GetBoolean());

            JsonElement admin = await _api.Data("v1/InformationFiles/GetInformationFilesForAdmin", new { PageNumber = 1, PageSize = 50 });
            JsonElement row = Find(admin, title).Value;
            // FileTypeId 2 is reported with the type name Video.
            Assert.Equal("Video", row.GetProperty("fileTypeName").GetString());
            Assert.True(admin.GetProperty("totalRecords").GetInt32() >= 1);
            // PageSize 1 limits the admin page to exactly one row.
            Assert.Single((await _api.Data("v1/InformationFiles/GetInformationFilesForAdmin", new { PageNumber = 1, PageSize = 1 })).GetProperty("informationFiles").EnumerateArray());
            int id = row.GetProperty("id").GetInt32();

            JsonElement detail = await _api.Data("v1/InformationFiles/GetDetailInformationFilesForAdmin", new { InformationFilesId = id });
            Assert.Equal(name, detail.GetProperty("fileName").GetString());
            Assert.Equal("How to", detail.GetProperty("description").GetString());

            // Members see active files, filtered by file type when asked
            Assert.NotNull(Find(await _api.Data("v1/InformationFiles/GetDocumentsForUser", new { PageNumber = 1, PageSize = 50 }), title));
            Assert.NotNull(Find(await _api.Data("v1/InformationFiles/GetDocumentsForUser", new { PageNumber = 1, PageSize = 50, FileTypeId = 2 }), title));
            // Filtering by type 1 hides this type-2 file.
            Assert.Null(Find(await _api.Data("v1/InformationFiles/GetDocumentsForUser", new { PageNumber = 1, PageSize = 50, FileTypeId = 1 }), title));

            Assert.True((await _api.Data("v1/InformationFiles/UpdateInformationFiles", new { InformationFilesId = id, Title = title + "!", FileName = name, FileTypeId = 2, Active = false })).GetBoolean());
            detail = await _api.Data("v1/InformationFiles/GetDetailInformationFilesForAdmin", new { InformationFilesId = id });
            Assert.False(detail.GetProperty("active").GetBoolean());
            // Once Active is false, members no longer see the renamed file even under its own
            // type.
            Assert.Null(Find(await _api.Data("v1/InformationFiles/GetDocumentsForUser", new { PageNumber = 1, PageSize = 50, FileTypeId = 2 }), title + "!"));

            // Delete removes the row and the stored file
            Assert.True((await _api.Data("v1/InformationFiles/DeleteInformationFiles", new { InformationFilesId = id })).GetBoolean());
            // After the delete, the id is unknown (400) and the stored file is gone (404).
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call("v1/InformationFiles/GetDetailInformationFilesForAdmin", new { InformationFilesId = id })).Status);
            Assert.Equal(HttpStatusCode.NotFound, (await _api.Client.GetAsync("StaticFiles/InformationFiles/" + name)).StatusCode);
        }

        [Fact]
        public async Task InformationFiles_NoFileOrUnknownIdAnswers400()
        {
            // The form carries only an oldFileName field and no file, and the upload refuses it
            // with 400.
            HttpResponseMessage upload = await _api.Client.PostAsync("v1/InformationFiles/SaveInformationFile", new MultipartFormDataContent { { new StringContent("x"), "oldFileName" } });
            Assert.Equal(HttpStatusCode.BadRequest, upload.StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call("v1/InformationFiles/GetDetailInformationFilesForAdmin", new { InformationFilesId = 999999 })).Status);
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Call("v1/InformationFiles/UpdateInformationFiles", new { InformationFilesId = 999999, Title = "x", FileTypeId = 1 })).Status);
        }

        [Fact]
        public async Task FileTypes_Listed()
        {
            JsonElement types = await _api.Data("v1/InformationFiles/GetListFileType");
            // The three types must come back in exactly this order.
            Assert.Equal(new[] { "Document", "Video", "Image" }, types.EnumerateArray().Select(t => t.GetProperty("name").GetString()));
        }
    }
}
