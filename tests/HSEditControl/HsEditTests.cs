/*
 * Tests the loop cell in column 3 of the SMS grid, whose value is an HS object. Its displayed text
 * says whether any loop is set, and editing it through the HsEdit control writes the check-box
 * states back into the HS.
 */
using System.Windows.Forms;
using Configurator;
using HSEditControl;
using Xunit;

namespace Tests.HSEditControlTests
{
    public class HsEditTests
    {
        [Fact]
        public void CellShowsWhetherLoopsAreSet()
        {
            DataGridView grid = FormMain.CreateGridSMS();
            DataGridViewCell cell = grid.Rows[0].Cells[3];
            // Only the second argument is "true", and that one set loop is enough for the "set"
            // text.
            cell.Value = new HS("false", "true", "false", "false", "false", "false", "false", "false");
            Assert.Equal("Шлейфы заданы...", cell.FormattedValue);
            cell.Value = new HS();
            Assert.Equal("Шлейфы не заданы... Нажмите дважды", cell.FormattedValue);
        }

        [Fact]
        public void EditingThroughHsEditChangesTheCellsHS()
        {
            using (Form form = new Form())
            {
                DataGridView grid = FormMain.CreateGridSMS();
                form.Controls.Add(grid);
                // The grid is placed on a shown form so it can host its editing control.
                form.Show();
                grid.CurrentCell = grid.Rows[2].Cells[3];
                Assert.True(grid.BeginEdit(false));
                HsEdit edit = (HsEdit)grid.EditingControl;
                ((CheckBox)edit.Controls[1]).Checked = true;
                ((CheckBox)edit.Controls[29]).Checked = true;
                // EndEdit commits the control's check boxes into a new HS value in the cell.
                Assert.True(grid.EndEdit());
                HS hs = (HS)grid.Rows[2].Cells[3].Value;
                Assert.True(hs.IsChanged);
                Assert.Equal("true", hs.Number1);
                Assert.Equal("true", hs.Number29);
                // Number was not touched by the edit and stays "false".
                Assert.Equal("false", hs.Number);
                Assert.Equal("Шлейфы заданы...", grid.Rows[2].Cells[3].FormattedValue);
            }
        }
    }
}
