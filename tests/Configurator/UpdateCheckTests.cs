using System;
using System.IO;
using Base;
using Configurator;
using Xunit;

namespace Tests.ConfiguratorTests
{
    public class UpdateCheckTests
    {
        /// <summary>
        /// One list file shared by both tests and rewritten on every NewWindow call.
        /// </summary>
        private static readonly string m_strList = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateList.xml");

        /// <summary>
        /// Окно на копии настроек: программа 1.0.0.0, модель GMV2Grand, проверка включена, список m_strList.
        /// Версия модели - текст Ver, файлы - комментарий в Path (так список читает CXml)
        /// </summary>
        private static FormMain NewWindow(params string[] strModels)
        {
            string strXml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + Environment.NewLine + "<Update>" + Environment.NewLine;
            // Arguments come in name, version pairs, so the count must be even.
            for (int index = 0; index < strModels.Length; index += 2)
            {
                strXml += "  <" + strModels[index] + ">" + Environment.NewLine
                        + "    <Ver>" + strModels[index + 1] + "</Ver>" + Environment.NewLine
                        + "    <Path><!-- Configurator.exe; Base.dll; --></Path>" + Environment.NewLine
                        + "  </" + strModels[index] + ">" + Environment.NewLine;
            }
            File.WriteAllText(m_strList, strXml + "</Update>" + Environment.NewLine);

            string strSettings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateSettings.ini");
            // The copy is made only once, but the three values below are rewritten on every call,
            // so each window starts from known settings.
            if (!File.Exists(strSettings))
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configurator.ini"), strSettings);
            }
            CIniFiles ini = new CIniFiles(strSettings);
            ini.WriteString("Version", "Number", "1.0.0.0");
            ini.WriteString("Setting", "UpdateSoft", "true");
            ini.WriteString("Setting", "GetFileUpdate", m_strList);
            FormMain.PathSettings = strSettings;
            File.Delete(CError.PathErrorFile);
            return new FormMain(TypeDeviceGM.GMV2Grand);
        }

        private static void Reset()
        {
            CSettingProgramm.SetUpdateSoft(false);
            CSettingProgramm.SetPathUpdate(string.Empty);
        }

        [Fact]
        public void NewerVersionIsReportedWithItsFilesTheSameVersionIsNot()
        {
            try
            {
                using (FormMain form = NewWindow("GMV2Grand", "1.1.0.0"))
                {
                    string strMessage = form.CheckUpdate();
                    Assert.Contains("1.1.0.0", strMessage);
                    Assert.Contains("Configurator.exe", strMessage);
                    Assert.Contains("Base.dll", strMessage);
                }
                using (FormMain form = NewWindow("GMV2Grand", "1.0.0.0"))
                {
                    // An equal version yields null, so only a strictly newer version counts.
                    Assert.Null(form.CheckUpdate());
                }
                FormMainTests.AssertNoError();
            }
            finally
            {
                Reset();
            }
        }

        [Fact]
        public void OnlyTheConfiguredModelsNewerVersionCountsAndOnlyWhileTheCheckIsOn()
        {
            try
            {
                // Старшая версия у модели из настроек, новые - у моделей до и после неё
                using (FormMain form = NewWindow("GMApc", "2.0.0.0", "GMV2Grand", "0.9.9.9", "GMV2Mag", "3.0.0.0"))
                {
                    Assert.Null(form.CheckUpdate());
                }
                // Пункт меню выключает проверку и записывает это в настройки
                using (FormMain form = NewWindow("GMV2Grand", "1.1.0.0"))
                {
                    Assert.True(form.m_MenuUpdateSoft.Checked);
                    Assert.NotNull(form.CheckUpdate());
                    // PerformClick raises Click as a user click would, turning the check off.
                    form.m_MenuUpdateSoft.PerformClick();
                    Assert.Null(form.CheckUpdate());
                    // A fresh CIniFiles reads the file itself, which shows the change was written
                    // to disk.
                    Assert.Equal("false", new CIniFiles(FormMain.PathSettings).ReadString("Setting", "UpdateSoft", null));
                }
                FormMainTests.AssertNoError();
            }
            finally
            {
                Reset();
            }
        }
    }
}
