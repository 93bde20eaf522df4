/*
 * Checks the passport column round trip in a live DataGridView: a Passport set in code is shown as
 * its own text, and text typed into the PassportEdit editor is stored back as a Passport in the
 * editor's dashed, upper-case form.
 */
using System.Windows.Forms;
using PassportEditControl;
using Xunit;

namespace Tests.PassportEditControlTests
{
    public class PassportEditTests
    {
        [Fact]
        public void CellShowsTheKeyAndTakesTheEditedKeyInTheEditorsFormat()
        {
            using (Form form = new Form())
            {
                DataGridView grid = new DataGridView();
                // With no new-row placeholder, Rows.Add(2) leaves exactly rows 0 and 1.
                grid.AllowUserToAddRows = false;
                grid.Columns.Add(new DataGridViewPassportColumn());
                grid.Rows.Add(2);
                form.Controls.Add(grid);
                form.Show();
                grid.Rows[0].Cells[0].Value = new Passport("0A0504030201");
                Assert.Equal("0A0504030201", grid.Rows[0].Cells[0].FormattedValue);

                grid.CurrentCell = grid.Rows[1].Cells[0];
                Assert.True(grid.BeginEdit(false));
                PassportEdit edit = (PassportEdit)grid.EditingControl;
                edit.Text = "01a2b3c4d5e6";
                Assert.True(grid.EndEdit());
                // Lower-case, undashed input comes back as upper-case pairs joined by dashes.
                Assert.Equal("01-A2-B3-C4-D5-E6", ((Passport)grid.Rows[1].Cells[0].Value).Number);
                Assert.Equal("01-A2-B3-C4-D5-E6", grid.Rows[1].Cells[0].FormattedValue);
            }
        }
    }
}
