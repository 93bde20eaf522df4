/*
 * Appends timestamped lines to four log files in the application's base directory, one file for
 * each kind of message. Every writer goes through Write, which serialises the appends with a
 * single lock and swallows any exception, so logging from a catch block cannot throw again. The
 * paths are public static fields and can be pointed elsewhere before use.
 */
using System;
using System.IO;

namespace Base
{
    /// <summary>
    /// Файлы журналов программы: ошибки, протокол, отладочный протокол и конфигурация.
    /// Вызывается в блоках catch, поэтому сам исключений не выбрасывает.
    /// </summary>
    public static class CError
    {
        public static string PathErrorFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Error.txt");
        public static string PathProtocolFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Protocol.txt");
        public static string PathDebugeProtocolFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DebugeProtocol.txt");
        public static string PathKonfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Konfig.txt");
        private static readonly object m_Locker = new object();

        /// <summary>
        /// Запись ошибки; bStackTrace - дописать стек вызовов
        /// </summary>
        public static void WriteErrorFile(Exception ex, bool bStackTrace = true)
        {
            // A null exception is logged as the text "null"; the stack trace is added only when it
            // is asked for and an exception exists.
            string str = ex == null ? "null" : ex.GetType().FullName + ": " + ex.Message;
            if (bStackTrace && ex != null)
            {
                str += Environment.NewLine + ex.StackTrace;
            }
            Write(PathErrorFile, str);
        }

        public static void WriteProtocolFile(string str)
        {
            Write(PathProtocolFile, str);
        }

        public static void WriteDebugeProtocolFile(string str)
        {
            Write(PathDebugeProtocolFile, str);
        }

        public static void WriteKonfigFile(string str)
        {
            Write(PathKonfigFile, str);
        }

        private static void Write(string strPath, string str)
        {
            try
            {
                // One lock covers all four files, so lines written at the same time by different
                // threads do not interleave.
                lock (m_Locker)
                {
                    // Each line starts with the local time as day.month.year
                    // hours:minutes:seconds.milliseconds, and File.AppendAllText creates the file
                    // if it does not exist.
                    File.AppendAllText(strPath, DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff") + " " + str + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
