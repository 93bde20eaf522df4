/*
 * Adds a checkable "Проверять обновления" item to the File menu. The item mirrors the UpdateSoft
 * program setting and is saved to the settings file on every change. After the window is first
 * shown, CheckUpdate reads the update list. If that list has a newer version of the configured
 * program, a message box shows the version and its update files.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Base;

namespace Configurator
{
    public partial class FormMain
    {
        /// <summary>
        /// Пункт меню "Проверять обновления": флаг [Setting] UpdateSoft
        /// </summary>
        public ToolStripMenuItem m_MenuUpdateSoft = new ToolStripMenuItem("Проверять обновления");

        partial void InitUpdateCheck()
        {
            // CheckOnClick makes each click toggle Checked, which raises CheckedChanged. The
            // initial assignment on the next line runs before the handler is attached, so loading
            // the setting does not save it back.
            m_MenuUpdateSoft.CheckOnClick = true;
            m_MenuUpdateSoft.Checked = CSettingProgramm.GetUpdateSoft();
            m_MenuUpdateSoft.CheckedChanged += delegate
            {
                CSettingProgramm.SetUpdateSoft(m_MenuUpdateSoft.Checked);
                // m_Config is shared by the whole form, so it is pointed at the program settings
                // file before each save, as OnFormClosing also does.
                m_Config.PathIniFile(PathSettings);
                m_Config.SaveUpdateSoft(m_MenuUpdateSoft.Checked);
            };
            m_MenuFile.DropDownItems.Add(m_MenuUpdateSoft);

            // Сообщение - после показа окна
            Shown += delegate
            {
                // Runs in Shown rather than in the constructor, so the message box has a visible
                // owner window.
                string strMessage = CheckUpdate();
                if (strMessage != null)
                {
                    MessageBox.Show(this, strMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            };
        }

        /// <summary>
        /// Если настройки требуют проверки: текст о более новой версии модели из настроек в списке
        /// обновлений с её файлами; иначе null
        /// </summary>
        public string CheckUpdate()
        {
            if (!CSettingProgramm.GetUpdateSoft())
            {
                return null;
            }
            try
            {
                InfoUpdateProgramm programm = null;
                // CXml fills programm through the ref argument, using the update list path, the
                // program type and the device type from the settings.
                new CXml(CSettingProgramm.GetPathUpdate(), CSettingProgramm.GetTypeProgram(), CSettingProgramm.GetTypeDeviceUpdate(), ref programm);
                // CompareVer compares the installed version with the list entry for this program
                // type; when it reports no newer version, no message is produced.
                if (!programm.CompareVer(CSettingProgramm.GetVersionProgramm(), CSettingProgramm.GetTypeProgram()))
                {
                    return null;
                }
                StringBuilder str = new StringBuilder();
                str.AppendLine("Доступна новая версия программы: " + programm.GetVer());
                str.AppendLine("Установлена версия: " + CSettingProgramm.GetVersionProgramm());
                str.AppendLine("Файлы обновления:");
                foreach (string strFile in programm.FileUpdate)
                {
                    str.AppendLine(strFile);
                }
                return str.ToString();
            }
            catch (Exception exc)
            {
                // Any failure while reading or comparing is only written to the error file and
                // yields null, so the window opens without a message.
                CError.WriteErrorFile(exc);
                return null;
            }
        }
    }
}
