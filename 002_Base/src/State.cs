/*
 * Process-wide static flags, counters and offsets shared between forms, threads and helpers such
 * as CXModem, which reads lShowRecord. Many flags come in pairs with a Delay companion.
 * ResetDefaultState returns most values to their starting state. The path, the lock object, the
 * per-device offsets, the GSM/MAG offsets, m_nMaxRowsSaveOrLoadConfig and TypeLine keep their
 * values through it.
 */
using System;
using System.Windows.Forms;

namespace Base
{
    public struct State
    {
        public static string strPath_Direct;
        public static object m_lockerButtonClik = new Object();
        public static bool m_bButtonClik = false;
        public static bool m_bButtonClikDelay = false;

        public static bool m_bGetStateDevice = false;
        public static bool m_bGetStateDeviceDelay = false;

        public static bool m_bGetIndiDeviceGM = false;
        public static bool m_bGetIndiDeviceGMDelay = false;

        public static bool bGetInfoSystem = false;
        public static bool bGetInfoSystemDelay = false;

        public static bool bUpdateInfoOnForm = false;
        public static bool bClearCrc = false;
        public static bool bAesSet = false;
        public static bool bAesSetLoad = false;
        public static bool bFindDeviceAtClear = false;
        public static bool bActiveLoad = false;
        public static bool bStartLoad = false;
        public static bool bReset = false;
        /// <summary>
        /// This is the one flag whose start value, and value after a reset, is true.
        /// </summary>
        public static bool bMaster = true;
        public static bool bCloseConnect = false;
        public static int nIndexData = 0;
        public static int nIndexSpedPorta = 0;
        public static bool bAccessCloseThread = true;
        public static bool bSetTimeDevice = false;
        public static bool bCloseDlgTime = false;
        public static bool bReadLog = false;
        public static bool bReadLogDelay = false;
        public static bool bTransledLog = false;
        public static bool bDefaultConfig = false;
        public static bool bSaveConfigReg = false;
        public static bool bLoadConfig = false;
        public static bool bLoadConfigDelay = false;
        public static bool bSaveConfig = false;
        public static bool bSaveConfigDelay = false;
        public static bool bLoadKeyTM = false;
        public static bool bLoadKeyTMDelay = false;
        public static bool bStopLoadKeyTM = false;
        public static bool bSaveKeyTM = false;
        public static bool bDeleteKeyTM = false;
        public static bool bGetKeyFromDevice = false;
        public static bool bGetKeyFromBPODevice = false;
        public static bool btMatches = false;
        public static bool bMessageError = false;
        public static bool bResstDevice = false;
        public static bool bSetNumberSh = false;
        public static bool bSaveFullConfig = false;
        public static bool bSaveBPO = false;
        public static bool bSaveBPOTM = false;
        public static bool bLoadInfoAboutAllD = false;
        public static bool bGetInfoSystemNoRead = false;
        public static bool bNotClearBuffer = false;
        public static bool bSchowDlgFrage = false;

        /// <summary>
        /// One entry for each of eight positions; ResetDefaultState clears all eight.
        /// </summary>
        public static bool[] bAllowManagementThroughGSM = new bool[8];

        public static int nNumberSh = 0;
        public static int nNumberImemTM = 0;
        public static int offsetForSaveKey = 0;

        public static int nCountRelayOut = 0;
        public static int nCountKeyOut = 0;

        public static long lAdrressRecord = 0;
        /// <summary>
        /// CXModem treats this as the number of blocks already sent and multiplies it by the block
        /// size to compare with the file length.
        /// </summary>
        public static long lShowRecord = 0;

        public static int nIndexDevice125 = 0;
        public static int lIndexSensor125 = 0;

        public static int nSaveOldStateIndexDevice125 = 0;
        public static bool bGMSetManeDevise = false;
        public static int nSaveOldStateIndexSensor125 = 0;
        /// <summary>
        /// Saved copies of the index and address values; the reset zeroes them together with the
        /// live values.
        /// </summary>
        public static long lSaveOldStateAdrressRecord = 0;

        /// <summary>
        /// Fixed offsets per device family; ResetDefaultState never changes them.
        /// </summary>
        public static ushort usOffsetForShReleay125 = 8;
        public static ushort usOffsetForShKey125 = 10;

