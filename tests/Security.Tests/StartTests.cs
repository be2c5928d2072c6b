/*
 * Runs Program.Main with its location and results commands and checks the install folder stored in
 * the registry and the results window's title.
 */
using System.IO;
using System.Windows.Forms;
using MelneVia;
using Xunit;

namespace Security.Tests
{
    public class StartTests
    {
        [Fact]
        public void LocationCommandStoresTheInstallFolder()
        {
            // Uses a separate folder, so the stored path must differ from the one NewInstallFolder
            // wrote.
            string folder = TestSupport.NewInstallFolder() + "_moved";
            Directory.CreateDirectory(folder);

            TestSupport.WithFormsClosed(() => { Program.Main(new[] { "location", folder }); return 0; });

            Assert.Equal(folder, new RegistryReadWrite().getRegistryKey());
        }

        [Fact]
        public void ResultsCommandOpensTheResultsWindowOnTheInstallFolder()
        {
            string folder = TestSupport.NewInstallFolder();
            string title = null;

            TestSupport.WithFormsClosed(() => { Program.Main(new[] { "results", "10.0.0.5", "pc-front", "AA-BB" }); return 0; },
                form => { if (form is ScanResults) title = form.Controls.Find("lbl_scan_results", true)[0].Text; return true; });

            // The node name is shown upper-cased: pc-front becomes PC-FRONT.
            Assert.Equal("Scan Results for Node: PC-FRONT", title);
        }
    }
}
