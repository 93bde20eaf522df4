using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// Состояние одного ШС системы ПОСТ. Начальные значения - те, что задает ResetStateSh
    /// </summary>
    public class InfoShPost
    {
        public TypeZone125 m_TypSh = TypeZone125.eNotUse;
        // выдавать ли номера сработавших извещателей в GetIndSh
        public bool m_bGetNummerSensor = true;
        public IndPost m_eIndPost = IndPost.eIND_Def;
        public StateSh m_StateSh = StateSh.eNormal;
        // номера сработавших извещателей
        public Dictionary<int, int> m_nNummerSensor = new Dictionary<int, int>();
    }

    /// <summary>
    /// Сводное состояние прибора ПОСТ для отчета: пожар, тревога, технологические, АКБ, сеть 220,
    /// автоматика и пуск. DATA задает части сводки по ШС, а ответы 0xAB, 0x8A и события 0x86/0x87
    /// передает целиком: разбор их байтов в коде не описан, поэтому ответ хранится как пришел.
    /// </summary>
    public class InfoStateDevice
    {
        private StateSh m_Fire = StateSh.eNormal;
        private StateSh m_Alarm = StateSh.eNormal;
        private StateSh m_Tech = StateSh.eNormal;
        private StateAkm m_Akm = StateAkm.eNormal;
        private State220 m_220 = State220.eNormal;
        private StateAutomaticPu m_Automatic = StateAutomaticPu.eAus;
        private StateStartPu m_StartPu = StateStartPu.eNotProhibited;
        // последний ответ прибора, переданный в сводку
        private byte[] m_byReply;

        public void SetKey(byte[] byArray) { SetReply(byArray); }

        /// <summary>
        /// TypeDevice - основной прибор, TypeUnit - его блок, bInd - ответ индикации (0xAB), а не состояния (0x8A)
        /// </summary>
        public void SetFire(byte[] byArray, TypeDeviceGM TypeDevice, TypeDeviceGM TypeUnit, bool bInd) { SetReply(byArray); }
        public void SetFire(StateSh state) { m_Fire = state; }
        public StateSh GetFire() { return m_Fire; }

        public void SetAlarm(byte[] byArray) { SetReply(byArray); }
        public void SetAlarm(StateSh state) { m_Alarm = state; }

        public void SetTech(byte[] byArray) { SetReply(byArray); }
        public void SetTech(StateSh state) { m_Tech = state; }

        public void SetAkm(byte[] byArray) { SetReply(byArray); }
        public void SetAkm(StateAkm state) { m_Akm = state; }

        public void Set220(byte[] byArray) { SetReply(byArray); }
        public void Set220(State220 state) { m_220 = state; }

        public void SetAutomatic(byte[] byArray) { SetReply(byArray); }
        public void SetAutomatic(StateAutomaticPu state) { m_Automatic = state; }

        public void SetStartPu(StateStartPu state) { m_StartPu = state; }

        private void SetReply(byte[] byArray)
        {
            m_byReply = (byte[])byArray.Clone();
        }
    }
}