        public static ushort usOffsetForShReleayPU = 10;
        public static ushort usOffsetForShKeyPU = 17;

        public static ushort usOffsetForShReleayMAG = 12;
        public static ushort usOffsetForShKeyMAG = 17;

        public static ushort usOffsetForShReleayGM = 11;
        public static ushort usOffsetForShKeyGM = 14;

        /// <summary>
        /// These offsets and TypeLine are not touched by ResetDefaultState, so they carry over
        /// across resets.
        /// </summary>
        public static int m_nMaxRowsSaveOrLoadConfig = 0;

        public static int m_nOffsetIndexDeviseGSMV3 = 0;
        public static int m_nOffsetCountSettingGSMV3 = 0;

        public static int m_nOffsetIndexMenuMAGV3 = 0;

        public static TypeMAGLine TypeLine = TypeMAGLine.eUndefined;

        public static TypeDeviceGM TypeDev = TypeDeviceGM.Unidentified;

        public static bool bOpenWindow = false;
        public static DateTime m_dt = new DateTime();

        /// <summary>
        /// The Typ argument only decides whether nIndexSpedPorta survives. TypeDev is set to
        /// Unidentified whatever Typ is.
        /// </summary>
        public static void ResetDefaultState(TypeDeviceGM Typ)
        {
            m_bGetStateDevice = false;
            m_bGetStateDeviceDelay = false;

            m_bGetIndiDeviceGM = false;
            m_bGetIndiDeviceGMDelay = false;

            m_bButtonClik = false;
            m_bButtonClikDelay = false;

            bGetInfoSystem = false;
            bGetInfoSystemDelay = false;

            bUpdateInfoOnForm = false;
            bClearCrc = false;
            bAesSet = false;
            bAesSetLoad = false;
            bFindDeviceAtClear = false;
            bActiveLoad = false;
            bStartLoad = false;
            bReset = false;
            // Reset to true to match its declared start value.
            bMaster = true;
            bCloseConnect = false;
            nIndexData = 0;

            switch (Typ)
            {
                // For GMV3Grand and GMLog the port speed index is kept; every other device type
                // returns it to 0.
                case TypeDeviceGM.GMV3Grand: break;
                case TypeDeviceGM.GMLog: break;
                default: nIndexSpedPorta = 0; break;
            }   
            
            bAccessCloseThread = true;
            bSetTimeDevice = false;
            bCloseDlgTime = false;
            bReadLog = false;
            bReadLogDelay = false;
            bTransledLog = false;

            bDefaultConfig = false;

            bSaveConfigReg = false;
            bLoadConfig = false;
            bLoadConfigDelay = false;
            bSaveConfig = false; 
            bSaveConfigDelay = false;

            bLoadKeyTM = false;
            bLoadKeyTMDelay = false;
            bStopLoadKeyTM = false;
            bSaveKeyTM = false;
            bDeleteKeyTM = false;
            bGetKeyFromDevice = false;
            bGetKeyFromBPODevice = false;
           

            btMatches = false;
            bMessageError = false;
            bResstDevice = false;

            bSetNumberSh = false;
            bSaveFullConfig = false;
            bSaveBPO = false;
            bSaveBPOTM = false;

            bLoadInfoAboutAllD = false;
            
            bGetInfoSystemNoRead = false;

            bNotClearBuffer = false;

            bSchowDlgFrage = false;

            // Clears all eight entries; the bound matches the array size set at declaration.
            for (int i = 0; i < 8; i++)
            {
                bAllowManagementThroughGSM[i] = false;
            }

            nNumberSh = 0;
            nNumberImemTM = 0;
            offsetForSaveKey = 0;

            nCountRelayOut = 0;
            nCountKeyOut = 0;

            lAdrressRecord = 0;
            // Zeroing lShowRecord restarts the position CXModem measures progress against.
            lShowRecord = 0;

            nIndexDevice125 = 0;
            lIndexSensor125 = 0;


            TypeDev = TypeDeviceGM.Unidentified;

            nSaveOldStateIndexDevice125 = 0;
            nSaveOldStateIndexSensor125 = 0;
            lSaveOldStateAdrressRecord = 0;

            bGMSetManeDevise = false;

            bOpenWindow = false;
            // Unlike the declared default, the reset stamps the current time.
            m_dt = DateTime.Now;
        }
    }
}
