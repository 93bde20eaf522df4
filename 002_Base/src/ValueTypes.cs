namespace Base
{
    /// <summary>
    /// Запись файла принятых данных: длина (4 hex-цифры) и данные в hex
    /// </summary>
    public struct DataFromFile
    {
        public string strByte;
        public string strInfo;
    }

    /// <summary>
    /// Ячейка журнала: младшая и старшая границы
    /// </summary>
    public struct ItemsLog
    {
        public int low;
        public int higt;
    }

    /// <summary>
    /// Ответ устройства на запрос идентификации (0x9F): байты 6..11
    /// </summary>
    public struct InfoDevice
    {
        // байт 6: код типа устройства
        public byte nTypyDevice;
        // байт 7 у ПУ и МАГ: подтип устройства
        public byte nSubTypeDevice;
        // байт 7 у остальных: количество ШС
        public byte nCounterSh;
        public byte nNumberRevisionProgramSoft;
        public byte nNumberProgramSoft;
        public byte nNumberRevisionDevice;
        public byte nNumberRevisionHardware;
    }

    /// <summary>
    /// Датчик на плане: координаты, выделение и подпись
    /// </summary>
    public class CoordSensor
    {
        public int m_nX;
        public int m_nY;
        public bool m_bSelect;
        public string m_strText;
    }

    /// <summary>
    /// Видимость пунктов меню журнала
    /// </summary>
    public class VisibleMenuLog
    {
        public bool bReadingLog;
        public bool bFund;
        public bool bExport;
        public bool bHelp;
    }

    public class VisibleMenuLogApc
    {
        public bool bReadingLog;
        public bool bFund;
        public bool bExport;
        public bool bHelp;
    }

    public class VisibleMenuProg
    {
        public bool bHelp;
        public bool bSetTime;
    }

    public class VisibleMenuProgApc
    {
        public bool bHelp;
    }

    public class VisibleMenuSMSApc
    {
        public bool bMenuForProgram;
        public bool bCodeMessage;
        public bool bResetDefault;
        public bool bHelp;
    }
}
