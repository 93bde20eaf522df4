/*
 * Syncs a serial device's LatencyTimer registry value with the configured delay. Call
 * SetNameDevice first: it builds the "Device Parameters" key path under the Enum tree of
 * ControlSet001, 002 and 003 in HKLM and stores the expected port name. UpdateTimeDelay then calls
 * ReadKey, which loads each control set's LatencyTimer only when its PortName matches. After that
 * it calls SaveKey, which writes the delay from CSettingProgramm wherever a loaded value differs.
 * The paths and loaded strings are instance state carried between these calls.
 */
using Microsoft.Win32;
using System;
using System.Security.AccessControl;
using System.Windows.Forms;

namespace Base
{
    class CRegEdit
    {
        private string m_strPathKey1 = @"SYSTEM\ControlSet001\Enum\";
        private string m_strPathKey2 = @"SYSTEM\ControlSet002\Enum\";
        private string m_strPathKey3 = @"SYSTEM\ControlSet003\Enum\";
        private string m_TimeDelay = "20";
        private string m_loadString;
        private string m_loadString1;
        private string m_loadString2;
        private string m_loadNamePort;
        private string m_NamePorta;
        TypeProgramm m_User;

        public CRegEdit(TypeProgramm User)
        {
            m_User = User;
        }
        /// <summary>
        /// SetNameDevice appends to the paths, so they are reset first. Without this, a second
        /// device would be appended after the first one's suffix.
        /// </summary>
        private void Clear()
        {
            m_strPathKey1 = @"SYSTEM\ControlSet001\Enum\";
            m_strPathKey2 = @"SYSTEM\ControlSet002\Enum\";
            m_strPathKey3 = @"SYSTEM\ControlSet003\Enum\";
            m_NamePorta = null;
            m_loadString = m_loadString1 = m_loadString2 = null;
        }
        public void SetNameDevice(string str, string NamePorta)
        {
            Clear();
            // For str "ABC\0000" this gives "SYSTEM\ControlSet001\Enum\ABC\0000\Device
            // Parameters".
            m_strPathKey1 = m_strPathKey1 + str + @"\Device Parameters";
            m_strPathKey2 = m_strPathKey2 + str + @"\Device Parameters";
            m_strPathKey3 = m_strPathKey3 + str + @"\Device Parameters";
            m_NamePorta = NamePorta;
        }
        /// <summary>
        /// SaveKey runs only when at least one control-set key was found; returns what SaveKey
        /// returns, false otherwise.
        /// </summary>
        public Boolean UpdateTimeDelay()
        {
            if (ReadKey() == true)
            {
                return SaveKey();
            }
            return false;
        }
        /// <summary>
        /// Returns true if any of the three keys opened, even when no PortName matched. Success
        /// therefore does not mean a value will be written.
        /// </summary>
        public Boolean ReadKey()
        {
            RegistryKey key1, key2;
            RegistryKey key3 = null;
            key2 = null;
            key1 = null;
            try
            {
                key1 = Registry.LocalMachine.OpenSubKey(m_strPathKey1);
                key2 = Registry.LocalMachine.OpenSubKey(m_strPathKey2);
                key3 = Registry.LocalMachine.OpenSubKey(m_strPathKey3);
             
                if (key1 != null)
                {
                    // A missing value converts to an empty string, so SaveKey skips that control
                    // set.
                    m_loadString = Convert.ToString(key1.GetValue("LatencyTimer"));
                    m_loadNamePort = Convert.ToString(key1.GetValue("PortName"));
                    // A port name mismatch blanks the loaded value, so a key belonging to another
                    // port is never rewritten. m_loadNamePort is overwritten for each key and only
                    // the comparison matters.
                    if(m_NamePorta != m_loadNamePort)
                    {
                        m_loadString = string.Empty;
                    }
                    key1.Close();
                }
                if (key2 != null)
                {
                    m_loadString1 = Convert.ToString(key2.GetValue("LatencyTimer"));
                    m_loadNamePort = Convert.ToString(key2.GetValue("PortName"));
                    if (m_NamePorta != m_loadNamePort)
                    {
                        m_loadString1 = string.Empty;
                    }
                    key2.Close();
                }
                if (key3 != null)
                {
                    m_loadString2 = Convert.ToString(key3.GetValue("LatencyTimer"));
                    m_loadNamePort = Convert.ToString(key3.GetValue("PortName"));
                    if (m_NamePorta != m_loadNamePort)
                    {
                        m_loadString2 = string.Empty;
                    }
                    key3.Close();
                }   
            
            }
            catch(Exception exc)
            {
                CError.WriteErrorFile(exc, true);
            }
             
            if(key1 == null && key2 == null && key3 == null)
            {
                return false;
            }
            return true;
   
        }
        /// <summary>
        /// Returns false when the setting is off or a write failed.
        /// </summary>
        public Boolean SaveKey()
        {
            // Returns false without touching the registry when the delay setting is turned off.
            if(CSettingProgramm.bSetDelayTime == false)
            {
                return false;
            }
            m_TimeDelay = CSettingProgramm.strDelayTime;
            try
            {
                RegistrySecurity Security = new RegistrySecurity();
         
                String identity = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
                //определение доступа
                Security.AddAccessRule(new RegistryAccessRule(identity, RegistryRights.QueryValues | RegistryRights.SetValue | RegistryRights.CreateSubKey | RegistryRights.EnumerateSubKeys | RegistryRights.Notify | RegistryRights.ReadPermissions, InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
                if(string.IsNullOrEmpty(m_loadString) == false)
                {
                    // The values are compared as integers, so "20" and "020" count as equal. A
                    // non-numeric value throws, and the exception is caught and logged, returning
                    // false. Any control sets already written stay changed.
                    if (Convert.ToInt32(m_loadString) != Convert.ToInt32(m_TimeDelay))
                    {

                        // CreateSubKey opens the key if it exists. The string delay is stored as a
                        // DWord.
                        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(m_strPathKey1, RegistryKeyPermissionCheck.ReadWriteSubTree))
                            key.SetValue("LatencyTimer", m_TimeDelay, RegistryValueKind.DWord);
                        // The change is logged to the protocol file, in Russian, with the port,
                        // old value and new value, for every program type except m_User.
                        if (m_User != TypeProgramm.m_User)
                        {
                            CError.WriteProtocolFile(" Настройка порта " + m_NamePorta + ": Время ожидания подключения к порту увеличено с " + m_loadString + "(мсек) до " + m_TimeDelay + " (мсек)");
                        }

                    }
                }
                if (string.IsNullOrEmpty(m_loadString1) == false)
                {
                    if (Convert.ToInt32(m_loadString1) != Convert.ToInt32(m_TimeDelay))
                    {
                       using (RegistryKey key = Registry.LocalMachine.CreateSubKey(m_strPathKey2, RegistryKeyPermissionCheck.Default, Security))
                           key.SetValue("LatencyTimer", m_TimeDelay, RegistryValueKind.DWord);
                        if (m_User != TypeProgramm.m_User)
                        {
                            CError.WriteProtocolFile(" Настройка порта " + m_NamePorta + ": Время ожидания подключения к порту увеличено с " + m_loadString1 + "(мсек) до " + m_TimeDelay + " (мсек)");
                        }

                    }
                }
                if (string.IsNullOrEmpty(m_loadString2) == false)
                {
                    if (Convert.ToInt32(m_loadString2) != Convert.ToInt32(m_TimeDelay))
                    {
                        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(m_strPathKey3, RegistryKeyPermissionCheck.ReadWriteSubTree, Security))
                            key.SetValue("LatencyTimer", m_TimeDelay, RegistryValueKind.DWord);
                        if (m_User != TypeProgramm.m_User)
                        {
                            CError.WriteProtocolFile(" Настройка порта " + m_NamePorta + ": Время ожидания подключения к порту увеличено с " + m_loadString2 + "(мсек) до " + m_TimeDelay + " (мсек)");
                        }
                        
                    }
                }
                // Returns true even when no value differed and nothing was written.
                return true;
            }
            catch(Exception exc)
            {
                CError.WriteErrorFile(exc, true);
                return false;
            }
        }
    }
}
