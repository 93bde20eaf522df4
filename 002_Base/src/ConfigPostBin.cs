using System.Runtime.InteropServices;

namespace Base
{
    /// <summary>
    /// Заголовок бинарного файла конфигурации ПОСТ: сигнатура, версия формата, число ШС и устройств
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HeadFileMGPost
    {
        public int m_nSignature;
        public int m_nVersion;
        public int m_nCountSh;
        public int m_nCountDev;
    }

    /// <summary>
    /// Заголовок планов: размер в байтах каждого плана по его номеру (nIdImage)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HeadImageMGPost
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = CBinaryFiles.m_nCountImage)]
        public int[] m_nSizeImage;
    }

    /// <summary>
    /// Адрес и порт TCP/IP (клиент)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct HeadTcpIpMGPost
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string m_strAdress;
        public int m_nPort;
    }

    /// <summary>
    /// Адрес и порт TCP/IP сервера
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct HeadTcpIpServerMGPost
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string m_strAdress;
        public int m_nPort;
    }

    /// <summary>
    /// ШС устройства (см. ConfigShDevPostBase); имя ШС пишется рядом как описание
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ConfigShDevBin
    {
        public TypeZone125 m_TypSh;
        public byte m_byteAktiv;
        public byte m_byteAktivManuel;
        public byte m_byteNurEinSensor;
    }

    /// <summary>
    /// ШС подчинённого устройства; имя ШС пишется рядом как описание
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ConfigUnterShDevBin
    {
        public TypeZone125 m_TypSh;
        public byte m_byteAktiv;
        public byte m_byteAktivManuel;
        public byte m_byteNurEinSensor;
    }

    /// <summary>
    /// Датчик на плане (см. CoordSensor): координаты, номер ШС, фигура и подпись
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct ConfigSensorDevBin
    {
        public int m_nX;
        public int m_nY;
        public int m_nNummerSh;
        public byte m_byteTyp;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string m_strText;
    }

    /// <summary>
    /// Адресный датчик 125 на плане: координаты, номер ШС, тип датчика и подпись
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct ConfigSensorDevBin125
    {
        public int m_nX;
        public int m_nY;
        public int m_nNummerSh;
        public TypeSensorGM125 m_TypSensor;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string m_strText;
    }
}
