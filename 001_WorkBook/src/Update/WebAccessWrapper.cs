/*
 * Gets a web-access folder in one of two ways: it downloads a zip, by build number or by URL, and
 * unpacks it into a fixed WebAccess folder under the temp path, or it takes an existing folder as
 * it is. Either way, every constructor ends with FolderName set, and SetConnectionString later
 * edits the web.config in that folder. Each zip-based instance unpacks into the same temp folder,
 * so a newer one replaces the files of an older one.
 */
using System;
using System.Linq;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml;

using WorkBook.SQL;

namespace WorkBook.Update
{
    public class WebAccessWrapper
    {
        private string _FolderName;
        public string FolderName
        {
            get { return _FolderName; }
            set { _FolderName = value; }
        }
        /// <summary>
        /// BuildNo fills the {0} slot, so each build number names its own zip.
        /// </summary>
        private const string DefaultURL = @"http://updates.example/update/{0}/webaccess.zip";
        private const string DefaultZipName = "webaccess.zip";

        public WebAccessWrapper(int BuildNo)
            : this(new Uri(string.Format(DefaultURL, BuildNo)))
        {
        }

        public WebAccessWrapper(Uri url)
        {
            string path = Path.Combine(Path.GetTempPath(), DefaultZipName);
            // If the download fails, this raises a plain Exception naming the URL, and no folder
            // is set.
            if (!Web.DownloadFile(url.AbsoluteUri, path))
            {
                throw new Exception(string.Format("Could not download file from: {0}", url.AbsoluteUri));
            }
            else
            {
                WebAccessWrapperPrivate(path, true);
            }
        }

        /// <summary>
        /// With isZip false, the path is used as the folder itself and nothing is copied or
        /// unpacked.
        /// </summary>
        public WebAccessWrapper(string path, bool isZip)
        {
            WebAccessWrapperPrivate(path, isZip);
        }


        public void SetConnectionString(string sqlConnectionString)
        {
            // Takes either a SqlClient or an ODBC string. An empty or unparsable string leaves
            // every field empty, so each entry is written as an empty connection string.
            SqlConnectionString newConnString = new SqlConnectionString(sqlConnectionString);
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(FolderName, "web.config"));
            // Every child must be an element with a connectionString attribute. All entries get
            // the same string, whatever their names.
            foreach (XmlElement item in doc["configuration"]["connectionStrings"].ChildNodes)
            {
                item.Attributes["connectionString"].Value = newConnString.ConnectionString;
            }

            // The file is overwritten in place.
            doc.Save(Path.Combine(FolderName, "web.config"));
        }

        #region Private Methods

        private void WebAccessWrapperPrivate(string path, bool isZip)
        {
            if (isZip)
            {
                // The old folder is cleared before extraction. FolderName is set only after the
                // unpack succeeds.
                FileHandling.DeleteDirectoryWithContend(Path.Combine(Path.GetTempPath(), "WebAccess"));
                Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "WebAccess"));

                FastZip zip = new FastZip();
                zip.ExtractZip(path, Path.Combine(Path.GetTempPath(), "WebAccess"), string.Empty);
                FolderName = Path.Combine(Path.GetTempPath(), "WebAccess");
            }
            else
            {
                FolderName = path;
            }
        }

        #endregion Private Methods
    }
}
