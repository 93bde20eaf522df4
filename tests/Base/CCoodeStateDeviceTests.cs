/*
 * Checks that SMS state codes saved into an INI file by SaveIniFileConfigSMS come back under the
 * same index through ReadIniFileConfigSMS. It uses the grid FormMain builds for SMS settings.
 * Index 1 is left unset and must read back as an empty string, not a neighbour's code.
 */
using System.IO;
using System.Windows.Forms;
using Base;
using Configurator;
using Xunit;

namespace Tests.BaseTests
{
    public class CCoodeStateDeviceTests
    {
        [Fact]
        public void SmsCodesReadBackUnderTheirIndex()
        {
            string strPath = Path.GetTempFileName();
            try
            {
                CReadAndSaveConfig cfg = new CReadAndSaveConfig();
                // The configuration is pointed at a fresh temporary file, which the finally block
                // deletes even when an assertion fails.
                cfg.PathIniFile(strPath);
                DataGridView grid = FormMain.CreateGridSMS();
                ToolStripTextBox limit = new ToolStripTextBox();
                CCoodeStateDevice code = new CCoodeStateDevice(3);
                code.SetRGS("*10#", 0);
                code.SetRGSU("*20#", 0);
                code.SetRGS("*12#", 2);
                code.SetRGSU("*22#", 2);
                cfg.SaveIniFileConfigSMS(grid, code, limit, TypeDeviceGM.GMApcV2);

                CCoodeStateDevice codeRead = new CCoodeStateDevice(3);
                cfg.ReadIniFileConfigSMS(grid, ref codeRead, ref limit);
                Assert.Equal(new[] { "*10#", "", "*12#" }, new[] { codeRead.GetRgs(0), codeRead.GetRgs(1), codeRead.GetRgs(2) });
                Assert.Equal(new[] { "*20#", "", "*22#" }, new[] { codeRead.GetRgsU(0), codeRead.GetRgsU(1), codeRead.GetRgsU(2) });
            }
            finally
            {
                File.Delete(strPath);
            }
        }
    }
}
