/*
 * Applies updates to WinForms controls on the thread that owns them. Each public method checks
 * InvokeRequired and, when called from another thread, passes itself and the same arguments to
 * Control.Invoke through a private delegate. Invoke blocks the caller until the UI thread runs
 * that second call, which takes the else branch and does the work. The class keeps no fields, so
 * calls share no state and need no set order.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WinSystem
{
    public class SystemInterfice
    {
        private delegate void ProgressBarDelegate(ProgressBar dp, object value);
        /// <summary>
        /// Each call moves the bar forward one step and stops at Maximum. For example, with Maximum
        /// 10 and Value 9 the bar goes to 10, and later calls leave it there.
        /// </summary>
        public void UpdateProgressBar(
            System.Windows.Forms.ProgressBar ProgressBarForChange,
                                                             object value)
        {
            //Check is the ProgressBar need invoke
            if (ProgressBarForChange.InvokeRequired)
            {
                ProgressBarDelegate updateProg =
                                     new ProgressBarDelegate(UpdateProgressBar);
                // When this call runs on the UI thread, InvokeRequired is false, so the method
                // does not call itself again.
                ProgressBarForChange.Invoke(updateProg, new object[]
                                       { ProgressBarForChange, value });
            }
            else
            {
                //If the current value is less than maximum, Incriment value
                if (ProgressBarForChange.Maximum > ProgressBarForChange.Value)
                {
                    ProgressBarForChange.Value += 1;
                }
            }
        }


        #region DialogForm
        /// <summary>
        /// The value picks which single action DialogForm performs. Values outside these cases fall
        /// through the switch and change nothing.
        /// </summary>
        public enum StatusDialog
        {
            eOpen=0,             //Открытие формы
            eClose = 1,          //Закрытие формы
            eShowButton = 2,     //Доступность кнопки
            eVisibleProgress_NOT = 3,
            eVisibleButton_NOT =4,
            eSetText = 5         //Установка текста
        };

        private delegate void CloseForm(Form FormForChange,StatusDialog staty, string str, Button Button1 = null, ProgressBar ProgressBar1 = null, Label Text1 = null);

        public void DialogForm(Form FormForChange, StatusDialog staty, string str, Button Button1 = null, ProgressBar ProgressBar1 = null, Label Text1 = null)
        {
            // A form already disposed by an eClose call is skipped before any Invoke or change is
            // tried on it.
            if (FormForChange.IsDisposed) return;
            if (FormForChange.InvokeRequired)
            {
                CloseForm Voyd = new CloseForm(DialogForm);
                FormForChange.Invoke(Voyd, new object[]
                                       { FormForChange, staty, str, Button1, ProgressBar1, Text1 });
            }
            else
            {
                switch (staty)
                {
                    case StatusDialog.eClose:
                        {
                            FormForChange.Close();//Закрыть форму
                            FormForChange.Dispose();
                            // This clears only the parameter. The caller's variable still points
                            // to the disposed form, so the IsDisposed check above is what stops
                            // later calls.
                            FormForChange = null;
                        }
                        break;
                    case StatusDialog.eOpen:
                        {
                            FormForChange.Show(); //Показать форму
                        }
                        break;
                    // The optional arguments default to null. eShowButton and eVisibleButton_NOT
                    // need Button1, eVisibleProgress_NOT needs ProgressBar1, and eSetText needs
                    // Text1.
                    case StatusDialog.eShowButton:
                        {
                            Button1.Enabled = true; //Делаем кнопку доступной
                        }
                        break;
                    case StatusDialog.eVisibleButton_NOT:
                        {
                            Button1.Visible = false; //Изменяем видимость кнопки
                        }
                        break;
                    case StatusDialog.eVisibleProgress_NOT:
                        {
                            ProgressBar1.Visible = false; //Изменяем видимость прогресс-бара
                        }
                        break;
                    case StatusDialog.eSetText:
                        {
                            // After the fixed placement, a label with a parent is centred
                            // horizontally. For example, a parent width of 300 and a label width
                            // of 120 give Left = 150 - 60 = 90.
                            Font myFont = new Font("Microsoft Sans Serif", 11);
                            Text1.Font = myFont;
                            Text1.Text = str;
                            Text1.Top = 40;
                            Text1.Left = 5;
                            FormForChange.Text = "";

                            //Определяем родителя текста и по его размерам высчитываем положение нашего текста
                            Control parentControl = Text1.Parent;

                            if (parentControl != null)
                            {
                                int parentWidthHalf = parentControl.Width / 2;
                                int textWidthHalf = Text1.Width / 2;
                                Text1.Left = parentWidthHalf - textWidthHalf;
                            }
                        }
                        break;
                }
            }
        }
        #endregion
        //Label on Form
        private delegate void TextSetDelegate(Label dp, string value);
        /// <summary>
        /// Sets the text to bold and underlined, then centres the label in its parent with integer
        /// halves. For example, a parent width of 401 and a label width of 100 give 200 - 50 = 150.
        /// </summary>
        public void UpdateText(Label labelChange, string value)
        {
            //Check is the Label need invoke
            if (labelChange.InvokeRequired)
            {
                TextSetDelegate updateProg =
                                     new TextSetDelegate(UpdateText);
                labelChange.Invoke(updateProg, new object[]
                                       { labelChange, value });
            }
            else
            {
                // The new font keeps the label's current family and size and only replaces the
                // style.
                labelChange.Font = new Font(labelChange.Font,FontStyle.Bold | FontStyle.Underline);
                labelChange.Text = value;
                Control parentControl = labelChange.Parent;

                if (parentControl != null)
                {
                    int parentWidthHalf = parentControl.Width / 2;
                    int textWidthHalf = labelChange.Width / 2;
                    labelChange.Left = parentWidthHalf - textWidthHalf;
                }
            }
        }
    }
}
