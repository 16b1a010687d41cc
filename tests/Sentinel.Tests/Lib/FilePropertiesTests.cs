using System.IO;
using dk.welvelio.Property;
using Xunit;

namespace Sentinel.Tests.Lib
{
    // FileProperties keeps its tables static, so all its tests stay in this one class.
    public class FilePropertiesTests
    {
        private static string NewFile(string xml = null)
        {
            string f = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".properties");
            if (xml != null) File.WriteAllText(f, xml);
            return f;
        }

        [Fact]
        public void ReadsFile()
        {
            var p = new FileProperties(NewFile("<?xml version=\"1.0\"?><Properties><Property><Key>a</Key><Value>1</Value></Property></Properties>"));
            Assert.Equal("1", p["a"]);
            Assert.Equal(new object[] { "a" }, p.Keys);
            Assert.False(p.Contains("b"));
        }

        [Fact]
        public void WritesAndReadsBack()
        {
            string f = NewFile();
            var p = new FileProperties(f, true, false);
            p.Add("a", "1");
            p.Add("b", "2");
            Assert.Equal("1", p.Get("a"));
            p.Remove("a");
            Assert.Null(p.Get("a"));
            Assert.Contains("<Key>b</Key>", File.ReadAllText(f));
            Assert.Equal("2", new FileProperties(f).GetDictionary()["b"]);
            Assert.Single(new FileProperties(f).GetDictionary());
        }

        [Fact]
        public void EncryptedValueIsStoredEncryptedAndReadPlain()
        {
            string f = NewFile();
            var p = new FileProperties(f);
            p.Add("pw", "hemmelig", true);
            p.Flush();
            Assert.DoesNotContain("hemmelig", File.ReadAllText(f));
            Assert.Equal("hemmelig", new FileProperties(f).Get("pw"));
        }

        [Fact]
        public void ClearEmptiesFile()
        {
            string f = NewFile();
            var p = new FileProperties(f, true, false);
            p.Add("a", "1");
            p.Clear();
            Assert.Empty(new FileProperties(f).Keys);
        }
    }
}
