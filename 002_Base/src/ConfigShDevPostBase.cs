/*
 * Holds the settings of one zone: its type, activity flags, name, assigned sensors, and a map from
 * int keys to Int16 values, with Default restoring a fresh state. AuswahlSensorPost pairs a target
 * number with a name and a single-sensor flag.
 */
using System;
using System.Collections.Generic;

namespace Base
{
    public class ConfigShDevPostBase
    {
        public const int m_nSizeDescription = 24;

        public TypeZone125 m_TypSh;
        public byte m_byteAktiv;
        public string m_strName;
        public byte m_byteAktivManuel;
        public byte m_byteNurEinSensor;

        public int GetSizeDescription()
        {
            return m_nSizeDescription;
        }

        public string GetTextTypSH()
        {
            // Gives a short label for the three zone kinds; eNotUse and any other value give an
            // empty string.
            if (m_TypSh == TypeZone125.eAlarm) return "Охр";
            else if (m_TypSh == TypeZone125.eFire) return "Пож";
            else if (m_TypSh == TypeZone125.eTechnologisch) return "Тех";
            else
                return "";
        }

        public List<CoordSensor> m_Sensor = new List<CoordSensor>();
        public Dictionary<int, Int16> m_ZoneUndBKL = new Dictionary<int, Int16>();

        public ConfigShDevPostBase()
        {
            this.Default();
        }

        /// <summary>
        /// Also run by the constructor. Both collections are cleared rather than replaced, so
        /// references held elsewhere see them empty. The manual and single-sensor flags start at 1,
        /// the active flag at 0.
        /// </summary>
        public void Default()
        {
            m_TypSh = TypeZone125.eNotUse;
            m_byteAktiv = 0;
            m_strName = string.Empty;
            m_Sensor.Clear();

            m_byteAktivManuel = 1;
            m_ZoneUndBKL.Clear();
            m_byteNurEinSensor = 1;
        }

        /// <summary>
        /// True once at least one sensor is assigned.
        /// </summary>
        public bool IsErstelen()
        {
            if (m_Sensor.Count == 0)
                return false;

            return true;
        }
    }

    public class AuswahlSensorPost
    {
        public int m_nZiel;
        public string m_strName;
        public byte m_byteNurEinSensor;

        public AuswahlSensorPost(int nZiel, string strName, byte byteNurEinSensor)
        {
            m_nZiel = nZiel;
            m_strName = strName;
            m_byteNurEinSensor = byteNurEinSensor;
        }
    }
}
