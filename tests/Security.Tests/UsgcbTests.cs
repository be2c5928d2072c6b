/*
 * Runs verifyUSGCB over a baseline file written into a fresh install folder and checks which
 * registry values it reports on the console. Each baseline line has thirteen tab-separated columns
 * followed by a hive\key!value path. Values are set under HKLM and HKCU for the two applicable
 * lines.
 */
using System.IO;
using MelneVia;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
    public class UsgcbTests
    {
        [Fact]
        public void BaselineReadsTheKeyOfEachApplicableLineAndSkipsTheOthers()
        {
            string folder = TestSupport.NewInstallFolder();
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SecurityTests").SetValue("LimitBlankPasswordUse", "1");
            Registry.CurrentUser.CreateSubKey(@"Software\SecurityTests").SetValue("ScreenSaverIsSecure", "1");
            // These thirteen columns come before the registry path, which is appended as the
            // fourteenth.
            string[] columns = { "CCE-1", "Category", "Setting", "Description", "Enabled", "Enabled", "Enabled", "High", "Path", "REG_DWORD", "1", "USGCB", "Registry" };
            string baseline = Path.Combine(folder, "Settings", "msp_USGCB.txt");
            File.WriteAllLines(baseline, new[] {
                string.Join("\t", columns) + "\tHKLM\\SOFTWARE\\SecurityTests!LimitBlankPasswordUse",
                string.Join("\t", columns).Replace("\tEnabled\tHigh", "\t(Not Applicable)\tHigh") + "\tHKLM\\SOFTWARE\\SecurityTests!EveryoneIncludesAnonymous",
                string.Join("\t", columns) + "\tHKCU\\Software\\SecurityTests!ScreenSaverIsSecure",
                "",
                "CCE-2\tCategory\tSetting" });

            string output = TestSupport.ConsoleOutput(() => new usgcb_verification().verifyUSGCB());

            Assert.Contains("VALUE REQUESTED IS: LimitBlankPasswordUse = 1", output);
            Assert.Contains("VALUE REQUESTED IS: ScreenSaverIsSecure = 1", output);
            Assert.DoesNotContain("EveryoneIncludesAnonymous", output);
            File.AppendAllText(baseline, "");
        }
    }
}
