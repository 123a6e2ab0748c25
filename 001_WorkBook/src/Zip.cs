using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace WorkBook
{
    public class Zip
    {
        public static void UnZip(string fileName, string OutputDirectory)
        {
            FastZip Test1 = new FastZip();
            Test1.ExtractZip(fileName, OutputDirectory, string.Empty);
        }

        public static void AddFileToZip(string fileName, string zipName)
        {
            ZipFile Test1;

            if (File.Exists(zipName))
                Test1 = new ZipFile(zipName);
            else
                Test1 = ZipFile.Create(zipName);

            using (Test1)
            {
                Test1.BeginUpdate();

                Test1.Add(fileName, Path.GetFileName(fileName));

                Test1.CommitUpdate();

                Test1.Close();
            }
        }

    }
}
