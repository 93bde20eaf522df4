/*
 * Holds the program's settings in static fields, so every part of the program reads and writes one
 * shared copy. Each public Set, Get or Is method goes through a matching property to its backing
 * field. No instance carries state of its own. ResetParameter writes fixed values over the
 * settings, and GetNameTypeText turns the stored program type into a label taken from
 * DescriptionTypDevice.NameUser.
 */
using System;

namespace Base
{
	public class CSettingProgramm
	{
		/// <summary>
		/// The startup delay is "40" and enabled. ResetParameter puts "0" and false here instead,
		/// so a reset does not bring back the startup delay.
		/// </summary>
		private static string _strDelayTime = "40";
		private static bool   _bSetDelayTime = true;
		private static TypeProgramm _eUser = TypeProgramm.m_User;
		private static TypeDeviceGM _eTypeDevice = TypeDeviceGM.Unidentified;
		private static bool _bShowAllPort = false;
		private static bool _bShowListAdapter = false;
		private static bool _bSaveReciveData = false;
		private static bool _bSaveKonfig = false;
		private static bool _bUpdateSoft = false;
		private static bool _bVisibleLogGM = false;
		private static bool _bVisibleLogGMPU = false;
		private static bool _bVisibleLogGMMAG = false;
		private static string _strPathFileUpdate = string.Empty;
		private static string _strVersionProgramm = "0.0.0.0";
		private static string _strNameProgramm    = string.Empty;
		private static string _strHwndProgramm    = string.Empty;
		private static string _strProductName     = string.Empty;
		private static bool _bBlockMessage        = false;
		/// <summary>
		/// The OS version is the only setting declared as an auto-property and not a plain field.
		/// It is written only through SetOSVersion, and ResetParameter does not touch it.
		/// </summary>
		private static OperatingSystem _OSVersion { get; set; }

