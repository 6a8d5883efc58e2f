/*
 * Builds Studio's licence form without showing it, fills its first two text boxes and checks that
 * OK stays disabled for a key that is not valid.
 */
using System.Linq;
using System.Windows.Forms;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.Studio
{
    /// <summary>Studio's licence form, which Main opens when the machine holds no valid Studio licence.</summary>
    public class StudioLicenceTests
    {
        [Fact]
        public void LicenceForm_RefusesAKeyThatIsNotValid()
        {
            // Locking on the Configuration type orders this initialization with Studio's other
            // tests that take the same lock; the empty catch covers an initialization that
            // happened elsewhere first.
            lock (typeof(Configuration))
            {
                try
                {
                    if (!Configuration.Initialized)
                        Configuration.Initialize(SoftwareType.UnitTest, OEMType.MidaLia);
                }
                catch (System.InvalidOperationException)
                {
                }
            }
            using (var form = new GARRALIA.DataInterchangeUI.LicenseInfo("Studio License", typeof(GARRALIA.DataInterchangeUI.Editor.ProjectEditor).Assembly.GetName().Version, MidaLia.Licensing.ProductFlag.Studio))
            {
                // The text boxes are taken in the form's control order: the registered name first,
                // then the key.
                TextBox[] boxes = form.Controls.OfType<TextBox>().ToArray();
                boxes[0].Text = "Water Works";
                boxes[1].Text = "1234-5678-9ABC";
                Button ok = form.Controls.OfType<Button>().Single(b => b.Text == "OK");
                Assert.False(ok.Enabled);
                // Cancel closes the form with Cancel as its result.
                Assert.Equal(DialogResult.Cancel, form.Controls.OfType<Button>().Single(b => b.Text == "Cancel").DialogResult);
            }
        }
    }
}
