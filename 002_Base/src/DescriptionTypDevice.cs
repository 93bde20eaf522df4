namespace Base
{
    /// <summary>
    /// Названия устройств и их параметров
    /// </summary>
    public class DescriptionTypDevice
    {
        /// <summary>
        /// Уровень пользователя программы (TypeProgramm); 4 - пользователь в настройках
        /// </summary>
        public static string[] NameUser = { "Пользователь", "Зарегистрированный", "Разработчик", "Отладка", "Пользователь" };

        /// <summary>
        /// Типы датчиков (TypeSensorGM125); последний - не используется
        /// </summary>
        public string[] NameSensor = { "Дымовой", "Ручной", "Тепловой", "СМК", "Охранный информационный", "Охранный звуковой", "Не используется" };
    }
}
