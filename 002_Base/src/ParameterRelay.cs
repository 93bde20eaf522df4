namespace Base
{
    /// <summary>
    /// Настройки одного реле блока: тип, строка типа в таблице, уровень, задержка, значение и
    /// привязка к зонам (1 - зона привязана, 0 - нет)
    /// </summary>
    public class ParameterRelay
    {
        public TypeRelayDevice Relay;
        public int nIndex;
        public bool bUpLevel;
        public uint uDelay;
        public uint uValue;
        // до 32 зон: блок передает их четырьмя байтами по 8
        public int[] CheckZone;

        /// <summary>
        /// Typ - прибор, к которому относится реле; зоны начальные значения задает вызывающий
        /// </summary>
        public ParameterRelay(TypeDeviceGM Typ)
        {
            CheckZone = new int[32];
        }

        /// <summary>
        /// Снять привязку реле ко всем зонам
        /// </summary>
        public void ResetZoneRelay()
        {
            for (int i = 0; i < CheckZone.Length; i++)
                CheckZone[i] = 0;
        }
    }

    /// <summary>
    /// Настройки одного ключа блока: тип, строка типа в таблице, уровень и привязка к зонам
    /// </summary>
    public class ParameterKey
    {
        public TypeKeyDevice Key;
        public int nIndex;
        public bool bUpLevel;
        public int[] CheckZone = new int[32];
    }
}
