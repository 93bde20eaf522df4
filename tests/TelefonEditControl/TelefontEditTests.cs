/*
 * Checks that the SMS grid built by FormMain shows a Telefon set in code as its digits, and turns
 * text typed into the TelefontEdit editor back into a Telefon.
 */
using System.Windows.Forms;
using Configurator;
using TelefonEditControl;
using Xunit;

namespace Tests.TelefonEditControlTests
{
    public class TelefontEditTests
    {
        [Fact]
        public void SmsGridShowsThePhoneAndTakesTheEditedPhoneInTheEditorsFormat()
        {
            using (Form form = new Form())
            {
                DataGridView grid = FormMain.CreateGridSMS();
                form.Controls.Add(grid);
                form.Show();
                // Row 1 is edited below, so the grid from CreateGridSMS must hold at least two
                // rows.
                grid.Rows[0].Cells[0].Value = new Telefon("89161234567");
                Assert.Equal("89161234567", grid.Rows[0].Cells[0].FormattedValue);

                grid.CurrentCell = grid.Rows[1].Cells[0];
                Assert.True(grid.BeginEdit(false));
                TelefontEdit edit = (TelefontEdit)grid.EditingControl;
                edit.Text = "8 (916) 765-43-21";
                Assert.True(grid.EndEdit());
                // The spaces, brackets and dashes typed in are gone from the stored number.
                Assert.Equal("89167654321", ((Telefon)grid.Rows[1].Cells[0].Value).Number);
                Assert.Equal("89167654321", grid.Rows[1].Cells[0].FormattedValue);
            }
        }
    }
}
