/*
 * Checks the program's registry settings. It covers the defaults verifyKeysExist writes, round
 * trips of the install folder and the last scan, and how hive\key!value baseline paths are read.
 * The tests share HKEY_LOCAL_MACHINE, which the assembly-wide setting in TestSupport runs one test
 * at a time.
 */
using System;
using MelneVia;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void MissingSettingsGetTheirDefaultsAndAnEncryptedPdfPassword()
        {
            // Passing false keeps the delete from throwing when the key is already gone, so
            // verifyKeysExist starts with no settings.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Wow6432Node\PelreRenPro_MSP\MSP_Server", false);
            WorkWithRegistry registry = new WorkWithRegistry();

            registry.verifyKeysExist();

            Assert.Equal("MSP_1.png", registry.readRegistryKeyValues("MSP_IMG_REPORT"));
            Assert.Equal("PelreRen_logo.png", registry.readRegistryKeyValues("MSP_LOGO_IMG"));
            Assert.Equal("0", registry.readRegistryKeyValues("MSP_LAST_SCORE"));
            // MSP_PDF is stored encrypted; once decrypted, it must be 8 to 10 characters long.
            string password = new EncryptDecrypt().Decrypt(registry.readRegistryKeyValues("MSP_PDF"));
            Assert.InRange(password.Length, 8, 10);
            // A setting that was never stored reads as an empty string.
            Assert.Equal("", registry.readRegistryKeyValues("NO_SUCH_SETTING"));
        }

        [Fact]
        public void InstallFolderAndLastScanAreReadBackAfterTheyAreWritten()
        {
            RegistryReadWrite regReadWrite = new RegistryReadWrite();
            ReadWriteLastScan lastScan = new ReadWriteLastScan();

            regReadWrite.updateWriteKey("/tmp/hipaa_moved");
            lastScan.writeLastScan("12/13/2026 @ 09:30");

            Assert.Equal("/tmp/hipaa_moved", regReadWrite.getRegistryKey());
            // Both values come back exactly as written, including the @ separator in the last-scan
            // text.
            Assert.Equal("12/13/2026 @ 09:30", lastScan.getLastScan());
        }

        [Fact]
        public void BaselineRegistryPathsAreSplitIntoHiveKeyAndValue()
        {
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SecurityTests").SetValue("ScreenSaverIsSecure", "1");
            RegistryReadWrite regReadWrite = new RegistryReadWrite();

            // The text before ! names the hive and key, and the text after it names the value.
            // HKLM and HKEY_LOCAL_MACHINE are both accepted.
            Assert.Equal("1", regReadWrite.getRegistryKeyUSGCB(@"HKLM\SOFTWARE\SecurityTests!ScreenSaverIsSecure"));
            Assert.Equal("1", regReadWrite.getRegistryKeyUSGCB(@"HKEY_LOCAL_MACHINE\SOFTWARE\SecurityTests!ScreenSaverIsSecure"));
            // A missing value under an existing key reads as an empty string, while this HKU path
            // returns NO.
            Assert.Equal("", regReadWrite.getRegistryKeyUSGCB(@"HKLM\SOFTWARE\SecurityTests!NoSuchValue"));
            Assert.Equal("NO", regReadWrite.getRegistryKeyUSGCB(@"HKU\SOFTWARE\SecurityTests!ScreenSaverIsSecure"));
        }
    }
}
