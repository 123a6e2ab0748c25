using System;
using System.Linq;
using System.Net;
using System.IO;
using System.Net.Cache;

namespace WorkBook
{
    public class Web
    {
        /// <summary>
        /// Download file from url.
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public static bool DownloadFile(string from, string to)
        {
            try
            {

                WebClient wc = new WebClient();
                // NoCacheNoStore makes each call fetch a fresh copy rather than a cached one.
                wc.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
                wc.DownloadFile(from, to);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static int GetMaxPatchNo(int buildNo)
        {
            try
            {
                // Reads the first line and takes the part after the first dot, so "4.17.0" gives
                // 17. A missing page, an empty file or a line without a dot all give 0.
                // The reader is closed so the connection goes back to the pool.
                using (StreamReader reader = new StreamReader(new WebClient().OpenRead(string.Format("http://www.updates.example/update/{0}/frontend_version.txt", buildNo.ToString()))))
                    return Convert.ToInt32(reader.ReadLine().Split('.')[1]);
            }
            catch
            {
                return 0;
            }
        }
        public static string GetWebSiteHtml(string url)
        {
            System.Net.WebClient wc = new WebClient();
            try
            {
                using (StreamReader reader = new StreamReader(wc.OpenRead(url)))
                    return reader.ReadToEnd();
            }
            catch
            {
                // Network errors give an empty string, which callers cannot tell apart from an
                // empty page.
                return string.Empty;
            }

        }
        /// <summary>
        /// 0 - No release
        /// 1 - Main release
        /// 2 - Other release
        /// 3 - For all
        /// </summary>
        /// <param name="buildno"></param>
        /// <returns></returns>
        public static int GetReleaseInfo(int buildno)
        {
            string[] x = GetWebSiteHtml(string.Format("http://help.releases.example/automatic/release.aspx?buildno={0}", buildno)).Split(';');
            bool toAll = false;
            bool other = false;
            // Expects exactly two semicolon-separated booleans such as "True;False". Any other
            // shape, or an unparsable value, leaves both false and so returns 0.
            if (x.Length == 2)
                try
                {
                    toAll = Convert.ToBoolean(x[0]);
                    other = Convert.ToBoolean(x[1]);
                }
                catch { }

            // Both true gives 1, first only (for all) gives 3, second only (other) gives 2.
            if (toAll && other)
                return 1;
            if (toAll)
                return 3;
            if (other)
                return 2;
            else return 0;
        }
    }
}
