/*
 * Reads and writes key values in a Windows INI file whose path is set at construction, by calling
 * the kernel32 profile-string functions through P/Invoke.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace MOMS.SampleClient.Utils
{
    public class IniFile
    {
        public string Path;

        public IniFile(string inipath)
        {
            Path = inipath;
        }

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key,
            string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key,
            string def, StringBuilder retVal, int size, string path);

        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, Path);
        }

        public string IniReadValue(string Section, string Key)
        {
            var temp = new StringBuilder(255);
            // At most 254 characters plus a terminator fit in the buffer, so longer values come
            // back cut off; a missing key yields an empty string.
            GetPrivateProfileString(Section, Key, string.Empty, temp, 255, Path);
            return temp.ToString();
        }
    }
}
