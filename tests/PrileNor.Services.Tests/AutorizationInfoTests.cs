using MilaTro.Engine.PrileNor.Services.Authentication;
using Xunit;

namespace PrileNor.Services.Tests
{
    public class AutorizationInfoTests
    {
        [Fact]
        public void RememberedCredentialsSurviveSerializeAndDeSerialize()
        {
            var info = new AutorizationInfo { User = "jan.kowalski", Password = "tajne <hasło> & \"znaki\"" };

            string xml = AutorizationInfo.Serialize(info);
            AutorizationInfo back = AutorizationInfo.DeSerialize(xml);

            Assert.Contains("<AuthorizationInfo", xml);
            Assert.Equal(info.User, back.User);
            Assert.Equal(info.Password, back.Password);
        }
    }
}
