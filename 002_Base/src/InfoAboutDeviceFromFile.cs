/*
 * Process-wide static strings describing a device. The check reports true when any of the five
 * type, version and revision strings is null or empty; strValue takes no part in it. Because the
 * members are static, struct copies share them.
 */
namespace Base
{
    public struct InfoAboutDeviceFromFile
    {
        public static string strTypeDevice = string.Empty;
        public static string strVersionSoft = string.Empty;
        public static string strRevisionSoft = string.Empty;
        public static string strVersionHard = string.Empty;
        public static string strRevisionHard = string.Empty;
        public static string strValue = string.Empty;

        public static bool IsEmptyParametr()
        {
            if (string.IsNullOrEmpty(strTypeDevice) 
                || string.IsNullOrEmpty(strVersionSoft) 
                || string.IsNullOrEmpty(strRevisionSoft)
                || string.IsNullOrEmpty(strVersionHard) 
                || string.IsNullOrEmpty(strRevisionHard))
                return true;
            else
                return false; 
        }
    }
}
