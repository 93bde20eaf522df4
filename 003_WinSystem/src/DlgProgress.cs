/*
 * A fixed-size window centred on the screen that shows the progress of a long operation, with no
 * taskbar entry and no control box. The caller sets the public progressBar1 and label1 directly
 * and closes the window from code.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WinSystem
{
    /// <summary>
    /// Окно хода длительной операции: полоса прогресса и текст
    /// </summary>
    public class DlgProgress : Form
    {
        public ProgressBar progressBar1;
        public Label label1;

        public DlgProgress()
        {
            progressBar1 = new ProgressBar();
            label1 = new Label();
            label1.AutoSize = true;
            label1.Location = new Point(5, 10);
            progressBar1.Location = new Point(10, 70);
            progressBar1.Size = new Size(370, 23);
            ClientSize = new Size(390, 110);
            Controls.Add(label1);
            Controls.Add(progressBar1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ControlBox = false;
        }
    }
}
