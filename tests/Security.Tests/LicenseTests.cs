/*
 * Checks that isValidLicense returns the string "false" when no licence server answers, while the
 * timer closes any box it shows.
 */
using MelneVia;
using Xunit;

namespace Security.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void UnreachableLicenceServerMeansNoLicence()
        {
            TestSupport.NewInstallFolder();

            string license = TestSupport.WithFormsClosed(() => new Authenticate_License().isValidLicense("main"));

            Assert.Equal("false", license);
        }
    }
}
