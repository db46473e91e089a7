/*
 * Reads the technician's DRM and user XML files, which TestEnvironment.Ensure puts in place, back
 * through the Utilities accessors, then changes one DRM attribute and reads it again to show that
 * later reads see the new value.
 */
using DSMUtilities;
using Xunit;

namespace DsmUtilities.Tests
{
    public class UserConfigurationTests
    {
        [Fact]
        public void TechnicianDrmAndUserXml_InTheConfigFolder_AreReadBackAndUpdated()
        {
            // Ensure has to run first, because every assertion below depends on the user
            // configuration it sets up.
            TestEnvironment.Ensure();

            Assert.Equal(TestEnvironment.TechnicianId, Utilities.GetDsmUserName());
            Assert.True(Utilities.IsDirectUser());
            var user = Utilities.GetUserInformation();
            Assert.Equal("Ana", user.FirstName);
            Assert.Equal("SP01", user.DefaultServiceProvider);
            Assert.False(user.IsUserFileCorrupted);
            Assert.Equal("2.1.0", Utilities.GetApplicationAttributeFromDrm(TestEnvironment.TechnicianId, ServiceTools.Insite, "SoftwareVersionNumber"));
            Assert.Equal("2026-12-01", Utilities.GetUserAttribute(TestEnvironment.TechnicianId, ServiceTools.Insite, "LastAuthenticationDate"));

            // The read that follows checks that a later GetUserAttribute call sees the new value,
            // not the one it had before.
            Utilities.UpdateUserDrmAttribute(TestEnvironment.TechnicianId, ServiceTools.Insite, "LastAuthenticationDate", "2026-12-13");

            Assert.Equal("2026-12-13", Utilities.GetUserAttribute(TestEnvironment.TechnicianId, ServiceTools.Insite, "LastAuthenticationDate"));
        }
    }
}
