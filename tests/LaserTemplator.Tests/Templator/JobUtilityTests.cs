/*
 * Unit tests for independent helpers: inch-fraction parsing, password encryption, XML
 * serialization, directory copying, DXF page names, serial port names and company e-mail text.
 * None of them share state.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using EvneVan.PrecisionLaserTemplator.Utility;
using EvneVan.PrecisionLaserTemplator.View;
using Xunit;

namespace LaserTemplator.Tests.Templator
{
    public class JobUtilityTests
    {
        [Fact]
        public void InputParseUtility_ReadsInchFractions()
        {
            // A whole number and a fraction may be joined by a dash or extra spaces: 3 + 1/16 =
            // 3.0625. Extra tokens, two bare numbers, a double slash and a zero denominator are
            // all refused.
            Assert.True(InputParseUtility.TryParse("3 - 1 / 16", out double value));
            Assert.Equal(3.0625, value);
            Assert.True(InputParseUtility.TryParse("1/4", out value));
            Assert.Equal(0.25, value);
            Assert.False(InputParseUtility.TryParse("abc"));
            Assert.True(InputParseUtility.TryParse("3  1/16", out value));
            Assert.Equal(3.0625, value);
            Assert.False(InputParseUtility.TryParse("3 1/16 2"));
            Assert.False(InputParseUtility.TryParse("3 16"));
            Assert.False(InputParseUtility.TryParse("3 1/2/4"));
            Assert.False(InputParseUtility.TryParse("1/0"));
        }

        [Fact]
        public void License2_DecryptsOnlyWithThePassword()
        {
            // With the wrong password, Decrypt may either throw CryptographicException or return
            // other text; both outcomes pass.
            string data = License2.Encrypt("licence text", "secret");
            Assert.Equal("licence text", License2.Decrypt(data, "secret"));
            string wrong = null;
            try { wrong = License2.Decrypt(data, "guess"); } catch (CryptographicException) { }
            Assert.NotEqual("licence text", wrong);
        }

        [Fact]
        public void SerializationUtility_RoundTripsAndRefusesDtd()
        {
            // The ampersand must survive the round trip, and Associations is filled through a
            // collection initializer on the existing list.
            string xml = SerializationUtility.GetSerilizedXML(new CompanyInformation { CompanyName = "Stone & Co", Associations = { "A" } });
            Assert.StartsWith("<CompanyInformation", xml);
            CompanyInformation back = SerializationUtility.Deserialize<CompanyInformation>(xml);
            Assert.Equal(("Stone & Co", "A"), (back.CompanyName, back.Associations[0]));
            // ThrowsAny accepts any exception type, as long as input containing a DOCTYPE is
            // refused.
            Assert.ThrowsAny<Exception>(() => SerializationUtility.Deserialize<CompanyInformation>("<!DOCTYPE x []>" + xml));
        }

        [Fact]
        public void CopyDirectoryUtility_CopiesTheTreeOverExistingFiles()
        {
            string root = Path.Combine(Path.GetTempPath(), "copy-" + Guid.NewGuid().ToString("N"));
            Func<string, string> at = name => Path.Combine(root, name);
            Directory.CreateDirectory(at("from/sub"));
            Directory.CreateDirectory(at("to"));
            File.WriteAllText(at("from/a.txt"), "new");
            File.WriteAllText(at("from/sub/b.txt"), "b");
            File.WriteAllText(at("to/a.txt"), "old");
            // The existing to/a.txt must be overwritten, and the sub folder must be created.
            new CopyDirectoryUtility(at("from"), at("to")).Start();
            Assert.Equal("new b", File.ReadAllText(at("to/a.txt")) + " " + File.ReadAllText(at("to/sub/b.txt")));
            Directory.Delete(root, true);
        }

        [Fact]
        public void DXFPageName_DropsTheDxfExtension()
        {
            Assert.Equal("plan.jpg", DXFPageName.GetImageName("plan.dxf"));
            Assert.Equal("plan.ord", new DXFPageName("plan.dxf", null).GetORDName());
        }

        [Fact]
        public void SerialPortUtility_MakesComNames()
        {
            // The number after "ttyS" becomes the COM number; without a number the result is null,
            // and a COM name passes through unchanged.
            Assert.Equal("COM12", SerialPortUtility.TransformPort("/dev/ttyS12"));
            Assert.Null(SerialPortUtility.TransformPort("ttyS"));
            Assert.Equal("COM250", SerialPortUtility.GetRealPortString("COM250"));
        }

        [Fact]
        public void CompanyInformation_EmailTextHasEveryFieldAndNoneForNoAssociation()
        {
            // Blank lines are dropped before counting; City is the fifth line, and an empty
            // association list prints "{None}" on the last line.
            string[] lines = new CompanyInformation { City = "Austin" }.GetEmailText().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(14, lines.Length);
            Assert.Equal("City: Austin", lines[4]);
            Assert.Equal("Association: {None}", lines[13]);
        }
    }
}
