/*
 * Runs the update code against the servers started by StandIns: downloads and version lookups
 * through Web, plus full FullUpdateWrapper runs that deploy web-access and Silverlight files or
 * refuse an old database. Each wrapper run goes through Run, which blocks the test until
 * RunCompleted fires or sixty seconds pass.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Xml;
using WorkBook.SQL;
using WorkBook.Update;
using Xunit;

namespace WorkBook.Tests
{
    [Collection("StandIns")]
    public class UpdateTests
    {
        private readonly StandIns standIns;

        public UpdateTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        [Fact]
        public void DownloadFileAndMissingFile()
        {
            string to = Path.GetTempFileName();
            // The named host is never contacted directly: the default proxy set by StandIns sends
            // the request to the update server.
            Assert.True(Web.DownloadFile("http://www.updates.example/update/7040/frontend_version.txt", to));
            Assert.Equal("7040.5.0", File.ReadAllText(to).Trim());
            // An unknown build number gives false instead of an exception.
            Assert.False(Web.DownloadFile("http://www.updates.example/update/1/frontend_version.txt", to));
            File.Delete(to);
        }

        [Fact]
        public void MaxPatchNoFromVersionFile()
        {
            // The patch number comes from the version file: 7040.5.0 gives 5, and an unknown build
            // gives 0.
            Assert.Equal(5, Web.GetMaxPatchNo(7040));
            Assert.Equal(0, Web.GetMaxPatchNo(1));
        }

        [Fact]
        public void ReleaseInfoForEachAnswer()
        {
            // Writes answer files directly into the served tree, each named for a release.aspx
            // query for one build.
            string folder = Path.Combine(standIns.UpdateFiles, "help.releases.example", "automatic", "release.aspx");
            File.WriteAllText(Path.Combine(folder, "buildno=1"), "True;True");
            File.WriteAllText(Path.Combine(folder, "buildno=2"), "False;True");
            File.WriteAllText(Path.Combine(folder, "buildno=3"), "False;False");

            // The two flags map to a code: True;True gives 1, False;True gives 2 and False;False
            // gives 0; build 7040 gives 3 from the sample files, and build 4, which has no answer
            // file, gives 0.
            Assert.Equal(1, Web.GetReleaseInfo(1));
            Assert.Equal(2, Web.GetReleaseInfo(2));
            Assert.Equal(0, Web.GetReleaseInfo(3));
            Assert.Equal(3, Web.GetReleaseInfo(7040));
            Assert.Equal(0, Web.GetReleaseInfo(4));
        }

        private static RunWorkerCompletedEventArgs Run(FullUpdateWrapper wrapper)
        {
            RunWorkerCompletedEventArgs result = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // The handler stores the event arguments before setting the event, so result is filled
            // once WaitOne returns true.
            wrapper.RunCompleted += (sender, e) => { result = e; done.Set(); };
            wrapper.StartWorkAsync();
            // Fails instead of hanging if the worker does not finish within sixty seconds.
            Assert.True(done.WaitOne(TimeSpan.FromSeconds(60)));
            return result;
        }

        [Fact]
        public void WebAccessAndSilverlightLandWithTheConnectionString()
        {
            string webAccess = LibraryTests.TempFolder();
            string silverlight = LibraryTests.TempFolder();
            FullUpdateWrapper wrapper = new FullUpdateWrapper();
            wrapper.ConnectionString = standIns.ConnectionString("wbdemo");
            wrapper.WebAccess = true;
            wrapper.Silverlight = true;
            wrapper.NewWebAccessPath = webAccess;
            wrapper.NewSilverlightPath = silverlight;

            RunWorkerCompletedEventArgs e = Run(wrapper);

            Assert.Null(e.Error);
            Assert.True(File.Exists(Path.Combine(webAccess, "default.aspx")));
            Assert.True(File.Exists(Path.Combine(silverlight, "WorkBook.xap.txt")));
            foreach (string folder in new string[] { webAccess, silverlight })
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Path.Combine(folder, "web.config"));
                // Each web.config must hold the connection string as normalised by
                // SqlConnectionString, not the raw input.
                Assert.Equal(new SqlConnectionString(wrapper.ConnectionString).ConnectionString,
                    doc["configuration"]["connectionStrings"]["add"].GetAttribute("connectionString"));
            }
        }

        [Fact]
        public void DatabaseBelowBuild7037CopiesNothing()
        {
            // CreateDatabase runs against master, so wbold exists before a connection to it is
            // opened.
            using (DatabaseHelper master = new DatabaseHelper(standIns.ConnectionString("master")))
                Assert.True(master.CreateDatabase("wbold"));
            // The script contains a GO separator, and its version row records build 7000, which is
            // below the limit named in the expected error.
            using (DatabaseHelper helper = new DatabaseHelper(standIns.ConnectionString("wbold")))
                helper.RunSQLCode("CREATE TABLE wbVersion (BuildNo int, BuildPatch int, UpdateDate datetime)\r\nGO\r\nINSERT INTO wbVersion VALUES (7000, 1, NULL)");
            string webAccess = LibraryTests.TempFolder();
            FullUpdateWrapper wrapper = new FullUpdateWrapper();
            wrapper.ConnectionString = standIns.ConnectionString("wbold");
            wrapper.WebAccess = true;
            wrapper.NewWebAccessPath = webAccess;

            RunWorkerCompletedEventArgs e = Run(wrapper);

            Assert.Equal("WorkBook Update 6 only works for versions above 7037", e.Error.Message);
            // The version check comes before any copying, so the target folder stays empty.
            Assert.Empty(Directory.GetFileSystemEntries(webAccess));
        }
    }
}
