/*
 * Static helpers for paths and directory trees: taking the last segment of a path, expanding
 * %NAME% environment tokens, finding a line by prefix, and copying, listing or deleting folders.
 * The tree helpers recurse depth-first through Directory.GetDirectories and keep no state between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace WorkBook
{
    public static class FileHandling
    {
        /// <summary>
        /// Get only the fillname from a full path.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string Getfilename(string path)
        {
            // Takes the last segment after splitting on backslashes. Only when that segment still
            // holds a forward slash is the whole path split again on '/'. So "C:\dir\a/b.txt"
            // gives "b.txt", and a path with no separator comes back unchanged.
            string f = path.Split(new char[] { '\\' })[path.Split(new char[] { '\\' }).Length -1];
            if (f.Contains("/"))
            {
                f = path.Split(new char[] { '/' })[path.Split(new char[] { '/' }).Length - 1];
            }
            return f;
        }
        /// <summary>
        /// Replace %appdata% like variabels with the contend.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string ReplaceCmdLikeVars(string item)
        {
            System.Collections.IDictionary environmentVariables = Environment.GetEnvironmentVariables();
            // Each variable is tried once, and a token with no matching variable is left as it is.
            foreach (System.Collections.DictionaryEntry de in environmentVariables)
            {
                // Tokens match whatever their case, and names such as "ProgramFiles(x86)" are
                // matched literally, not read as patterns.
                item = Regex.Replace(item, "%" + Regex.Escape(de.Key.ToString()) + "%", de.Value.ToString(), RegexOptions.IgnoreCase);
            }
            return item;
        }
        public static string FindLineInText(string lineStartWith, string[] text)
        {
            // Returns the first line in array order that starts with the prefix. An empty prefix
            // matches the first line, and no match gives an empty string.
            foreach (string t in text)
                if (t.StartsWith(lineStartWith))
                    return t;
            return string.Empty;
        }
        public static string ApplicationFolder()
        {
            return System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        }
        public static void DeleteDirectoryWithContend(string path)
        {
            if (Directory.Exists(path))
            {
                // Children are deleted first because Directory.Delete without the recursive flag
                // refuses a directory that still holds anything. A path that does not exist is
                // ignored.
                foreach (string directory in Directory.GetDirectories(path))
                {
                    DeleteDirectoryWithContend(directory);
                }

                foreach (string file in Directory.GetFiles(path))
                {
                    File.Delete(file);
                }

                Directory.Delete(path);
            }
        }
        public static void CopyFilesAndDirectorysInDirectory(string fromPath, string toPath)
        {
            // Existing files in the target are overwritten. The target folder itself must already
            // exist; only its subfolders are created here before recursing.
            foreach (string filepath in Directory.GetFiles(fromPath))
                File.Copy(filepath, Path.Combine(toPath, Path.GetFileName(filepath)), true);
            foreach (string folderpath in Directory.GetDirectories(fromPath))
            {
                if (!Directory.Exists(Path.Combine(toPath, Path.GetFileName(folderpath))))
                    Directory.CreateDirectory(Path.Combine(toPath, Path.GetFileName(folderpath)));
                CopyFilesAndDirectorysInDirectory(folderpath, Path.Combine(toPath, Path.GetFileName(folderpath)));
            }
        }
        public static IEnumerable<string> GetFilesRecursive(string path)
        {
            List<string> files = new List<string>();
            // A folder's own files come before those of its subfolders, and everything is gathered
            // depth-first into one list.
            files.AddRange(Directory.GetFiles(path));
            foreach (var folder in Directory.GetDirectories(path))
                files.AddRange(GetFilesRecursive(folder));
            return files;
        }
    }
}
