/*
 * Checks FilePath, which holds a path together with a flag telling whether it is relative to a
 * base folder. The tests convert between the relative and absolute forms and save and load the
 * value through both XElement and XmlWriter/XmlNode. They also cover the ValueOrDefault readers on
 * XmlNode. Paths are built under the temp folder, but no file is written.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Xunit;
using ZENVAREL.Persistence;
using ZENVAREL.ServicesModel.Persistence;

namespace RapidButton.Tests.Zenvarel
{
    public class PersistenceTests
    {
        [Fact]
        public void FilePath_MakesRelativeAndAbsoluteAgain()
        {
            // The spaces in the folder and file names check that paths come back unescaped.
            string strProject = Path.Combine(Path.GetTempPath(), "project folder");
            string strFile = Path.Combine(strProject, "data", "mission 1.mdx");

            FilePath relative = new FilePath(strFile, false).CreateRelative(strProject);

            Assert.True(relative.Relative);
            // Relative to the project folder, only the data subfolder and the file name remain.
            Assert.Equal(Path.Combine("data", "mission 1.mdx"), relative.Path);
            Assert.Equal(strFile, relative.GetAbsolutePath(strProject));
            // Making the path absolute again gives a value equal to the original absolute
            // FilePath.
            Assert.True(new FilePath(strFile, false).Equals(relative.CreateAbsolute(strProject)));
            Assert.True(relative.Equals(FilePath.CreateRelativePath(strFile, strProject)));
            Assert.Throws<ArgumentNullException>(() => relative.GetAbsolutePath(null));
        }

        [Fact]
        public void FilePath_XmlRoundTrip()
        {
            // The true argument marks this path as relative.
            var original = new FilePath(Path.Combine("data", "x.csv"), true);

            // The value goes through text, so the parser sees only what ToXElement wrote.
            Assert.True(original.Equals(new FilePath(XElement.Parse(original.ToXElement().ToString()))));

            var sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                writer.WriteStartElement("file");
                // Save writes its content inside an element that the caller opens, so the XmlNode
                // constructor is given that wrapping element.
                original.Save(writer);
                writer.WriteEndElement();
            }
            var doc = new XmlDocument();
            doc.LoadXml(sb.ToString());
            Assert.True(original.Equals(new FilePath(doc.DocumentElement)));

            // The XmlNode form treats missing parts as an empty absolute path; the XElement form
            // refuses them.
            doc.LoadXml("<file/>");
            var empty = new FilePath(doc.DocumentElement);
            Assert.True(empty.Empty);
            Assert.False(empty.Relative);
            // A path element on its own, without the other parts, is enough to make the XElement
            // constructor throw.
            Assert.Throws<ArgumentNullException>(() => new FilePath(XElement.Parse("<file><path>a</path></file>")));
        }

        [Fact]
        public void XmlNodeExtensions_ReadValuesOrDefaults()
        {
            var doc = new XmlDocument();
            // The element bad holds a name that TestColour lacks, and nan holds text that is not a
            // number.
            doc.LoadXml("<s><on>true</on><n>42</n><c>Green</c><bad>Blue</bad><nan>x</nan></s>");
            XmlNode xn = doc.DocumentElement;

            Assert.True(xn.ValueOrDefault("on", false));
            Assert.Equal(42, xn.ValueOrDefault("n", 1));
            Assert.Equal(TestColour.Green, xn.ValueOrDefault("c", TestColour.Red));

            // A missing element gives the default.
            Assert.True(xn.ValueOrDefault("missing", true));
            Assert.Equal(5, ((XmlNode)null).ValueOrDefault("n", 5));
            // An unknown enum name falls back to the default, whereas text that does not parse as
            // a number throws FormatException.
            Assert.Equal(TestColour.Red, xn.ValueOrDefault("bad", TestColour.Red));
            Assert.Throws<FormatException>(() => xn.ValueOrDefault("nan", 1));
        }
    }
}
