/*
 * Reads and writes a binary configuration file with a fixed layout, by seeking to computed offsets
 * and marshalling structs, fixed-width UTF-16 strings and raw byte blocks. OpenBinaryFiles must be
 * called first: it opens the stream and caches the four headers. The Set methods change those
 * cached headers only in memory, and SaveHead writes them back. Every section after the
 * description is located by chaining the static Offset helpers with sizes the caller passes in, so
 * the writer and the reader must pass the same image sizes, description lengths and running
 * nGesamtSize, or they will address different bytes. CloseFile releases the stream.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Base
{
    /// <summary>
    /// Бинарный файл конфигурации системы ПОСТ. Части файла по порядку:
    ///  заголовки (файла, планов, TCP/IP клиента и сервера), пароль, описание;
    ///  ШС устройства: m_nCountSh записей ConfigShDevBin + описание (ConfigShDevPostBase.m_nSizeDescription символов);
    ///  план устройства;
    ///  ШС подчинённых устройств: m_nCountDev x m_nCountSh записей ConfigUnterShDevBin + описание;
    ///  описания подчинённых устройств: m_nCountDev строк по nSizeDescription символов;
    ///  планы подчинённых устройств подряд (nGesamtSize - сумма размеров уже записанных);
    ///  число датчиков: устройства (МАГ) и m_nCountDev подчинённых;
    ///  датчики: m_nCountSensor устройства, затем по m_nCountSensor каждого подчинённого.
    /// Смещение части складывается из размеров, переданных вызывающим; строки - UTF-16 фиксированной длины,
    /// не записанная часть читается нулями. Размеры планов хранит заголовок планов.
    /// </summary>
    public class CBinaryFiles
    {
        /// <summary>
        /// Thirty subordinate devices, and so m_nCountImage = 31 image slots: one for the device
        /// itself and one for each subordinate.
        /// </summary>
        internal const int m_nCountDev = 30;
        internal const int m_nCountImage = m_nCountDev + 1;
        private const int m_nCountSh = 30;
        private const int m_nCountSensor = 125;
        private const int m_nSizePassword = 32;
        private const int m_nSizeDescription = 256;

        /// <summary>
        /// The headers lie back to back: the file header starts at 0, and each later header starts
        /// where the marshalled size of the one before it ends.
        /// </summary>
        private static readonly int m_nOffsetHeadImage = SizeOf<HeadFileMGPost>();
        private static readonly int m_nOffsetHeadTcpIp = m_nOffsetHeadImage + SizeOf<HeadImageMGPost>();
        private static readonly int m_nOffsetHeadTcpIpServer = m_nOffsetHeadTcpIp + SizeOf<HeadTcpIpMGPost>();
        private static readonly int m_nOffsetPassword = m_nOffsetHeadTcpIpServer + SizeOf<HeadTcpIpServerMGPost>();
        /// <summary>
        /// The password field is 32 UTF-16 characters, so 2 * 32 = 64 bytes; the description
        /// therefore starts 64 bytes after the password.
        /// </summary>
        private static readonly int m_nOffsetDescription = m_nOffsetPassword + 2 * m_nSizePassword;
        private static readonly int m_nOffsetSh = m_nOffsetDescription + 2 * m_nSizeDescription;
        /// <summary>
        /// One subordinate loop record is the marshalled struct followed by its description of
        /// ConfigShDevPostBase.m_nSizeDescription UTF-16 characters, at two bytes each.
        /// </summary>
        private static readonly int m_nSizeUnterSh = SizeOf<ConfigUnterShDevBin>() + 2 * ConfigShDevPostBase.m_nSizeDescription;
        /// <summary>
        /// Each sensor slot is as large as the bigger of the two sensor structs, so either variant
        /// fits and slot n starts at the same offset whichever type is stored.
        /// </summary>
        private static readonly int m_nSizeSensor = Math.Max(SizeOf<ConfigSensorDevBin>(), SizeOf<ConfigSensorDevBin125>());

        private string m_strPath;
        private FileMode m_eMode;
        private FileStream m_File = null;

        private HeadFileMGPost m_Head;
        private HeadImageMGPost m_HeadImage;
        private HeadTcpIpMGPost m_HeadTcpIp;
        private HeadTcpIpServerMGPost m_HeadTcpIpServer;

        public CBinaryFiles(string strPath, FileMode eMode)
        {
            m_strPath = strPath;
            m_eMode = eMode;
        }

        /// <summary>
        /// Открыть файл и прочитать заголовки (у нового файла они нулевые)
        /// </summary>
        public void OpenBinaryFiles()
        {
            // The FileMode given to the constructor decides whether a missing file is created. A
            // new, empty file gives all-zero headers, because ReadBytes fills anything past the
            // end of the file with zeros.
            m_File = new FileStream(m_strPath, m_eMode, FileAccess.ReadWrite);
            m_Head = Read<HeadFileMGPost>(0);
            m_HeadImage = Read<HeadImageMGPost>(m_nOffsetHeadImage);
            m_HeadTcpIp = Read<HeadTcpIpMGPost>(m_nOffsetHeadTcpIp);
            m_HeadTcpIpServer = Read<HeadTcpIpServerMGPost>(m_nOffsetHeadTcpIpServer);
        }

        public void CloseFile()
        {
            if (m_File != null)
            {
                m_File.Dispose();
                m_File = null;
            }
        }

        #region Заголовки, пароль, описание
        public HeadFileMGPost GetHead()
        {
            return m_Head;
        }

        public HeadImageMGPost GetHeadImage()
        {
            return m_HeadImage;
        }

        public HeadTcpIpMGPost GetHeadTcpIp()
        {
            return m_HeadTcpIp;
        }

        public void SetHead(HeadFileMGPost head)
        {
            m_Head = head;
        }

        public void SetHeadTcpIp(HeadTcpIpMGPost head)
        {
            m_HeadTcpIp = head;
        }

        public void SetHeadTcpIpServer(HeadTcpIpServerMGPost head)
        {
            m_HeadTcpIpServer = head;
        }

        /// <summary>
        /// Записать заголовки в файл; единственный вариант eAlleHead - все заголовки
        /// </summary>
        public void SaveHead(SaveHeadGMPost eSaveHead)
        {
            Write(0, m_Head);
            Write(m_nOffsetHeadImage, m_HeadImage);
            Write(m_nOffsetHeadTcpIp, m_HeadTcpIp);
            Write(m_nOffsetHeadTcpIpServer, m_HeadTcpIpServer);
        }

        public void SavePassword(string strPassword)
        {
            WriteString(m_nOffsetPassword, strPassword, m_nSizePassword);
        }

        public string ReadPassword()
        {
            return ReadString(m_nOffsetPassword, m_nSizePassword);
        }

        public void SaveDescription(string strDescription)
        {
            WriteString(m_nOffsetDescription, strDescription, m_nSizeDescription);
        }

        public string ReadDescriptionDev()
        {
            return ReadString(m_nOffsetDescription, m_nSizeDescription);
        }
        #endregion

        #region ШС устройства и план
        public void SaveConfigDevBinaryFile(ConfigShDevBin config, string strDescription, int nIndexDev)
        {
            // With the standard description size, OffsetImage(…, n) is also the start of loop
            // record n, so nIndexDev selects the record; its description follows directly after
            // the struct.
            long nOffset = OffsetImage(ConfigShDevPostBase.m_nSizeDescription, nIndexDev);
            Write(nOffset, config);
            WriteString(nOffset + SizeOf<ConfigShDevBin>(), strDescription, ConfigShDevPostBase.m_nSizeDescription);
        }

        public void ReadConfigDevBinaryFile(ref ConfigShDevBin config, ref string strDescription, int nIndexDev)
        {
            long nOffset = OffsetImage(ConfigShDevPostBase.m_nSizeDescription, nIndexDev);
            config = Read<ConfigShDevBin>(nOffset);
            strDescription = ReadString(nOffset + SizeOf<ConfigShDevBin>(), ConfigShDevPostBase.m_nSizeDescription);
        }

        /// <summary>
        /// План устройства лежит за nSizeSh записями ШС с описаниями по nSizeDescripSh символов
        /// </summary>
        public void SaveImage(byte[] byImage, int nSizeDescripSh, int nSizeSh, int nIdImage)
        {
            // The image length is stored in the cached image header, and that header is rewritten
            // at once, because ReadImage takes the length from m_HeadImage. nIdImage must be a
            // valid index into m_nSizeImage.
            m_HeadImage.m_nSizeImage[nIdImage] = byImage.Length;
            Write(m_nOffsetHeadImage, m_HeadImage);
            WriteBytes(OffsetImage(nSizeDescripSh, nSizeSh), byImage);
        }

        public void ReadImage(ref Stream strim, int nSizeDescripSh, int nSizeSh, int nIdImage)
        {
            // The byte count comes from the cached header, so it is the size read at
            // OpenBinaryFiles or the size last set by SaveImage or SaveUnterImage in this session.
            strim = new MemoryStream(ReadBytes(OffsetImage(nSizeDescripSh, nSizeSh), m_HeadImage.m_nSizeImage[nIdImage]));
        }
        #endregion

        #region Подчинённые устройства
        /// <summary>
        /// ШС nIndexUnterDev подчинённого устройства nIndexDev
        /// </summary>
        public void SaveConfigUnterDevBinaryFile(ConfigUnterShDevBin config, int nSizeImage, string strDescription, int nIndexDev, int nIndexUnterDev, int nAktivSh)
        {
            // The record number is nIndexDev * 30 + nIndexUnterDev; for example, device 2, loop 5
            // is record 65, found at OffsetUnterSh + 65 * m_nSizeUnterSh. The cast to long makes
            // the byte multiplication 64-bit.
            long nOffset = OffsetUnterSh(nSizeImage) + (long)(nIndexDev * m_nCountSh + nIndexUnterDev) * m_nSizeUnterSh;
            Write(nOffset, config);
            WriteString(nOffset + SizeOf<ConfigUnterShDevBin>(), strDescription, ConfigShDevPostBase.m_nSizeDescription);
        }

        public void ReadConfigUnterDevBinaryFile(ref ConfigUnterShDevBin config, int nSizeImage, ref string strDescription, int nIndexDev, int nIndexUnterDev, int nAktivSh)
        {
            long nOffset = OffsetUnterSh(nSizeImage) + (long)(nIndexDev * m_nCountSh + nIndexUnterDev) * m_nSizeUnterSh;
            config = Read<ConfigUnterShDevBin>(nOffset);
            strDescription = ReadString(nOffset + SizeOf<ConfigUnterShDevBin>(), ConfigShDevPostBase.m_nSizeDescription);
        }

        public void SaveUnterDescriptionDevBinaryFile(int nSizeDescription, int nSizeImage, string strDescription, int nIndexDev)
        {
            // The descriptions start after all 30 * 30 subordinate loop records, whose total size
            // is added to nSizeImage for OffsetUnterSh. Each description takes 2 *
            // nSizeDescription bytes, so description 3 starts 6 * nSizeDescription bytes in.
            WriteString(OffsetUnterSh(nSizeImage + m_nCountDev * m_nCountSh * m_nSizeUnterSh) + 2L * nIndexDev * nSizeDescription, strDescription, nSizeDescription);
        }

        public void ReadUnterDescriptionDevBinaryFile(int nSizeDescription, int nSizeImage, ref string strDescription, int nIndexDev)
        {
            strDescription = ReadString(OffsetUnterSh(nSizeImage + m_nCountDev * m_nCountSh * m_nSizeUnterSh) + 2L * nIndexDev * nSizeDescription, nSizeDescription);
        }

        /// <summary>
        /// План подчинённого устройства пишется за уже записанными (nGesamtSize), nGesamtSize растёт на его размер
        /// </summary>
        public void SaveUnterImage(byte[] byImage, int nSizeMainImage, int nSizeDescripSh, int nIdImage, ref int nGesamtSize)
        {
            m_HeadImage.m_nSizeImage[nIdImage] = byImage.Length;
            Write(m_nOffsetHeadImage, m_HeadImage);
            // Given the running nGesamtSize, OffsetAnzahl points just past the images already
            // written, which is where this one goes. The caller must save the images in order and
            // pass the same variable from one call to the next.
            WriteBytes(OffsetAnzahl(nSizeMainImage, nSizeDescripSh, nGesamtSize), byImage);
            nGesamtSize += byImage.Length;
        }

        public void ReadUnterImage(ref byte[] buffImage, int nSizeMainImage, int nSizeDescripSh, int nIdImage, ref int nGesamtSize)
        {
            buffImage = ReadBytes(OffsetAnzahl(nSizeMainImage, nSizeDescripSh, nGesamtSize), m_HeadImage.m_nSizeImage[nIdImage]);
            // Reading advances nGesamtSize in the same way, so the next call starts at the next
            // image. After the last image, the value is the total that the sensor-count and sensor
            // offsets expect.
            nGesamtSize += buffImage.Length;
        }
        #endregion

        #region Датчики
        public void SaveConfigSensorBinaryFile(ConfigSensorDevBin sensor, int nSizeImage, int nSizeDescription, int nGesamtSize, int nIndexDev)
        {
            // Table 0 holds the device's own sensors; despite its name, nIndexDev is the sensor
            // index within that table.
            Write(OffsetSensor(nSizeImage, nSizeDescription, nGesamtSize, 0, nIndexDev), sensor);
        }

        public void SaveConfigSensorBinaryFile(ConfigSensorDevBin125 sensor, int nSizeImage, int nSizeDescription, int nGesamtSize, int nIndexDev)
        {
            Write(OffsetSensor(nSizeImage, nSizeDescription, nGesamtSize, 0, nIndexDev), sensor);
        }

        public void ReadConfigSensorBinaryFile(ref ConfigSensorDevBin sensor, int nSizeImage, int nSizeDescription, int nGesamtSize, int nIndexDev)
        {
            sensor = Read<ConfigSensorDevBin>(OffsetSensor(nSizeImage, nSizeDescription, nGesamtSize, 0, nIndexDev));
        }

        /// <summary>
        /// Датчик устройства в файле без планов подчинённых устройств
        /// </summary>
        public void ReadConfigSensorBinaryFile(ref ConfigSensorDevBin sensor, int nSizeImage, int nSizeDescription, int nIndexDev)
        {
            // Passing 0 for nGesamtSize puts the sensor table directly after the subordinate
            // descriptions, which is correct only when no subordinate images were written.
            ReadConfigSensorBinaryFile(ref sensor, nSizeImage, nSizeDescription, 0, nIndexDev);
        }

        public void ReadConfigSensorMAG125BinaryFile(ref ConfigSensorDevBin125 sensor, int nSizeImage, int nSizeDescription, int nIndexDev, int nGesamtSize)
        {
            sensor = Read<ConfigSensorDevBin125>(OffsetSensor(nSizeImage, nSizeDescription, nGesamtSize, 0, nIndexDev));
        }

        /// <summary>
        /// Датчик nIndexUnterDev подчинённого устройства nIndexDev
        /// </summary>
        public void SaveConfigSensorGMPU125BinaryFile(ConfigSensorDevBin sensor, int nSizeImage, int nSizeDescription, int nIndexDev, int nIndexUnterDev, int nGesamtSize)
        {
            // Table nIndexDev + 1 is used because table 0 belongs to the device; nIndexUnterDev is
            // the sensor index within the subordinate's table.
            Write(OffsetSensor(nSizeImage, nSizeDescription, nGesamtSize, nIndexDev + 1, nIndexUnterDev), sensor);
        }

        public void SaveConfigSensorGMPU125BinaryFile(ConfigSensorDevBin125 sensor, int nSizeImage, int nSizeDescription, int nIndexDev, int nIndexUnterDev, int nGesamtSize)
        {
            Write(OffsetSensor(nSizeImage, nSizeDescription, nGesamtSize, nIndexDev + 1, nIndexUnterDev), sensor);
        }

        public void ReadConfigSensorGMPU125BinaryFile(ref ConfigSensorDevBin sensor, int nSizeImage, int nSizeDescription, int nIndexDev, int nIndexUnterDev, int nGesamtSize)
        {
            sensor = Read<ConfigSensorDevBin>(OffsetSensor(nSizeImage, nSizeDescription, nGesamtSize, nIndexDev + 1, nIndexUnterDev));
        }

        public void ReadConfigSensorGMPU125BinaryFile(ref ConfigSensorDevBin125 sensor, int nSizeImage, int nSizeDescription, int nIndexDev, int nIndexUnterDev, int nGesamtSize)
        {
            sensor = Read<ConfigSensorDevBin125>(OffsetSensor(nSizeImage, nSizeDescription, nGesamtSize, nIndexDev + 1, nIndexUnterDev));
        }

        public void ReadUnterSensor(ref ConfigSensorDevBin sensor, int nSizeImage, int nSizeDescription, int nGesamtSize, int nIndexDev, int nIndexUnterDev)
        {
            ReadConfigSensorGMPU125BinaryFile(ref sensor, nSizeImage, nSizeDescription, nIndexDev, nIndexUnterDev, nGesamtSize);
        }

        /// <summary>
        /// Число датчиков подчинённого устройства nIndexDev
        /// </summary>
        public void SaveConfigAnzahlSensorBinaryFile(int nAnzahl, int nSizeImage, int nSizeDescription, int nIndexDev, int nGesamtSize)
        {
            // The count block holds 4-byte integers: the device's count is in slot 0 and the count
            // for subordinate nIndexDev is in slot nIndexDev + 1. BitConverter uses the machine's
            // byte order.
            WriteBytes(OffsetAnzahl(nSizeImage, nSizeDescription, nGesamtSize) + 4 * (nIndexDev + 1), BitConverter.GetBytes(nAnzahl));
        }

        public void ReadConfigAnzahlSensorBinaryFile(ref int nAnzahl, int nSizeImage, int nSizeDescription, int nIndexDev, int nGesamtSize)
        {
            nAnzahl = BitConverter.ToInt32(ReadBytes(OffsetAnzahl(nSizeImage, nSizeDescription, nGesamtSize) + 4 * (nIndexDev + 1), 4), 0);
        }

        /// <summary>
        /// Число датчиков устройства (МАГ)
        /// </summary>
        public void SaveConfigAnzahlSensorMAGBinaryFile(int nAnzahl, int nSizeImage, int nSizeDescription, int nGesamtSize)
        {
            WriteBytes(OffsetAnzahl(nSizeImage, nSizeDescription, nGesamtSize), BitConverter.GetBytes(nAnzahl));
        }

        public void ReadConfigAnzahlSensorMAGBinaryFile(ref int nAnzahl, int nSizeImage, int nSizeDescription, int nGesamtSize)
        {
            nAnzahl = BitConverter.ToInt32(ReadBytes(OffsetAnzahl(nSizeImage, nSizeDescription, nGesamtSize), 4), 0);
        }
        #endregion

        #region Смещения частей файла
        /// <summary>
        /// Начало плана устройства: за nSizeSh записями ШС с описаниями по nSizeDescripSh символов
        /// (и начало записи ШС номер nSizeSh)
        /// </summary>
        private static long OffsetImage(int nSizeDescripSh, int nSizeSh)
        {
            // For example, nSizeSh = 3 with 256-character descriptions gives m_nOffsetSh + 3 *
            // (size of ConfigShDevBin + 512).
            return m_nOffsetSh + (long)nSizeSh * (SizeOf<ConfigShDevBin>() + 2 * nSizeDescripSh);
        }

        /// <summary>
        /// Начало ШС подчинённых устройств: за планом устройства размером nSizeImage
        /// </summary>
        private static long OffsetUnterSh(int nSizeImage)
        {
            // The device image starts after all 30 device loop records, each with a standard-size
            // description.
            return OffsetImage(ConfigShDevPostBase.m_nSizeDescription, m_nCountSh) + nSizeImage;
        }

        /// <summary>
        /// Начало чисел датчиков: за описаниями подчинённых устройств по nSizeDescription символов
        /// и их планами общим размером nGesamtSize (при nGesamtSize - место следующего плана)
        /// </summary>
        private static long OffsetAnzahl(int nSizeImage, int nSizeDescription, int nGesamtSize)
        {
            // The subordinate loop records are included by adding their total size to nSizeImage.
            // The 30 descriptions of 2 * nSizeDescription bytes each and the subordinate images
            // then follow.
            return OffsetUnterSh(nSizeImage + m_nCountDev * m_nCountSh * m_nSizeUnterSh) + 2L * m_nCountDev * nSizeDescription + nGesamtSize;
        }

        /// <summary>
        /// Датчик nIndexSensor таблицы nIndexTable: 0 - датчики устройства, 1 + n - подчинённого устройства n
        /// </summary>
        private static long OffsetSensor(int nSizeImage, int nSizeDescription, int nGesamtSize, int nIndexTable, int nIndexSensor)
        {
            // The offset skips the 31 four-byte counts (the device plus 30 subordinates), then
            // whole tables of 125 slots. For example, table 2, sensor 4 lies (2 * 125 + 4) *
            // m_nSizeSensor bytes after the counts.
            return OffsetAnzahl(nSizeImage, nSizeDescription, nGesamtSize) + 4 * (m_nCountDev + 1)
                + ((long)nIndexTable * m_nCountSensor + nIndexSensor) * m_nSizeSensor;
        }
        #endregion

        #region Чтение и запись
        private static int SizeOf<T>()
        {
            return Marshal.SizeOf(typeof(T));
        }

        private void Write<T>(long nOffset, T value) where T : struct
        {
            // The buffer is exactly Marshal.SizeOf bytes long, so the bytes on disk follow the
            // struct's marshalling layout, not its managed layout.
            byte[] buff = new byte[SizeOf<T>()];
            GCHandle handle = GCHandle.Alloc(buff, GCHandleType.Pinned);
            try
            {
                // false is passed because the new buffer holds no earlier structure whose contents
                // would need to be released.
                Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                // The pin is released in finally, so the buffer is unpinned even when marshalling
                // throws.
                handle.Free();
            }
            WriteBytes(nOffset, buff);
        }

        private T Read<T>(long nOffset) where T : struct
        {
            byte[] buff = ReadBytes(nOffset, SizeOf<T>());
            GCHandle handle = GCHandle.Alloc(buff, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Строка в nSize символов UTF-16: длинная обрезается, короткая дополняется нулями
        /// </summary>
        private void WriteString(long nOffset, string str, int nSize)
        {
            // The new buffer is all zeros, so a short string is padded with null characters; a
            // 300-character string written into a 256-character field keeps only its first 256
            // characters. str must not be null, because str.Length is read.
            byte[] buff = new byte[2 * nSize];
            Encoding.Unicode.GetBytes(str, 0, Math.Min(str.Length, nSize), buff, 0);
            WriteBytes(nOffset, buff);
        }

        private string ReadString(long nOffset, int nSize)
        {
            string str = Encoding.Unicode.GetString(ReadBytes(nOffset, 2 * nSize));
            // The string is cut at the first null character, which removes the padding; a field
            // whose characters are all non-zero is returned at its full length.
            int nEnd = str.IndexOf('\0');
            return nEnd < 0 ? str : str.Substring(0, nEnd);
        }

        private void WriteBytes(long nOffset, byte[] buff)
        {
            // Seeking past the end and then writing lengthens the file, so sections can be written
            // in any order.
            m_File.Seek(nOffset, SeekOrigin.Begin);
            m_File.Write(buff, 0, buff.Length);
        }

        /// <summary>
        /// nSize байт с nOffset; за концом файла - нули
        /// </summary>
        private byte[] ReadBytes(long nOffset, int nSize)
        {
            byte[] buff = new byte[nSize];
            m_File.Seek(nOffset, SeekOrigin.Begin);
            int nRead = 0;
            int n;
            // The loop is needed because Read may return fewer bytes than asked for. It stops when
            // Read returns 0 at the end of the file, and the rest of the buffer stays zero.
            while (nRead < nSize && (n = m_File.Read(buff, nRead, nSize - nRead)) > 0)
            {
                nRead += n;
            }
            return buff;
        }
        #endregion
    }
}
