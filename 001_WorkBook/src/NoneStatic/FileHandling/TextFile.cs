/*
 * Reads a text file's lines in one go and finds the single line that starts with a given prefix.
 */
using System.Linq;
using System.IO;

namespace WorkBook.NoneStatic.FileHandling
{
    public class TextFile
    {
        private string[] filecontend;
        private string filename;

        public TextFile(string filename)
        {
            LoadTextFile(filename);
        }
        public TextFile()
        {
            

        }

        /// <summary>
        /// Load new file.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool LoadTextFile(string filename)
        {
            try
            {
                filecontend = File.ReadAllLines(filename);
                // The name is set only after a successful read, so a failed load returns false and
                // keeps any earlier content.
                this.filename = filename;
            }
            catch { return false; }

            return true;
        }
        public string Findline(string startwith)
        {
            // Throws when no line starts with the prefix or when more than one does.
            return filecontend.AsEnumerable().Single(x => x.StartsWith(startwith));
        }
    }
}
