/*
 * Checks that licence keys which do not have the expected shape, or do not match this machine, are
 * refused by both the instance check and the static check of LicenseInfoController. Each case
 * expects validation to fail and no expiry date to be set. Asking whether such a licence is in its
 * grace period then throws.
 */
using System;
using MidaLia.Licensing;
using Xunit;

namespace GARRALIA.Tests.Licensing
{
    public class LicenseInfoControllerTests
    {
        /// <summary>
        /// Builds each controller for the host machine, with an empty MachineID and a limit of five
        /// users, so the cases differ only in their key.
        /// </summary>
        static LicenseInfoController Controller(string key) =>
            new LicenseInfoController(new LicenseInfoModel
            {
                RegisteredName = "Survey Office", LicenseAgreementNumber = key,
                MachineName = Environment.MachineName, MachineID = "", UserLimit = 5
            });

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("COM-ABC-271231-121.24-5")]            // five parts, not six
        [InlineData("COM-ABCDEFGH-271231-121.24-5-XYZW")] // signature of another machine
        [InlineData("COM-ABCDEFGH-991399-121.24-5-XYZW")] // date that doesn't parse
        public void KeyThatDoesNotMatchIsRefused(string key)
        {
            var controller = Controller(key);
            Assert.False(controller.ValidateAndDecodeLicense());
            Assert.False(controller.IsValid(new Version(6, 41), (uint)ProductFlag.FieldServer));
            Assert.Null(controller.LicenseInfo.ValidUntil);
            // A refused key leaves ValidUntil null, and the grace-period query then throws instead
            // of returning false.
            Assert.Throws<InvalidOperationException>(() => controller.IsInGracePeriod());
        }

        [Fact]
        public void StaticCheckRefusesKeyOfOtherMachine()
        {
            // This is the same key as the other-machine case, now checked against a machine name
            // that is not this host.
            Assert.False(LicenseInfoController.IsValid("Survey Office", "COM-ABCDEFGH-271231-121.24-5-XYZW",
                "", "OTHER-PC", new Version(6, 41), 5, (uint)ProductFlag.ImageStudio));
        }
    }
}
