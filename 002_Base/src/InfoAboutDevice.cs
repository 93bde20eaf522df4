using System.Windows.Forms;

namespace Base
{
    /// <summary>
    /// Сведения о подключенном устройстве из последнего ответа на запрос идентификации (0x9F)
    /// </summary>
    public static class InfoAboutDevice
    {
        private static InfoDevice m_Info;

        public static void SetInfoDevice(InfoDevice info)
        {
            m_Info = info;
        }

        /// <summary>
        /// Весь ответ: тип, байт 7 и версии (байты 8..11); окно обновления прошивки их показывает
        /// </summary>
        public static InfoDevice GetInfoDevice()
        {
            return m_Info;
        }

        /// <summary>
        /// Количество ШС (байт 7 ответа)
        /// </summary>
        public static int GetCountSH()
        {
            return m_Info.nCounterSh;
        }

        /// <summary>
        /// Код типа устройства (байт 6 ответа)
        /// </summary>
        public static int GetTypeDevice()
        {
            return m_Info.nTypyDevice;
        }

        /// <summary>
        /// Семейство по коду типа устройства. Коды те же, что в ответе 0x9F: 0x00 ГМ-ШС, 0x01 ГМ-ПУ,
        /// 0x02 ГМ3 (МАГ), 0x0E ПУ, 0x10 - 125. Код 0x11 (500) и прочие - Unidentified.
        /// Система ПОСТ, которая это вызывает, сравнивает только с членами V3 и GM125.
        /// </summary>
        public static TypeDeviceGM GetTypeDeviceGM(int nCode)
        {
            switch (nCode)
            {
                case 0x00: return TypeDeviceGM.GMV3Grand;
                case 0x01: return TypeDeviceGM.GMV3_PU;
                case 0x02: return TypeDeviceGM.GMV3Mag;
                case 0x0E: return TypeDeviceGM.GMV3_PU;
                case 0x10: return TypeDeviceGM.GM125;
                default: return TypeDeviceGM.Unidentified;
            }
        }

        /// <summary>
        /// Тип основного блока ПУ по подтипу (байт 7): код 14 - БУПУ, иначе БУПУ+РИП
        /// (коды блоков те же, что в GetCodeTypeDeviceInputLinePU)
        /// </summary>
        public static TypeDeviceInputLineGMPU GetTypeDevicePU()
        {
            return m_Info.nSubTypeDevice == 14 ? TypeDeviceInputLineGMPU.eBUPU : TypeDeviceInputLineGMPU.eBUPURIP;
        }

        /// <summary>
        /// Программа устройства: eMainMagistrator, если номер программы (байт 9) - ehMaster, иначе null
        /// </summary>
        public static TypeDeviceSoft? GetNameTypeDevice()
        {
            if (m_Info.nNumberProgramSoft == (int)FakProgSoft.ehMaster)
                return TypeDeviceSoft.eMainMagistrator;
            return null;
        }
    }

    /// <summary>
    /// Элементы главного окна, в которые пишут данные устройства; окно задает их при создании
    /// </summary>
    public static class Hwnd
    {
        // строка состояния: Items[5] - имя устройства, Items[0] - у ПОСТ
        public static StatusStrip m_StatusStrip;
        // панель кнопок: Items[1..11]
        public static ToolStrip m_ToolStrip;
    }
}
