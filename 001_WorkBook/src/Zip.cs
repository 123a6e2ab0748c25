/*
 * Thin wrappers over SharpZipLib. UnZip extracts an archive into a directory with an empty file
 * filter. AddFileToZip opens an existing archive or creates a new one, then adds a single file in
 * one update.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace WorkBook
{
    public class Zip
    {
        public static void UnZip(string fileName, string OutputDirectory)
        {
            FastZip zip = new FastZip();
            zip.ExtractZip(fileName, OutputDirectory, string.Empty);
        }

        public static void AddFileToZip(string fileName, string zipName)
        {
            ZipFile zipFile;

            if (File.Exists(zipName))
                zipFile = new ZipFile(zipName);
            else
                zipFile = ZipFile.Create(zipName);

            using (zipFile)
            {
                // The add is written to the archive only when CommitUpdate runs.
                zipFile.BeginUpdate();

                // The entry is named without folders, so C:\data\a.txt is stored as a.txt.
                zipFile.Add(fileName, Path.GetFileName(fileName));

                zipFile.CommitUpdate();

                zipFile.Close();
            }
        }

    }
}
