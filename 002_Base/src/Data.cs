/*
 * Builds the in-memory data model for one device family, chosen once by the constructor from a
 * TypeDeviceGM value. Each branch allocates only the arrays and lists that family uses, so every
 * other field stays null, and m_nCountMessage stays 0 where it is not set. Code working with this
 * object must therefore touch only the members set up for its type. Fixed-size arrays are created
 * with default elements. The relay, key, zone-check and POST button lists are pre-filled so they
 * can be indexed at once. GMV2GSM and unknown types get no type-specific storage.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Forms;
using System.IO.Ports;
using System.Management;

namespace Base
{
    internal partial class Data
    {
        #region Insert OtherData
        //Информация устройства.
        InfoDevice DeviceInfo;
        #endregion
        #region Insert OtherData Grand
        //Информация устройства.
        DescriptionTypDevice DescriptionDevice;
        //Этот массив описывает настройку на каждый Sh и семейства параметров к ним.
        TypeShDevice[] byArrayTypeSh;
        //Информация о всех возможных виндах реле с Расиширителями.
        TypeRelayDevice[] byArrayTypeRelay;
        //Информация о всех возможных видах ключей с Расиширителями.
        TypeKeyDevice[] byArrayTypeKey;
        //Информация о зуммерах.
        TypeBreakBeep[] byArrayTypeBeepy;
        //Информация о блоках BLK
        TypeBLK[] byArrayTypeBLK;
        //Настройки входных линий
        TypeDeviceInputLineGMV2[] byArrayTypeDeviceInputLine;
        #endregion
        #region Other GM125
        //Информация о входных линиях (зонах).
        TypeDeviceInputLineGM125[] byArrayTypeDeviceInputLine125;
        //Информация о входных линиях (сенсоры).
        TypeDeviceInputLineGMPU[] byArrayTypeDeviceInputLinePU;
        //Информация о зонах пожарных и охранных
        TypeZoneSecurityOrFireGM125[] aZoneSecurityOrFire;
        #endregion
        #region Insert OtherData GMV2Mag
        //Информация о входных линиях (OutLine).
        TypeDeviceInputLineGMMAG[] byArrayTypeDeviceInputOutLineMAG;
        //Информация о входных линиях (InLine).
        TypeDeviceInputLineGMMAG[] byArrayTypeDeviceInputInLineMAG;
        #endregion
        #region Other Data Post
        //Размер сообщений счетчика событий
        List<int> infoCountDataSave;
        //Состояние охранной и пожарной зоны
        List<ChecksZoneAndSensor> InfoCheckSensorOrZone;
        //Состояние не зафиксированных реле
        List<CInfoAboutRelay> InfoRelay;
        //Состояние не зафиксированных ключей
        List<CInfoAboutKey> InfoKey;
        //Массив времени
        List<String> Time;
        //информация о состаянии шлейфа ПОСТ
        List<InfoShPost> m_aStateSh;
        //текст состояния шлейфа(Зам.,Норм.,Обр., и т.д)
        InfoStateDevice m_TextStateSh;
        //произошло ли щелчек кнопки "+" на клавиатудрной панели
        List<Boolean> m_bClickButton;
        //произошло ли щелчек кнопки "ЗАПР" на клавиатудрной панели
        List<Boolean> m_bClickButtonZugrif;
        //за какое количество щелчков кнопки"+" считает что кнопка  нажата.
        List<int> m_nAnzahlButton;
        #endregion
        #region Other Data
        //определение вида прибора в группе GM-V2
        TypeDeviceGM m_eUnterTypDev;
        //массив групп доступа
        bool[] AccessGroupTm;
        //информация для прибора GM
        string[,] ArrayKeyTm;
        //информация для прибора GM
        string[,] ArrayPortKeyTm;
        //информация для прибора GM
        string[,] ArrayKeyTmIndex;
        //информация для прибора GM
        string[,] ArrayPortKeyTmIndex;
        /// <summary>
        /// In the branches that allocate them, the lengths 240 and 256 equal 8×30 and 8×32, the
        /// element counts of ArrayKeyTm and ArrayPortKeyTm in the Grand branch.
        /// </summary>
        string[] ArrayRepitionKeyTm;
        string[] ArrayPortRepitionKeyTm;
        #endregion
        //разрешить действия.
        bool bNotWrite;
        //Количество сообщений в словаре
        int m_nCountMessage;
        //интерфейс связей.
        Interface Control = new Interface();

        //конструктор базы данных
        public Data(TypeDeviceGM Typ)
        {
            // Each branch tests different TypeDeviceGM values, so exactly one branch runs for any
            // Typ.
            if (Typ == TypeDeviceGM.GMV2Grand ||
                Typ == TypeDeviceGM.GMV3Grand )
            {
                // DescriptionDevice must exist before m_nCountMessage reads
                // DescriptionDevice.NameStateApc.Length at the end of this branch; moving that
                // read above this line would throw a NullReferenceException.
                DescriptionDevice = new DescriptionTypDevice();
                byArrayTypeSh = new TypeShDevice[30];
                byArrayTypeRelay = new TypeRelayDevice[35];
                byArrayTypeKey = new TypeKeyDevice[36];
                byArrayTypeBeepy = new TypeBreakBeep[30];
                byArrayTypeDeviceInputLine = new TypeDeviceInputLineGMV2[33];

                // Each Index array has the same shape as its counterpart, so any [row, column]
                // pair valid in one is valid in the other.
                ArrayKeyTm = new string[8, 30];
                ArrayPortKeyTm = new string[8, 32];
                ArrayKeyTmIndex = new string[8, 30];
                ArrayPortKeyTmIndex = new string[8, 32];
                ArrayRepitionKeyTm = new string[240];
                ArrayPortRepitionKeyTm = new string[256];
                // Four access-group flags, all false until set.
                AccessGroupTm = new bool[4];

                infoCountDataSave = new List<int>();
                infoCountDataSave.Clear();
                Time = new List<string>();
                InfoRelay = new List<CInfoAboutRelay>();
                // InfoRelay and InfoKey get 32 fresh objects each, so indices 0–31 are usable at
                // once. Their lengths are independent of the 35- and 36-slot byArrayTypeRelay and
                // byArrayTypeKey arrays.
                for (int i = 0; i < 32; i++)
                {
                    InfoRelay.Add(new CInfoAboutRelay());
                }
                InfoKey = new List<CInfoAboutKey>();
                for (int i = 0; i < 32; i++)
                {
                    InfoKey.Add(new CInfoAboutKey());
                }

                // Only the Grand, GMLog and GMPOST branches set m_nCountMessage; the other types
                // leave it at 0.
                m_nCountMessage =DescriptionDevice.NameStateApc.Length;
            }
            else if (Typ == TypeDeviceGM.GM125)
            {
                Time = new List<string>();
                DescriptionDevice = new DescriptionTypDevice();
                // GM125 sizes its relay and key arrays at 90 and 120, against 35 and 36 in the
                // Grand, PU and Mag branches.
                byArrayTypeDeviceInputLine125 = new TypeDeviceInputLineGM125[30];
                byArrayTypeRelay = new TypeRelayDevice[90];
                byArrayTypeKey = new TypeKeyDevice[120];
                byArrayTypeSh = new TypeShDevice[30];
                byArrayTypeBeepy = new TypeBreakBeep[30];
                InfoCheckSensorOrZone = new List<ChecksZoneAndSensor>();
                aZoneSecurityOrFire = aZoneSecurityOrFire = new TypeZoneSecurityOrFireGM125[30];
                // The loop runs for i = 0..28, adding 29 entries. Each ChecksZoneAndSensor is
                // passed the same aZoneSecurityOrFire array instance, not a copy of it.
                for (int i = 0; i < 29; i++)
                {
                    InfoCheckSensorOrZone.Add(new ChecksZoneAndSensor(aZoneSecurityOrFire));
                }
            }
            else if (Typ == TypeDeviceGM.GMV2_UpdateSoft )
            {
                // Software update mode needs only the device description; every other field stays
                // null.
                DescriptionDevice = new DescriptionTypDevice();
            }
            else if (Typ == TypeDeviceGM.GMV2_PU ||
                     Typ == TypeDeviceGM.GMV3_PU )
            {
                
                // Here ArrayKeyTm is 8×1 while ArrayKeyTmIndex is 8×30, so a column index valid in
                // one is not valid in the other. ArrayPortKeyTm and ArrayPortKeyTmIndex stay null
                // for PU devices.
                ArrayKeyTm = new string[8, 1];
                ArrayKeyTmIndex = new string[8, 30];
                ArrayRepitionKeyTm = new string[240];
                ArrayPortRepitionKeyTm = new string[256];
                Time = new List<string>();

                DescriptionDevice = new DescriptionTypDevice();
                byArrayTypeRelay = new TypeRelayDevice[35];
                byArrayTypeKey = new TypeKeyDevice[36];
                // PU devices use the sensor input-line array (32 slots) rather than the Grand or
                // GM125 input-line arrays.
                byArrayTypeDeviceInputLinePU = new TypeDeviceInputLineGMPU[32];
                InfoRelay = new List<CInfoAboutRelay>();
                for (int i = 0; i < 32; i++)
                {
                    InfoRelay.Add(new CInfoAboutRelay());
                }
                InfoKey = new List<CInfoAboutKey>();
                for (int i = 0; i < 32; i++)
                {
                    InfoKey.Add(new CInfoAboutKey());
                }
            }
            else if (Typ == TypeDeviceGM.GMV2Mag  ||
                     Typ == TypeDeviceGM.GMV3Mag )
            {
                // Mag allocates ArrayPortKeyTm but neither ArrayPortKeyTmIndex nor
                // ArrayPortRepitionKeyTm, which stay null.
                ArrayKeyTm = new string[8, 30];
                ArrayPortKeyTm = new string[8, 32];
                ArrayKeyTmIndex = new string[8, 30];
                ArrayRepitionKeyTm = new string[240];
                byArrayTypeDeviceInputOutLineMAG = new TypeDeviceInputLineGMMAG[32];
                byArrayTypeDeviceInputInLineMAG = new TypeDeviceInputLineGMMAG[30];

                DescriptionDevice = new DescriptionTypDevice();
                byArrayTypeRelay = new TypeRelayDevice[35];
                byArrayTypeKey = new TypeKeyDevice[36];
                byArrayTypeBeepy = new TypeBreakBeep[30];
                // Only the Mag branch allocates byArrayTypeBLK.
                byArrayTypeBLK = new TypeBLK[30];

                Time = new List<string>();
                InfoRelay = new List<CInfoAboutRelay>();
                // Mag pre-fills 62 relay and 62 key entries, against 32 in the Grand and PU
                // branches.
                for (int i = 0; i < 62; i++)
                {
                    InfoRelay.Add(new CInfoAboutRelay());
                }
                InfoKey = new List<CInfoAboutKey>();
                for (int i = 0; i < 62; i++)
                {
                    InfoKey.Add(new CInfoAboutKey());
                }
            }
            else if (Typ == TypeDeviceGM.GMLog )
            {
                Time = new List<string>();
                DescriptionDevice = new DescriptionTypDevice();
                // GMLog allocates only the time list and the description, and it takes the message
                // count from the description.
                m_nCountMessage = DescriptionDevice.NameStateApc.Length;
            }
            else if (Typ == TypeDeviceGM.GMPOST)
            {
                Time = new List<string>();
                DescriptionDevice = new DescriptionTypDevice();
                m_nCountMessage = DescriptionDevice.NameStateApc.Length;

                // m_aStateSh starts empty, unlike the button lists below, so entries must be added
                // before it is indexed.
                m_aStateSh = new List<InfoShPost>();
                m_TextStateSh = new InfoStateDevice();
                m_bClickButton = new List<bool>();
                // Thirty slots, each starting unclicked.
                for (int i = 0; i < 30;i++)
                {
                    m_bClickButton.Add(false);
                }
                m_bClickButtonZugrif = new List<bool>();
                for (int i = 0; i < 30; i++)
                {
                    m_bClickButtonZugrif.Add(false);
                }
                
                m_nAnzahlButton = new List<int>();
                for (int i = 0; i < 30; i++)
                {
                    // All 30 thresholds start at 2.
                    m_nAnzahlButton.Add(2);
                }

                // GMPOST is the only branch that assigns m_eUnterTypDev. It starts as
                // Unidentified.
                m_eUnterTypDev = TypeDeviceGM.Unidentified;
            }
            else if (Typ == TypeDeviceGM.GMV2GSM )
            {
                
            }
            else
            {
                // An unrecognised type only shows this box. The constructor still returns
                // normally, leaving every type-specific field null, so later access to them
                // throws.
                MessageBox.Show("Не задан тип программы!!!", "",
                         MessageBoxButtons.OK, MessageBoxIcon.Hand);
                
            }
        }
    }
}
