/*
 * Checks whether a registry key given as a full path, such as "HKEY_CURRENT_USER\Software\X", can
 * be opened.
 */
using Microsoft.Win32;

namespace WorkBook
{
    public class Reg
    {
        /// <summary>
        /// Returns true if the regkey exist.
        /// </summary>
        /// <param name="key"></param>
        public static bool RegExist(string key)
        {
            string regkey = null;
            try
            {
                // The first segment names the hive. A null key makes Split throw, which gives
                // false.
                regkey = key.Split('\\')[0];
            }
            catch { return false; }

            RegistryKey rk = null;
            if (regkey.ToLower() == "HKEY_CURRENT_USER".ToLower())
            {
                rk = Registry.CurrentUser.OpenSubKey(key.Replace(regkey + @"\", string.Empty));
            }
            if (regkey.ToLower() == "HKEY_LOCAL_MACHINE".ToLower())
            {
                rk = Registry.LocalMachine.OpenSubKey(key.Replace(regkey + @"\", string.Empty));
            }
            if (regkey.ToLower() == "HKEY_CLASSES_ROOT".ToLower())
            {
                rk = Registry.ClassesRoot.OpenSubKey(key.Replace(regkey + @"\", string.Empty));
            }

            // Hive names are compared without regard to case, and only the three long names above
            // are known. Any other hive, or a key that does not open, leaves rk null and gives
            // false. An opened key is closed at once.
            if (rk == null)
            {
                return false;
            }
            else
            {
                rk.Close();
                return true;
            }
        }
    }
}
