/*
 * Makes sure a local drive name is mapped to a given network share. It reads the current
 * connections through WMI and runs the net use command to remove and create mappings.
 * CheckIfCorrectDrive picks which of the two command methods to call: a mapping to another share
 * is deleted and then remapped, a missing one is created, and a correct one is left alone. Both
 * command methods wait for net to exit but do not look at its exit code.
 */
using System;
using System.Management;
using System.Diagnostics;

namespace WorkBook
{
    public class Network
    {
        public static void CheckIfCorrectDrive(string localname, string remotePath)
        {
            using(ManagementClass drives = new ManagementClass("Win32_NetworkConnection"))
            {
                bool UnitExists = false;
                ManagementObjectCollection col = drives.GetInstances();

                foreach (ManagementObject unit in col)
                {
                    // Names are compared without regard to case, so "z:" matches "Z:". Connections
                    // without a local name are skipped.
                    if (unit["LocalName"] != null && unit["LocalName"].ToString().ToLower() == localname.ToLower())
                    {
                        UnitExists = true;

                        if (remotePath.ToLower() != unit["RemotePath"].ToString().ToLower())
                        {
                            DeleteDrive(localname);
                            Mapdrive(localname, remotePath);
                            // Returns right after remapping, so no later connection in the
                            // collection is checked, and the final missing-drive test is not
                            // reached.
                            return;
                        }
                    }
                }

                // True only when no connection had the local name at all. A matching name with the
                // right share leaves this false-branch unused and nothing is run.
                if (!UnitExists)
                {
                    Mapdrive(localname, remotePath);
                }
            }
        }

        public static void Mapdrive(string localname, string remotePath)
        {
            using (Process p = new Process())
            {
                p.StartInfo.FileName = "net";
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.Arguments = "use " + QuoteArgument(localname) + " " + QuoteArgument(remotePath);
                p.Start();
                p.WaitForExit();
            }
        }

        public static void DeleteDrive(string localname)
        {
            using (Process p = new Process())
            {
                p.StartInfo.FileName = "net";
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.Arguments = "use " + QuoteArgument(localname) + " /delete";
                p.Start();
                p.WaitForExit();
            }
        }

        private static string QuoteArgument(string value)
        {
            // Embedded double quotes are removed, and null becomes an empty quoted argument.
            string cleaned = (value ?? string.Empty).Replace("\"", string.Empty);
            // A trailing backslash is doubled so it does not escape the closing quote. For
            // example, \\srv\share\ becomes "\\srv\share\\".
            if (cleaned.EndsWith("\\"))
                cleaned += "\\";
            return "\"" + cleaned + "\"";
        }
    }
}