		/// <summary>
		/// Writes fixed values into every setting except the OS version. The user type and device
		/// type go back to their startup values. The delay does not: it becomes "0" and is switched
		/// off.
		/// </summary>
		public static void ResetParameter()
		{
			strDelayTime = "0";
			bSetDelayTime = false;
			
			User = TypeProgramm.m_User;
			eTypeDevice = TypeDeviceGM.Unidentified;
			bShowAllPort = false;
			bShowListAdapter = false;
			bSaveReciveData = false;
			bSaveKonfig = false;
			bUpdateSoft = false;
			bVisibleLogGM = false;
			bVisibleLogGMPU = false;
			bVisibleLogGMMAG = false;
			strPathFileUpdate = string.Empty;
			strVersionProgramm = "0.0.0.0";
			strNameProgramm    = string.Empty;
			strHwndProgramm    = string.Empty;
			strProductName     = string.Empty;
			bBlockMessage = false;
		}
		/// <summary>
		/// Each line assigns a static property from its own backing field, so constructing an
		/// instance changes no setting. All members are static, so an instance only gives access to
		/// the same shared values.
		/// </summary>
		public CSettingProgramm()
		{
			strDelayTime = _strDelayTime;
			bSetDelayTime = _bSetDelayTime;
			bShowAllPort = _bShowAllPort;
			bSaveReciveData = _bSaveReciveData;
			bSaveKonfig = _bSaveKonfig;
			bUpdateSoft = _bUpdateSoft;
			bVisibleLogGM = _bVisibleLogGM;
			bVisibleLogGMPU = _bVisibleLogGMPU;
			bVisibleLogGMMAG = _bVisibleLogGMMAG;
			User = _eUser;
			eTypeDevice = _eTypeDevice;
			bShowListAdapter = _bShowListAdapter;
			strPathFileUpdate = _strPathFileUpdate;
			strVersionProgramm = _strVersionProgramm;
			strNameProgramm = _strNameProgramm;
			strHwndProgramm = _strHwndProgramm;
			strProductName = _strProductName;
			bBlockMessage = _bBlockMessage;
			
			G_OSVersion = _OSVersion;
		}
		private static OperatingSystem G_OSVersion
		{
			get
			{
				return _OSVersion;
			}
			set
			{
				_OSVersion = value;
			}
		}
		private static bool bVisibleLogGMMAG
		{
			get
			{
				return _bVisibleLogGMMAG;
			}
			set
			{
				_bVisibleLogGMMAG = value;
			}
		}
		private static bool bVisibleLogGMPU
		{
			get
			{
				return _bVisibleLogGMPU;
			}
			set
			{
				_bVisibleLogGMPU = value;
			}
		}
		private static bool bVisibleLogGM
		{
			get
			{
				return _bVisibleLogGM;
			}
			set
			{
				_bVisibleLogGM = value;
			}
		}
		
		
		private static bool bUpdateSoft
		{
			get
			{
				return _bUpdateSoft;
			}
			set
			{
				_bUpdateSoft = value;
			}
		}
		private static bool bSaveReciveData
		{
			get
			{
				return _bSaveReciveData;
			}
			set
			{
				_bSaveReciveData = value;
			}
		}
		private static bool bSaveKonfig
		{
			get
			{
				return _bSaveKonfig;
			}
			set
			{
				_bSaveKonfig = value;
			}
		}
		private static TypeDeviceGM eTypeDevice
		{
			get
			{
				return _eTypeDevice;
			}
			set
			{
				_eTypeDevice = value;
			}
		}
		private static string  strProductName
		{
			get
			{
				return _strProductName;
			}
			set
			{
				_strProductName = value;
			}
		}
		private static string  strHwndProgramm
		{
			get
			{
				return _strHwndProgramm;
			}
			set
			{
				_strHwndProgramm = value;
			}
		}
		private static string  strNameProgramm
		{
			get
			{
				return _strNameProgramm;
			}
			set
			{
				_strNameProgramm = value;
			}
		}
		private static string strVersionProgramm
		{
			get
			{
				return _strVersionProgramm;
			}
			set
			{
				_strVersionProgramm = value;
			}
		}
		/// <summary>
		/// Only the four delay and list-visibility properties are public. Interface.ShowListComPort
		/// reads bShowListAdapter directly, while the other settings are reachable only through the
		/// Set/Get methods below.
		/// </summary>
		public static string strDelayTime
		{
			get
			{
				return _strDelayTime;
			}
			set
			{
				_strDelayTime = value;
			}
		}
		public static bool bSetDelayTime
		{
			get
			{
				return _bSetDelayTime;
			}
			set
			{
				_bSetDelayTime = value;
			}
		}
		public static bool bShowAllPort
		{
			get
			{
				return _bShowAllPort;
			}
			set
			{
				_bShowAllPort = value;
			}
		}
		public static bool bShowListAdapter
		{
			get
			{
				return _bShowListAdapter;
			}
			set
			{
				_bShowListAdapter = value;
			}
		}
		private static TypeProgramm User
		{
			get
			{
				return _eUser;
			}
			set
			{
				_eUser = value;
			}
		}
		private static string strPathFileUpdate
		{
			get
			{
				return _strPathFileUpdate;
			}
			set
			{
				_strPathFileUpdate = value;
			}
		}
		private static bool bBlockMessage
		{
			get
			{
				return _bBlockMessage;
			}
			set
			{
				_bBlockMessage = value;
			}
		}
		public static void SetOSVersion(OperatingSystem OSVersion)
		{
			G_OSVersion = OSVersion;
		}
		/// <summary>
		/// Returns 0 for every call, whatever the settings hold.
		/// </summary>
		public static int GetOffsetHightMainForm()
		{
			return 0;
		}
		public static void SetBlockMessage(bool bVisible)
		{
			bBlockMessage = bVisible;
		}
		public static bool IsBlockMessage()
		{
			return bBlockMessage;
		}
		public static void SetVisibleLogGMMAG(bool bVisible)
		{
			bVisibleLogGMMAG = bVisible;
		}
		public static bool IsVisibleLogGMMAG()
		{
			return bVisibleLogGMMAG;
		}
		public static void SetVisibleLogGMPU(bool bVisible)
		{
			bVisibleLogGMPU = bVisible;
		}
		public static bool IsVisibleLogGMPU()
		{
			return bVisibleLogGMPU;
		}
		public static void SetVisibleLogGM(bool bVisible)
		{
			bVisibleLogGM = bVisible;
		}
		public static bool IsVisibleLogGM()
		{
			return bVisibleLogGM;
		}
		
		
		/// <summary>
		/// Called with no argument, this turns the update flag on.
		/// </summary>
		public static void SetUpdateSoft(bool bUpdate = true)
		{
			bUpdateSoft = bUpdate;
		}
		public static bool GetUpdateSoft()
		{
			return bUpdateSoft;
		}
		public static void SetTypeDeviceUpdate(TypeDeviceGM type)
		{
			eTypeDevice = type;
		}
		public static TypeDeviceGM GetTypeDeviceUpdate()
		{
			return eTypeDevice;
		}
		public static void SetProductName(string strName)
		{
			strProductName = strName;
		}
		public static string GetProductName()
		{
			return strProductName;
		}
		/// <summary>
		/// A null or empty handle is stored as "0", so GetHwndProgramm later yields 0 for it.
		/// </summary>
		public static void SetHwndProgramm(string strName)
		{
			if(!string.IsNullOrEmpty(strName)){
				strHwndProgramm = strName;
			}
			else {
				strHwndProgramm = "0";
			}
		}
		/// <summary>
		/// Parses the stored string with Convert.ToInt32. For example, "1234" gives 1234. An empty
		/// value (at startup or after a reset) gives 0 without parsing. A non-numeric string throws
		/// FormatException, and a value outside the int range throws OverflowException.
		/// </summary>
		public static int GetHwndProgramm()
		{
			return string.IsNullOrEmpty(strHwndProgramm) ? 0 : Convert.ToInt32(strHwndProgramm);
		}
		public static void SetVersionProgramm(string strName)
		{
			strVersionProgramm = strName;
		}
		public static string GetVersionProgramm()
		{
			return strVersionProgramm;
		}
		public static void SetNameProgramm(string strName)
		{
			strNameProgramm = strName;
		}
		public static string GetNameProgramm()
		{
			return strNameProgramm;
		}
		public static void SetTypeProgram(TypeProgramm Typ)
		{
			User = Typ;
		}
		public static TypeProgramm GetTypeProgram()
		{
			return User;
		}
		public static string GetPathUpdate()
		{
			return strPathFileUpdate;
		}
		public static void SetPathUpdate(string str)
		{
			strPathFileUpdate = str;
		}
		public static bool IsSaveReciveDataInFile()
		{
			return bSaveReciveData;
		}
		public static void SetReciveDataInFile(bool bState)
		{
			bSaveReciveData = bState;
		}
		public static bool IsSaveKonfigInFile()
		{
			return bSaveKonfig;
		}
		public static void SetKonfigInFile(bool bState)
		{
			bSaveKonfig = bState;
		}
		
		/// <summary>
		/// Maps the program type to a label: m_Reg gives NameUser[1], m_Developer gives [2] and
		/// m_Debug gives [3]. For m_User the result is an empty string, unless bSetting is true, in
		/// which case it is NameUser[4]. Any other type keeps the default NameUser[0]. For example,
		/// m_User with bSetting false returns "".
		/// </summary>
		public static string GetNameTypeText(bool bSetting = false)
		{
			string strTyp = DescriptionTypDevice.NameUser[0];
			if(GetTypeProgram() == TypeProgramm.m_Reg) {
				strTyp = DescriptionTypDevice.NameUser[1];
			}
			else if(GetTypeProgram() == TypeProgramm.m_Developer) {
				strTyp = DescriptionTypDevice.NameUser[2];
			}
			else if(GetTypeProgram() == TypeProgramm.m_Debug) {
				strTyp = DescriptionTypDevice.NameUser[3];
			}
			else if(GetTypeProgram() == TypeProgramm.m_User) {
				strTyp = string.Empty;
				if(bSetting) {
					strTyp = DescriptionTypDevice.NameUser[4];
				}
			}
			return strTyp;
		}
	}
}
