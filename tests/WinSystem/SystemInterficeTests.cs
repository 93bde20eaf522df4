/*
 * Drives SystemInterfice against a shown DlgProgress by moving its bar, setting its label text and
 * then closing it.
 */
using WinSystem;
using Xunit;

namespace Tests.WinSystemTests
{
    public class SystemInterficeTests
    {
        [Fact]
        public void MovesBarSetsTextAndClosesDialog()
        {
            SystemInterfice system = new SystemInterfice();
            DlgProgress dlg = new DlgProgress();
            dlg.progressBar1.Maximum = 2;
            dlg.Show();
            system.UpdateProgressBar(dlg.progressBar1, 1L);
            system.UpdateProgressBar(dlg.progressBar1, 2L);
            // A third step past Maximum 2 is expected to leave the bar at 2 rather than fail.
            system.UpdateProgressBar(dlg.progressBar1, 3L);
            Assert.Equal(2, dlg.progressBar1.Value);
            system.UpdateText(dlg.label1, "Сохранение");
            Assert.Equal("Сохранение", dlg.label1.Text);
            system.DialogForm(dlg, SystemInterfice.StatusDialog.eClose, null);
            Assert.True(dlg.IsDisposed);
        }
    }
}
