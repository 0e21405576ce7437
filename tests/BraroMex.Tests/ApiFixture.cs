using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Npgsql;
using Xunit;

namespace BraroMex.Tests
{
    // The API on a fresh braromex_test database, and a client carrying a bearer token made from the Jwt:* settings
    public class ApiFixture : WebApplicationFactory<Program>
    {
        public HttpClient Client { get; }

        public string ConnectionString { get; }

        public ApiFixture()
        {
            string database = Environment.GetEnvironmentVariable("BRAROMEX_TEST_DB") ?? "braromex_test";
            string server = "Host=localhost;Port=5432;Username=postgres;Password=postgres";
            using (NpgsqlConnection connection = new NpgsqlConnection(server + ";Database=postgres"))
            {
                connection.Open();
                // FORCE drops the database even when an earlier run left connections open, so
                // every run starts from an empty database.
                new NpgsqlCommand($"DROP DATABASE IF EXISTS {database} WITH (FORCE)", connection).ExecuteNonQuery();
                new NpgsqlCommand($"CREATE DATABASE {database}", connection).ExecuteNonQuery();
            }
            // ConnectionString must be set before CreateClient, because building the host runs
            // ConfigureWebHost, which reads it.
            ConnectionString = server + ";Database=" + database;
            Client = CreateClient();
            // The token is signed with the API's own Jwt settings so that its validation accepts
            // it.
            IConfigurationSection jwt = Services.GetRequiredService<IConfiguration>().GetSection("Jwt");
            string token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
            {
                Subject = new ClaimsIdentity(new[] { new Claim("sub", "1") }),
                Issuer = jwt["Issuer"],
                Audience = jwt["Audience"],
                Expires = DateTime.UtcNow.AddHours(1),
                SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwt["Key"])), SecurityAlgorithms.HmacSha256)
            });
            // Every request from every test runs as subject "1" for one hour.
            Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            builder.UseSetting("ConnectionStrings:BraroMex", ConnectionString);
        }

        // POSTs the body as JSON (GET when body is null) and answers the status and the JSON answer
        public async Task<(HttpStatusCode Status, JsonElement Body)> Call(string url, object body = null)
        {
            HttpResponseMessage response = body == null ? await Client.GetAsync(url) : await Client.PostAsJsonAsync(url, body);
            string text = await response.Content.ReadAsStringAsync();
            // An empty response body gives a default JsonElement instead of a parse error.
            return (response.StatusCode, text.Length > 0 ? JsonDocument.Parse(text).RootElement : default);
        }

        // The "data" of a successful answer
        public async Task<JsonElement> Data(string url, object body = null)
        {
            var (status, answer) = await Call(url, body);
            // The message carries the URL, the status and the body, so a failure shows which call
            // broke.
            Assert.True(status == HttpStatusCode.OK, $"{url}: {status} {answer}");
            return answer.GetProperty("data");
        }

        // The status of a one-byte upload in the "imageFile" field under the given file name
        public async Task<HttpStatusCode> UploadStatus(string url, string fileName)
        {
            return (await Client.PostAsync(url, new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1 }), "imageFile", fileName } })).StatusCode;
        }
    }

    /// <summary>
    /// All classes in the "Api" collection share this one fixture, and so one database. xUnit runs
    /// them one class at a time, never in parallel.
    /// </summary>
    [CollectionDefinition("Api")]
    public class ApiCollection : ICollectionFixture<ApiFixture>
    {
    }
}
