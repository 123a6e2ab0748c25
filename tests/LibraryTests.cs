/*
 * Tests the WorkBook helper library with one xUnit fact per feature: path and text helpers,
 * recursive folder copy and delete, zip packing, registry lookup, image opacity, CREATE TABLE
 * scripting from a schema table, and finding the frontend in the user's documents folder.
 * File-system facts work in fresh folders from TempFolder and delete them at the end. The registry
 * and documents facts undo their changes in finally blocks, so a failed assertion leaves nothing
 * behind. The update tests in this assembly also call TempFolder.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using WorkBook.NoneStatic.FileHandling;
using WorkBook.SQL;
using Xunit;

namespace WorkBook.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// Returns a new, already created folder under the system temp path, named by a GUID in "N"
        /// form (32 hex digits, no dashes), so tests do not share a folder; the caller deletes it.
        /// </summary>
        internal static string TempFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        [Fact]
        public void GetfilenameWithEitherSeparator()
        {
            // Getfilename must split on both backslash and forward slash, so a Windows path and a
            // Unix-style path give the same name.
            Assert.Equal("workbook.mde", FileHandling.Getfilename(@"C:\workbook\workbook.mde"));
            Assert.Equal("workbook.mde", FileHandling.Getfilename("/srv/workbook/workbook.mde"));
        }

        [Fact]
        public void ReplaceCmdLikeVarsWhateverTheCase()
        {
            // The variable name holds parentheses, and the lookup must still find it.
            Environment.SetEnvironmentVariable("WbTest(x86)", "/opt/wb");
            Assert.Equal("/opt/wb/x", FileHandling.ReplaceCmdLikeVars("%WbTest(x86)%/x"));
            // A reference written in upper case still resolves, so name matching ignores case.
            Assert.Equal("/opt/wb/x", FileHandling.ReplaceCmdLikeVars("%WBTEST(X86)%/x"));
            // A name that matches no variable is left in place, percent signs included.
            Assert.Equal("%wbtestx86%/x", FileHandling.ReplaceCmdLikeVars("%wbtestx86%/x"));
        }

        [Fact]
        public void FindLineInTextFirstMatchOrEmpty()
        {
            // Two lines start with Build=, and the first one in order wins.
            string[] text = { "Build=7040", "Patch=3", "Build=7041" };
            Assert.Equal("Build=7040", FileHandling.FindLineInText("Build=", text));
            // When nothing matches, the result is an empty string, not null.
            Assert.Equal(string.Empty, FileHandling.FindLineInText("Server=", text));
        }

        [Fact]
        public void CopyListAndDeleteAFolderTree()
        {
            string from = TempFolder();
            string to = TempFolder();
            Directory.CreateDirectory(Path.Combine(from, "sub", "deeper"));
            File.WriteAllText(Path.Combine(from, "a.txt"), "a");
            File.WriteAllText(Path.Combine(from, "sub", "deeper", "b.txt"), "b");

            // Copies the whole tree, including the nested sub/deeper folder, into the target
            // folder, which already exists.
            FileHandling.CopyFilesAndDirectorysInDirectory(from, to);

            // The order is part of the assertion: here the file in the top folder comes before the
            // file in sub/deeper.
            Assert.Equal(new[] { Path.Combine(to, "a.txt"), Path.Combine(to, "sub", "deeper", "b.txt") }, FileHandling.GetFilesRecursive(to).ToArray());
            // Deletes both folders with their contents; only the target's absence is asserted.
            FileHandling.DeleteDirectoryWithContend(to);
            FileHandling.DeleteDirectoryWithContend(from);
            Assert.False(Directory.Exists(to));
        }

        [Fact]
        public void TextFileLoadAndFindline()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "Server=srv", "Database=wbdemo" });
            TextFile text = new TextFile();
            // A missing path must return false rather than throw.
            Assert.False(text.LoadTextFile(file + ".missing"));
            Assert.True(text.LoadTextFile(file));
            // Findline gets only the key Database and returns the whole line, value included.
            Assert.Equal("Database=wbdemo", text.Findline("Database"));
            File.Delete(file);
        }

        [Fact]
        public void ZipTwoFilesThenUnZip()
        {
            string folder = TempFolder();
            string output = TempFolder();
            File.WriteAllText(Path.Combine(folder, "one.txt"), "1");
            File.WriteAllText(Path.Combine(folder, "two.txt"), "2");
            string zip = Path.Combine(folder, "pack.zip");

            // The second AddFileToZip call on the same archive must add to it; if it replaced the
            // archive, the check on one.txt would fail.
            Zip.AddFileToZip(Path.Combine(folder, "one.txt"), zip);
            Zip.AddFileToZip(Path.Combine(folder, "two.txt"), zip);
            // UnZip writes each entry by its bare file name into output, which already exists.
            Zip.UnZip(zip, output);

            Assert.Equal("1", File.ReadAllText(Path.Combine(output, "one.txt")));
            Assert.Equal("2", File.ReadAllText(Path.Combine(output, "two.txt")));
            FileHandling.DeleteDirectoryWithContend(folder);
            FileHandling.DeleteDirectoryWithContend(output);
        }

        [Fact]
        public void RegExistByHive()
        {
            // CreateSubKey creates the whole path; the key is closed at once because only its
            // existence is tested.
            Registry.CurrentUser.CreateSubKey(@"Software\WorkBookTests\Key").Close();
            try
            {
                Assert.True(Reg.RegExist(@"HKEY_CURRENT_USER\Software\WorkBookTests\Key"));
                Assert.False(Reg.RegExist(@"HKEY_CURRENT_USER\Software\WorkBookTests\Missing"));
                // An unknown hive prefix gives false rather than an exception.
                Assert.False(Reg.RegExist(@"HKEY_UNKNOWN\Software\WorkBookTests\Key"));
            }
            finally
            {
                // Removes the whole test branch even when an assertion fails.
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\WorkBookTests");
            }
        }

        [Fact]
        public void SetImgOpacityChangesAlpha()
        {
            using (Bitmap red = new Bitmap(4, 4))
            {
                // Fills the 4x4 bitmap with opaque red, which has alpha 255.
                using (Graphics g = Graphics.FromImage(red))
                    g.Clear(Color.Red);
                using (Bitmap result = (Bitmap)Drawing.SetImgOpacity(red, 0.5f))
                {
                    Color pixel = result.GetPixel(1, 1);
                    // Opacity 0.5 on alpha 255 gives about 127.5, so the range allows rounding
                    // either way.
                    Assert.InRange(pixel.A, 126, 129);
                }
            }
        }

        [Fact]
        public void ScriptTableCreateFromSchema()
        {
            // The table name Source matters: it is used when no target name is given.
            DataTable schema = new DataTable("Source");
            schema.Columns.Add(SchemaTableColumn.ColumnName, typeof(string));
            schema.Columns.Add(SchemaTableColumn.DataType, typeof(Type));
            schema.Columns.Add(SchemaTableColumn.ColumnSize, typeof(int));
            schema.Columns.Add(SchemaTableColumn.AllowDBNull, typeof(bool));
            schema.Columns.Add(SchemaTableColumn.NumericPrecision, typeof(short));
            schema.Columns.Add(SchemaTableColumn.NumericScale, typeof(short));
            // The first five rows leave NumericPrecision and NumericScale null.
            schema.Rows.Add("Id", typeof(int), 4, false);
            schema.Rows.Add("Name", typeof(string), 50, true);
            schema.Rows.Add("Memo", typeof(string), 536870910, true);
            schema.Rows.Add("Created", typeof(DateTime), 8, true);
            schema.Rows.Add("Active", typeof(bool), 2, false);
            schema.Rows.Add("Total", typeof(long), 8, false, 19, 255);
            schema.Rows.Add("Price", typeof(decimal), 19, true, 18, 2);
            // Amount differs from Price only in size, precision and scale, yet it scripts as money
            // while Price keeps decimal(18,2).
            schema.Rows.Add("Amount", typeof(decimal), 8, true, 19, 255);
            schema.Rows.Add("Rate", typeof(double), 8, true, 15, 255);
            schema.Rows.Add("Ratio", typeof(float), 4, true, 7, 255);
            schema.Rows.Add("Key", typeof(Guid), 16, true, 255, 255);
            schema.Rows.Add("Picture", typeof(byte[]), 1073741823, true, 255, 255);

            string nl = Environment.NewLine;
            // Each column becomes [name] type NULL or NOT NULL, taken from AllowDBNull, with one
            // column per line joined by comma and newline and the closing parenthesis after the
            // last column; the very large string and byte[] sizes script as MAX.
            Assert.Equal("CREATE TABLE Target (" + nl + "[Id] int NOT NULL," + nl + "[Name] nvarchar(50) NULL," + nl + "[Memo] nvarchar(MAX) NULL," + nl + "[Created] datetime NULL," + nl + "[Active] bit NOT NULL," + nl
                + "[Total] bigint NOT NULL," + nl + "[Price] decimal(18,2) NULL," + nl + "[Amount] money NULL," + nl + "[Rate] float NULL," + nl + "[Ratio] real NULL," + nl + "[Key] uniqueidentifier NULL," + nl + "[Picture] varbinary(MAX) NULL)",
                CodeGenerator.ScriptTableCreate(schema, "Target"));
            // A null table name falls back to the schema table's own name.
            Assert.StartsWith("CREATE TABLE Source (", CodeGenerator.ScriptTableCreate(schema, null));
        }

        [Fact]
        public void LocateFrontendInDocuments()
        {
            // Personal is the user's documents folder; the fact expects no workbook.mde there at
            // the start.
            string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // When no frontend file is found, the result is an empty string.
            Assert.Equal(string.Empty, Workbook.LocateFrontend());
            File.WriteAllText(Path.Combine(personal, "workbook.mde"), string.Empty);
            try
            {
                // The expected path joins folder and file name with a backslash.
                Assert.Equal(string.Format(@"{0}\workbook.mde", personal), Workbook.LocateFrontend());
            }
            finally
            {
                File.Delete(Path.Combine(personal, "workbook.mde"));
            }
        }
    }
}
