/*
 * Builds a small web-access zip in a temp folder and lets WebAccessWrapper extract it to its own
 * FolderName and set an ODBC-style connection string. It then checks that the page was extracted
 * and that web.config holds the SqlClient form of that string.
 */
using System.IO;
using System.Xml;
using WorkBook.Update;
using Xunit;

namespace WorkBook.Tests
{
    // In the stand-ins' collection, so it never runs beside FullUpdateWrapper, which extracts to the
    // same temp folder.
    [Collection("StandIns")]
    public class WebAccessWrapperTests
    {
        [Fact]
        public void LocalZipIsExtractedAndGetsTheConnectionString()
        {
            string folder = LibraryTests.TempFolder();
            // The two add elements have different values, so the test checks that every connection
            // string entry is replaced, not just the first.
            File.WriteAllText(Path.Combine(folder, "web.config"), "<configuration><connectionStrings><add name=\"a\" connectionString=\"x\" /><add name=\"b\" connectionString=\"y\" /></connectionStrings></configuration>");
            File.WriteAllText(Path.Combine(folder, "default.aspx"), "page");
            string zip = Path.Combine(folder, "webaccess.zip");
            Zip.AddFileToZip(Path.Combine(folder, "web.config"), zip);
            Zip.AddFileToZip(Path.Combine(folder, "default.aspx"), zip);

            WebAccessWrapper wrapper = new WebAccessWrapper(zip, true);
            wrapper.SetConnectionString("Driver={SQL server};Persist Security Info=False;UID=sa;PWD=pw;Database=wbdemo;Server=srv;AnsiNPW=No");

            Assert.True(File.Exists(Path.Combine(wrapper.FolderName, "default.aspx")));
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(wrapper.FolderName, "web.config"));
            foreach (XmlElement add in doc["configuration"]["connectionStrings"].ChildNodes)
                Assert.Equal("Data Source=srv;Initial Catalog=wbdemo;User ID=sa;Password=pw", add.GetAttribute("connectionString"));
            FileHandling.DeleteDirectoryWithContend(folder);
        }
    }
}
