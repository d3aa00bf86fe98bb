/*
 * Drives the authentication and regulations requests against the fixture's local server, in the
 * order the windows call them. Each request object is filled by its getJsonData call and then read
 * through its getters, so a getter only has a value after that call. The regulations test sends
 * two calls on one request object to show that the second answer replaces the first.
 */
using System.Linq;
using MilaTro.Engine.PrileNor.Services;
using MilaTro.Engine.PrileNor.Services.Authentication;
using MilaTro.Engine.PrileNor.Services.Authentication.Application;
using MilaTro.Engine.PrileNor.Services.Authentication.Regulations;
using MilaTro.Engine.PrileNor.Services.Search.Request.Authentication;
using Xunit;

namespace PrileNor.Services.Tests
{
    /// <summary>The login window's and the regulations window's calls, in the order they make them.</summary>
    [Collection("services")]
    public class AuthenticationTests
    {
        /// <summary>
        /// The constructor is empty, but taking the fixture makes xUnit build the shared
        /// ServicesFixture first. That way AppConfig points at the local server before any request
        /// is sent.
        /// </summary>
        public AuthenticationTests(ServicesFixture services) { }

        /// <summary>
        /// Sends one login and returns the request, whose result, UUID and message then hold the
        /// server's reply.
        /// </summary>
        static AuthenticationRequest LogIn(string user, string password)
        {
            var request = new AuthenticationRequest();
            request.getJsonData(new AuthenticationParam { username = user, password = password });
            return request;
        }

        [Fact]
        public void TheRightPasswordLogsInAndTheCredentialsAreRemembered()
        {
            AuthenticationRequest request = LogIn("jan", "haslo123");

            // The result is the string "true" or "false", not a bool.
            Assert.Equal("true", request.getResult());
            Assert.Equal("7c9e6679-7425-40de-944b-e07fc1f90ae7", request.getUuid());
            Assert.Equal("Logowanie zakończone powodzeniem.", request.getMessage());

            var remembered = new AutorizationInfo { User = "jan", Password = "haslo123" };
            // A round trip through Serialize and DeSerialize must give back both fields unchanged.
            AutorizationInfo back = AutorizationInfo.DeSerialize(AutorizationInfo.Serialize(remembered));
            Assert.Equal("jan", back.User);
            Assert.Equal("haslo123", back.Password);
        }

        [Theory]
        [InlineData("jan", "zle", "Niepoprawne hasło.")]
        [InlineData("nikt", "haslo123", "Nie znaleziono użytkownika o podanych danych.")]
        [InlineData("piotr", "haslo789", "Użytkownik zablokowany.")]
        [InlineData("marta", "haslo000", "Użytkownik niezweryfikowany.")]
        public void AFailedLoginGivesTheServicesMessage(string user, string password, string message)
        {
            // Each row is a different failure with its own message, and all four give the result
            // "false".
            AuthenticationRequest request = LogIn(user, password);

            Assert.Equal("false", request.getResult());
            Assert.Equal(message, request.getMessage());
        }

        [Fact]
        public void RequiredRegulationsAreShownUntilConfirmed()
        {
            // The UUID comes from a login, so this test also depends on that login succeeding.
            var user = new ApplicationPrileNorUser { userUUID = LogIn("ewa", "haslo456").getUuid(), appName = AppConfig.ServicessAppName, version = AppConfig.ServicessAppVersion };
            var isConfirm = new RegulationsIsConfirmRequest();
            isConfirm.getJsonData(user);
            var regulations = isConfirm.getRegulation();
            Assert.Equal(2, regulations.Count(r => r.required));

            var confirm = new RegulationsConfirmRequest();
            // Confirms every regulation that was returned, required or not, in one call.
            confirm.getJsonData(new UserRegulation { userUUID = user.userUUID, appName = user.appName, version = user.version, regulation = regulations.ToList() });
            Assert.True(confirm.getData());

            // Sent again on the same request object: once the regulations are confirmed, the list
            // must come back empty.
            isConfirm.getJsonData(user);
            Assert.Empty(isConfirm.getRegulation());
            var confirmed = new RegulationsUserConfirmRequest();
            confirmed.getJsonData(user);
            // The user's confirmed list has as many entries as were sent in the confirmation.
            Assert.Equal(regulations.Count, confirmed.getRegulation().Count);
        }
    }
}
