/*
 * Exercises FileProperties, an XML-backed key/value store, against temporary files. Each test
 * creates a path through NewFile and builds one or more FileProperties on it. It then checks
 * values both through the instance and by loading the file again with a fresh instance. That
 * second load is what shows a change reached the file rather than staying in memory. The tests
 * cover lookup, add and remove, encrypted values, keeping two instances apart, a Property with no
 * Value, non-string values and clearing.
 */
using System.IO;
using dk.welvelio.Property;
using Xunit;

namespace Sentinel.Tests.Lib
{
    public class FilePropertiesTests
    {
        /// <summary>
        /// Returns a fresh temp path. When xml is given, the file is written with it; without xml,
        /// no file exists yet and FileProperties has to create it.
        /// </summary>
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
            // The (true, false) form is used wherever a write must reach the file with no Flush
            // call. Tests that use the one-argument constructor call Flush before reading the
            // file.
            var p = new FileProperties(f, true, false);
            p.Add("a", "1");
            p.Add("b", "2");
            Assert.Equal("1", p.Get("a"));
            p.Remove("a");
            Assert.Null(p.Get("a"));
            Assert.Contains("<Key>b</Key>", File.ReadAllText(f));
            Assert.Equal("2", new FileProperties(f).GetDictionary()["b"]);
            // Only b is left after the Remove, so the reloaded dictionary holds exactly one entry.
            Assert.Single(new FileProperties(f).GetDictionary());
        }

        [Fact]
        public void EncryptedValueIsStoredEncryptedAndReadPlain()
        {
            string f = NewFile();
            var p = new FileProperties(f);
            // The third argument marks the value for encryption. Get still returns it in plain
            // text, but after Flush the file must not contain that text.
            p.Add("pw", "hemmelig", true);
            Assert.Equal("hemmelig", p.Get("pw"));
            p.Flush();
            Assert.DoesNotContain("hemmelig", File.ReadAllText(f));
            Assert.Equal("hemmelig", new FileProperties(f).Get("pw"));
        }

        [Fact]
        public void TwoFilesKeepTheirOwnProperties()
        {
            var a = new FileProperties(NewFile("<Properties><Property><Key>a</Key><Value>1</Value></Property></Properties>"));
            var b = new FileProperties(NewFile("<Properties><Property><Key>b</Key><Value>2</Value></Property></Properties>"));
            Assert.Null(a["b"]);
            Assert.Null(b["a"]);
            Assert.Equal("1", a["a"]);
        }

        [Fact]
        public void PropertyWithoutValueSkipsOnlyItself()
        {
            // The first Property has no Value element. Loading must skip only that entry, and a,
            // which comes after it, must still be present after the Add rewrites the file.
            string f = NewFile("<Properties><Property><Key>x</Key></Property><Property><Key>a</Key><Value>1</Value></Property></Properties>");
            var p = new FileProperties(f, true, false);
            Assert.Equal("1", p["a"]);
            p.Add("b", "2");
            Assert.Equal("1", new FileProperties(f)["a"]);
        }

        [Fact]
        public void NullOrNumberValueKeepsFile()
        {
            string f = NewFile("<Properties><Property><Key>a</Key><Value>1</Value></Property></Properties>");
            var p = new FileProperties(f);
            // A number and a null go into the store. After Flush the file must still load with the
            // earlier key a, and the number comes back as the string "5".
            p.Add("n", 5);
            p.Add("z", null);
            p.Flush();
            Assert.Equal("1", new FileProperties(f)["a"]);
            Assert.Equal("5", new FileProperties(f)["n"]);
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
