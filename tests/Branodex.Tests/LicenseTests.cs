/*
 * Checks that both license calls accept a local address and a site name without any Site set up.
 */
using Xunit;

namespace Branodex.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void CheckLicenseAcceptsTheSiteAsWritten()
        {
            Assert.True(License.CheckLicense("http://127.0.0.1:8080/"));
            Assert.True(License.LicenseName("Branodex test site"));
        }
    }
}
