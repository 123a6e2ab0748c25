/*
 * Shared fixture for the xUnit collection named StandIns: one instance is built before the first
 * test of that collection and disposed after the last. The two Python servers, the temp data and
 * the proxy setting are shared by all tests in the collection. Setup runs in order: find the
 * solution root, copy the sample update files, then start each server and read its port from its
 * first line of output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using Xunit;

namespace WorkBook.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in with the sample database and the update-server stand-in
    /// over a copy of its sample files, each on a free port of 127.0.0.1, and points the tests'
    /// WebClient at the update server as its proxy.
    /// </summary>
    public class StandIns : IDisposable
    {
        public string Root { get; private set; }
        public string DataDir { get; private set; }
        public string UpdateFiles { get; private set; }
        public int SqlPort { get; private set; }
        private readonly Process sqlServer;
        private readonly Process updateServer;

        public StandIns()
        {
            Root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries to the folder that holds WorkBook.sln; the relative
            // stubs paths passed to python3 are resolved from this root.
            while (!File.Exists(Path.Combine(Root, "WorkBook.sln")))
                Root = Path.GetDirectoryName(Root.TrimEnd(Path.DirectorySeparatorChar));
            string temp = Path.Combine(Path.GetTempPath(), "wbtests-" + Guid.NewGuid().ToString("N"));
            DataDir = Path.Combine(temp, "sql");
            UpdateFiles = Path.Combine(temp, "updates");
            Directory.CreateDirectory(UpdateFiles);
            FileHandling.CopyFilesAndDirectorysInDirectory(Path.Combine(Root, "stubs", "updates", "files"), UpdateFiles);

            // Port 0 lets the server choose a free port, which Port then reads back.
            sqlServer = Start(string.Format("stubs/sqlserver/server.py \"{0}\" --port 0 --init stubs/sqlserver/sample.sql", DataDir));
            SqlPort = Port(sqlServer);
            updateServer = Start(string.Format("stubs/updates/server.py \"{0}\" --port 0", UpdateFiles));
            // Any WebRequest without a proxy of its own now goes through the update server,
            // whatever host it names.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", Port(updateServer));
        }

        public string ConnectionString(string database)
        {
            return string.Format("Data Source=127.0.0.1,{0};Initial Catalog={1};User ID=sa;Password=secret", SqlPort, database);
        }

        private Process Start(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("python3", arguments);
            info.WorkingDirectory = Root;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            return Process.Start(info);
        }

        private static int Port(Process process)
        {
            // The stand-ins print "listening on 127.0.0.1:PORT" once they accept connections.
            string line = process.StandardOutput.ReadLine();
            // Takes everything after the last colon as the port; ReadLine blocks until the server
            // prints its line.
            return int.Parse(line.Substring(line.LastIndexOf(':') + 1));
        }

        public void Dispose()
        {
            // Clears pooled SqlClient connections before the server process is killed.
            System.Data.SqlClient.SqlConnection.ClearAllPools();
            sqlServer.Kill();
            updateServer.Kill();
            // The parent of DataDir is the wbtests- temp folder, so this removes both the SQL data
            // and the update files.
            FileHandling.DeleteDirectoryWithContend(Path.GetDirectoryName(DataDir));
        }
    }

    [CollectionDefinition("StandIns")]
    public class StandInsCollection : ICollectionFixture<StandIns>
    {
    }
}
