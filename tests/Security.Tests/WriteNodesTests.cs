/*
 * Tests that WriteNodes keeps one line per compare text in Settings/MSP_Nodes.cfg under a new
 * install folder.
 */
using System.IO;
using MelneVia;
using Xunit;

namespace Security.Tests
{
    public class WriteNodesTests
    {
        [Fact]
        public void ANodeIsRecordedOnceByItsCompareText()
        {
            string folder = TestSupport.NewInstallFolder();
            WriteNodes nodes = new WriteNodes();

            Assert.True(nodes.writeNodes("10.0.0.5 host AA-BB", "AA-BB"));
            // The same "AA-BB" with a different address must return false and leave the file
            // holding only the first line.
            Assert.False(nodes.writeNodes("10.0.0.9 other AA-BB", "AA-BB"));

            Assert.Equal(new[] { "10.0.0.5 host AA-BB" }, File.ReadAllLines(Path.Combine(folder, "Settings", "MSP_Nodes.cfg")));
        }
    }
}
