/*
 * Generates the HIPAA reports into temporary install folders and reads the PDFs back as text.
 * FolderWithFindings marks findings in the copied score card, and the report builders read that
 * card from the folder the registry points at. PdfText then pulls the shown strings out of every
 * page. The management plan is opened with the password decrypted from MSP_PDF.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;
using MelneVia;
using Xunit;

namespace Security.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// The shown text of a PDF: every Tj string of every page, one a line.
        /// </summary>
        private static string PdfText(string file, string password = null)
        {
            // The encrypted management plan needs its password passed as bytes; the other reports
            // open without one.
            PdfReader reader = password == null ? new PdfReader(file) : new PdfReader(file, Encoding.ASCII.GetBytes(password));
            StringBuilder text = new StringBuilder();
            for (int page = 1; page <= reader.NumberOfPages; page++)
            {
                // ISO-8859-1 maps each content-stream byte to exactly one character, so the regex
                // sees the bytes unchanged.
                string content = Encoding.GetEncoding("ISO-8859-1").GetString(reader.GetPageContent(page));
                // Matches only literal (...) strings followed by Tj, allowing escaped characters
                // inside. TJ arrays and hex strings are not picked up.
                foreach (Match shown in Regex.Matches(content, @"\(((?:\\.|[^\\)])*)\)\s*Tj"))
                {
                    // Unescapes \(, \) and \\ so the text reads as the page shows it; other
                    // escapes stay as written.
                    text.Append(Regex.Replace(shown.Groups[1].Value, @"\\([()\\])", "$1")).Append('\n');
                }
            }
            reader.Close();
            return text.ToString();
        }

        /// <summary>
        /// A copy of the shipped install folder whose score card marks the given ids.
        /// </summary>
        private static string FolderWithFindings(params string[] ids)
        {
            string folder = TestSupport.NewInstallFolder();
            string card = Path.Combine(folder, "Settings", "PelreRenPro_mspsx.cfg");
            // Turns each id's "id:0;" entry into "id:1;"; an id with no such entry leaves the card
            // unchanged.
            File.WriteAllText(card, ids.Aggregate(File.ReadAllText(card), (text, id) => text.Replace(id + ":0;", id + ":1;")));
            return folder;
        }

        [Fact]
        public void RiskAssessmentListsTwoMarkedFindingsThenTheDemonstrationNotice()
        {
            // Three findings are marked, but the demo report is expected to list only the first
            // two before the Demonstration Notice.
            string folder = FolderWithFindings("wifi_not_secure", "MinPasswordAge", "ports_opened");

            TestSupport.WithFormsClosed(() => { new Report_BuildCompliance().generateComplicaneReport(""); return 0; });

            // Single requires exactly one matching report in the Reports folder of the install
            // folder just created.
            string report = Directory.GetFiles(Path.Combine(folder, "Reports"), "DEMO - HIPAA IT Security Risk Assessment Report *.pdf").Single();
            string text = PdfText(report);
            Assert.Contains("Wi-Fi is not secure", text);
            Assert.Contains("Minimum password age is less than 6", text);
            Assert.DoesNotContain("Dangerous TCP/UDP ports are open", text);
            Assert.Contains("Demonstration Notice", text);
            // The run also stores the score in MSP_LAST_SCORE, which is 7 for these three
            // findings.
            Assert.Equal("7", new WorkWithRegistry().readRegistryKeyValues("MSP_LAST_SCORE"));

            // A second fresh folder with one other marked finding checks that finding's wording on
            // its own.
            folder = FolderWithFindings("account_lockout_dur");
            TestSupport.WithFormsClosed(() => { new Report_BuildCompliance().generateComplicaneReport(""); return 0; });
            report = Directory.GetFiles(Path.Combine(folder, "Reports"), "DEMO - HIPAA IT Security Risk Assessment Report *.pdf").Single();
            Assert.Contains("Account lockout duration is too short", PdfText(report));
        }

        [Fact]
        public void ManagementPlanFilesEachFindingUnderItsRiskLevelEncrypted()
        {
            // Marks four findings, one for each risk level. The plan's path is then read back from
            // LAST_MGMT.
            FolderWithFindings("wifi_not_secure", "user_guest_account_is_enabled", "screen_lock_status", "computers_on_workgroup");
            WorkWithRegistry registry = new WorkWithRegistry();

            new Report_BuildManagementPlan().generateManagementPlan(registry.readRegistryKeyValues("MSP_IMG_REPORT"), "");

            string plan = registry.readRegistryKeyValues("LAST_MGMT");
            Assert.Contains("HIPAA IT Security Risk Management Plan (Encrypted)", plan);
            // MSP_PDF holds the PDF password in encrypted form, so it is decrypted before the file
            // is opened.
            string text = PdfText(plan, new EncryptDecrypt().Decrypt(registry.readRegistryKeyValues("MSP_PDF")));
            string[] order = { "Risk Level = Very High", "Finding 1:\nWi-Fi is not secure", "Risk Level = High", "Finding 2:\nGuest account",
                "Risk Level = Medium", "Finding 3:\nScreen saver", "Risk Level = Low", "Finding 4:\nComputers on" };
            // Every heading and finding must be present, at increasing positions: Very High, High,
            // Medium, Low, with findings numbered 1 to 4.
            int[] places = order.Select(part => text.IndexOf(part)).ToArray();
            Assert.DoesNotContain(-1, places);
            Assert.Equal(places.OrderBy(place => place), places);
        }

        [Fact]
        public void AssetInventoryMarksTheNodesThatHoldEphi()
        {
            string folder = TestSupport.NewInstallFolder();
            EncryptDecrypt crypt = new EncryptDecrypt();
            // Each node line is space-separated: address, encrypted name, plain MAC, then
            // encrypted workgroup, ePHI flag, user and node type.
            File.WriteAllLines(Path.Combine(folder, "Settings", "MSP_Nodes.cfg"), new[] {
                string.Join(" ", "10.0.0.5", crypt.Encrypt("front-desk"), "AA-BB", crypt.Encrypt("WORKGROUP"), crypt.Encrypt("ephi"), crypt.Encrypt("admin"), crypt.Encrypt("Workstation")),
                string.Join(" ", "10.0.0.6", crypt.Encrypt("lobby-pc"), "CC-DD", crypt.Encrypt("WORKGROUP"), crypt.Encrypt("none"), crypt.Encrypt("admin"), crypt.Encrypt("Laptop")) });

            TestSupport.WithFormsClosed(() => { new Report_Assets().create_asset_report(false); return 0; });

            string text = PdfText(Path.Combine(folder, "Reports", "DEMO - HIPAA IT Security Asset Inventory Report.pdf"));
            // ephi is expected to show as Has ePHI and none as None, each after the node's name
            // and type.
            Assert.Contains("front-desk\nWorkstation\nHas ePHI\n", text);
            Assert.Contains("lobby-pc\nLaptop\nNone\n", text);
        }

        [Fact]
        public void ScoreAddsThePointsOfMarkedItemsAndRoundsAgainstTheMaximum()
        {
            string folder = TestSupport.NewInstallFolder();
            string card = File.ReadAllText(Path.Combine(folder, "Settings", "PelreRenPro_mspsx.cfg"));
            Report_BuildCompliance compliance = new Report_BuildCompliance();

            // The unmodified card scores 0, and so does a card with one entry removed.
            // wifi_not_secure set to 1 gives 5, screen_lock_status written as 00 gives 2, and
            // guest account 1 plus workgroup 7 gives 3.
            Assert.Equal(0, compliance.scoreFinalReport(card));
            Assert.Equal(0, compliance.scoreFinalReport(card.Replace("wifi_not_secure:0;", "")));
            Assert.Equal(5, compliance.scoreFinalReport(card.Replace("wifi_not_secure:0;", "wifi_not_secure:1;")));
            Assert.Equal(2, compliance.scoreFinalReport(card.Replace("screen_lock_status:0;", "screen_lock_status:00;")));
            Assert.Equal(3, compliance.scoreFinalReport(card.Replace("user_guest_account_is_enabled:0;", "user_guest_account_is_enabled:1;").Replace("computers_on_workgroup:0;", "computers_on_workgroup:7;")));
        }
    }
}
