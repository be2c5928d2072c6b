/*
 * Checks replaceXmlChars: \, /, <, > and # become numeric entities, and & becomes " AND ".
 */
using MelneVia;
using Xunit;

namespace Security.Tests
{
    public class GlobalClassTests
    {
        [Fact]
        public void XmlCharactersAreReplacedByTheirEntities()
        {
            Assert.Equal("C:&#92;Apps&#47;a&#60;b&#62; AND c &#35;1", new Global_Class().replaceXmlChars(@"C:\Apps/a<b>&c #1"));
        }
    }
}
