/*
 * Integration tests that drive the partner API in memory through WebApplicationFactory. The
 * constructor points the connection string at a local database file and seeds two partners that
 * share one application but have different users and codes, plus a contact referencing the first
 * partner. It then gives the client headers that identify the first partner's user. The tests
 * check that the caller sees only its own partner and gets contacts on request. They also check
 * that another user's partner is refused, and that a code held by the other partner cannot be
 * taken.
 */
namespace SERP.ResPartners.Tests {
    using Microsoft.AspNetCore.Mvc.Testing;
    using Microsoft.Extensions.DependencyInjection;
    using SERP.BaseContact.Business;
    using SERP.BaseService.Entities;
    using SERP.BaseService.ResPartner.Apis;
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Json;
    using System.Threading.Tasks;
    using Xunit;

    public class UserRespartnerControllerTests : IClassFixture<WebApplicationFactory<Program>> {
        private readonly WebApplicationFactory<Program> _factory;
        private readonly HttpClient _client;
        private readonly ResPartnerEntity _mine, _other;

        public UserRespartnerControllerTests(WebApplicationFactory<Program> factory) {
            // The double underscore maps to the configuration key ConnectionStrings:BaseContact.
            // It has to be set before factory.Services is first touched, because that is when the
            // host is built.
            Environment.SetEnvironmentVariable("ConnectionStrings__BaseContact", "Data Source=tests.db");
            _factory = factory;
            // xUnit creates a new instance for each test while the database file persists, so
            // fresh Guids keep the rows seeded by each run from colliding.
            var applicationId = Guid.NewGuid();
            _mine = new ResPartnerEntity { Id = Guid.NewGuid(), ApplicationId = applicationId, UserId = Guid.NewGuid(), Code = "A" };
            _other = new ResPartnerEntity { Id = Guid.NewGuid(), ApplicationId = applicationId, UserId = Guid.NewGuid(), Code = "B" };
            using var scope = factory.Services.CreateScope();
            var context = scope.ServiceProvider.GetRequiredService<BaseContactDbContext>();
            // The contact's RefId is the partner id as a string, which is how this contact is tied
            // to _mine.
            context.AddRange(_mine, _other, new ResContactEntity { Id = Guid.NewGuid(), ApplicationId = applicationId, RefId = _mine.Id.ToString(), Name = "Bob" });
            context.SaveChanges();
            _client = factory.CreateClient();
            // These headers make the client pass as _mine's user. A client from CreateClient
            // without them carries no identity.
            _client.DefaultRequestHeaders.Add("X-User-Id", _mine.UserId.ToString());
            _client.DefaultRequestHeaders.Add("X-Application-Id", applicationId.ToString());
        }

        [Fact]
        public async Task GetByUserIdListsOnlyMine() {
            var body = await _client.GetStringAsync("v1/respartners/me");
            Assert.Contains(_mine.Id.ToString(), body);
            Assert.DoesNotContain(_other.Id.ToString(), body);
            // A fresh client lacks the identity headers, so the request is expected to get 401.
            Assert.Equal(HttpStatusCode.Unauthorized, (await _factory.CreateClient().GetAsync("v1/respartners/me")).StatusCode);
        }

        [Fact]
        public async Task GetByMeIncludesContactsAndRefusesOthers() {
            Assert.Contains("\"name\":\"Bob\"", await _client.GetStringAsync($"api/v1/respartners/me/{_mine.Id}?includeContact=true"));
            // Asking for the other user's partner is expected to fail with 400 and the
            // ResPartnerNotFound message.
            var response = await _client.GetAsync($"v1/respartners/me/{_other.Id}");
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Contains("ResPartnerNotFound", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task UpdateSavesAndRefusesTakenCode() {
            // Code "B" already belongs to _other in the same application, so this update is
            // expected to be refused with CodeExists.
            var response = await _client.PutAsJsonAsync($"v1/respartners/me/{_mine.Id}", new { code = "B", name = "New" });
            Assert.Contains("CodeExists", await response.Content.ReadAsStringAsync());
            // Keeping its own code "A" is expected to succeed, because a partner's current code
            // does not count as taken, so the new name shows on the next read.
            await _client.PutAsJsonAsync($"v1/respartners/me/{_mine.Id}", new { code = "A", name = "New" });
            Assert.Contains("\"name\":\"New\"", await _client.GetStringAsync($"v1/respartners/me/{_mine.Id}"));
        }
    }
}
