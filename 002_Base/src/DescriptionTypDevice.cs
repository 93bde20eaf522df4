using System.Drawing;

namespace Base
{
    /// <summary>
    /// Названия устройств и их параметров. Тексты, которые код сравнивает или записывает обратно,
    /// взяты так, как их пишет код; где код текста не дает, стоит номер записи. Последняя запись
    /// таблиц блоков и каналов - "не используется". Длина таблицы - по наибольшему индексу в коде.
    /// </summary>
    public class DescriptionTypDevice
    {
        /// <summary>
        /// Уровень пользователя программы (TypeProgramm); 4 - пользователь в настройках
        /// </summary>
        public static string[] NameUser = { "Пользователь", "Зарегистрированный", "Разработчик", "Отладка", "Пользователь" };

        /// <summary>
        /// Имя устройства в строке состояния, индекс - NumberDeviceDescription; к eGMSH и
        /// eGMSH56000 код дописывает количество ШС
        /// </summary>
        public static string[] NameDevice =
        {
            "Прибор 0, ШС ", "Прибор 1, ШС ", "Прибор 2", "Прибор 3", "Прибор 4", "Прибор 5",
            "Прибор 6", "Прибор 7", "Прибор 8", "Прибор 9", "Прибор 10"
        };

        /// <summary>
        /// Блоки ПУ по коду блока: 7, 1, 14, 10, 9, 13, 15 (индексы 0..6), последний - не используется
        /// </summary>
        public static string[] NameTypeDevicePU =
        {
            "Клавиатура", "БУПУ+РИП", "БУПУ", "Блок Ключей", "Блок Реле", "Блок Автодозвона", "CA+LAN", "Не используется"
        };

        /// <summary>
        /// Модули реле: имя - две буквы и число реле (GetCountRelayFromString); 3 - нет модуля
        /// </summary>
        public static string[] NameRelayModule = { "PM4", "PM8", "PM16", "Не используется" };

        /// <summary>
        /// Каналы автодозвона: коды 2, 1, 3 (индексы 0..2), последний - код 0
        /// </summary>
        public static string[] NameKanalDeviceAutamaticCall = { "Канал 0", "Канал 1", "Канал 2", "Не используется" };

        /// <summary>
        /// Ключи ini-файла: настройки прибора, ШС, реле, ключей, ШС Апц
        /// </summary>
        public string[] SetingDevice = Labels("Param", 3);
        public string[] NameSetingSH = Labels("Param", 15);
        public string[] NameSetingRelay = Labels("Param", 4);
        public string[] NameSetingKey = Labels("Param", 2);
        public string[] NameSetingSHApc = Labels("Param", 16);

        /// <summary>
        /// Имена ключей Апц; старые имена из файлов заменяются новыми с тем же индексом
        /// </summary>
        public string[] OldNameKey = Labels("Ключ ", 8);
        public string[] NameKey = Labels("Ключ ", 8);

        /// <summary>
        /// Блоки на линиях МАГ: клавиатура, БУПУ+РИП, БУПУ, ключи, реле, автодозвон, ГрандМАГ,
        /// CA+LAN, ПУ, клавиатура ГМ, клавиатура ПУ (коды 6, 1, 14, 10, 9, 13, 0, 15, 1, 6, 7),
        /// 11 - МАГ V3 на месте 0; последний - не используется
        /// </summary>
        public string[] NameTypeDeviceMAG =
        {
            "Блок клавиатуры", "БУПУ+РИП", "БУПУ", "Блок Ключей", "Блок Реле", "Блок Автодозвона", "Блок 6",
            "CA+LAN", "Блок 8", "Блок 9", "Клавиатура", "Блок 11", "Не используется"
        };

        /// <summary>
        /// Типы датчиков (TypeSensorGM125); последний - не используется
        /// </summary>
        public string[] NameSensor = { "Дымовой", "Ручной", "Тепловой", "СМК", "Охранный информационный", "Охранный звуковой", "Не используется" };

        /// <summary>
        /// События по коду (байт 7 записи журнала), коды до 98. Длина NameStateApc - число
        /// сообщений. Тексты, которые сравнивает DATA, стоят на местах 51..54: код их номеров не дает
        /// </summary>
        public string[] NameStateApc = Events(new string[] { "ВКЛ", "-АКК", "+АКК", "ЧАСЫ" });
        public string[] NameState = Events(null);
        public string[] NameState125Post = Events(null);
        public string[] NameStateKurz125Post = Events(null);
        public string[] NameStateGMPost = Events(null);
        public string[] NameStateKurzGMPost = Events(null);

        /// <summary>
        /// Тактика ШС по коду (CorectIndex): 0 - охранный, 1 - пожарный, 2..254 - технологический, 255 - не используется
        /// </summary>
        public string[] NameTactik = { "Охранный", "Пожарный", "Технологический", "Не используется" };

        /// <summary>
        /// Выход зуммера: m_In, m_No, m_Yes
        /// </summary>
        public string[] NameOutBeep = { "ВНУТ", "НЕТ", "Тип 2" };

        /// <summary>
        /// Блокировка (TypeBLK): m_Fire, m_No, m_Yes
        /// </summary>
        public string[] NameBlockDevice = Labels("Тип ", 3);

        /// <summary>
        /// Имена по умолчанию для ключей и реле прибора (36 ключей, 35 реле) и тексты окна О программе
        /// </summary>
        public string[] DefaultKey = Labels("Ключ ", 36);
        public string[] Description = Labels("Описание ", 1);
        public string[] NameLogicRelay = Labels("Реле ", 35);
        public string[] NameReley = Labels("Реле ", 35);

        /// <summary>
        /// Цвет ШС: охранный, пожарный, технологический, не используется, запасной
        /// </summary>
        public Color[] clrSh = { Color.LightGreen, Color.LightCoral, Color.LightSkyBlue, Color.LightGray, Color.White };

        public int GetCountRelayName()
        {
            return NameReley.Length;
        }

        private static string[] Labels(string strName, int nCount)
        {
            string[] aName = new string[nCount];
            for (int i = 0; i < nCount; i++)
                aName[i] = strName + i.ToString();
            return aName;
        }

        private static string[] Events(string[] aText)
        {
            string[] aName = Labels("Событие ", 99);
            if (aText != null)
                aText.CopyTo(aName, 51);
            return aName;
        }
    }
}
