/*
 * Tests the main configurator window. Each window is built on a per-run copy of the settings file
 * with the error log removed. The tests check the grid count, grid shapes and default cell values
 * for each device family, and that window size and splitter position survive a restart. NewWindow
 * and AssertNoError are also used by other test classes. NewWindow must run before each window is
 * built, and AssertNoError reads whatever the constructor or later calls wrote to the error file.
 * The static flag means the copy is made only once per process, so settings saved when one window
 * closes reach the next window.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Base;
using Configurator;
using Xunit;

namespace Tests.ConfiguratorTests
{
    public class FormMainTests
    {
        /// <summary>
        /// Set after the first copy and kept for the whole test process, so later calls reuse the
        /// same file, including values earlier windows saved into it.
        /// </summary>
        private static bool m_bSettingsCopied;

        /// <summary>
        /// Окно на копии файла настроек, файл ошибок пуст
        /// </summary>
        internal static FormMain NewWindow(TypeDeviceGM typeDevice)
        {
            string strSettings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestSettings.ini");
            // Копия делается один раз за прогон: размер окна, сохранённый при закрытии, в ней остаётся
            if (!m_bSettingsCopied || !File.Exists(strSettings))
            {
                // Overwrite is on, so a copy left over from an earlier run is replaced on the
                // first call of this run.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configurator.ini"), strSettings, true);
                m_bSettingsCopied = true;
            }
            // Set before the constructor so the new window reads and saves the copy rather than
            // Configurator.ini.
            FormMain.PathSettings = strSettings;
            // Removing the error file gives AssertNoError an empty starting point for this window.
            File.Delete(CError.PathErrorFile);
            return new FormMain(typeDevice);
        }

        internal static void AssertNoError()
        {
            // Fails only when the file exists and is non-empty; an existing empty file passes. The
            // failure message is the file's text, so logged errors show up in the test output.
            Assert.False(File.Exists(CError.PathErrorFile) && File.ReadAllText(CError.PathErrorFile).Length > 0,
                File.Exists(CError.PathErrorFile) ? File.ReadAllText(CError.PathErrorFile) : null);
        }

        [Fact]
        public void GrandWindowHoldsItsGridsWithTheDefaults()
        {
            using (FormMain form = NewWindow(TypeDeviceGM.GMV2Grand))
            {
                // There are 13 grids but the shapes table has 12 rows, so the last grid's shape is
                // not checked.
                Assert.Equal(13, form.m_ListDataGrid.Count);
                // Each row holds the row count and column count for the grid with the same index.
                int[,] shapes = { { 1, 3 }, { 32, 1 }, { 22, 30 }, { 30, 4 }, { 41, 35 }, { 44, 36 }, { 8, 30 }, { 38, 30 }, { 1, 2 }, { 30, 31 }, { 72, 8 }, { 33, 1 } };
                for (int index = 0; index < shapes.GetLength(0); index++)
                {
                    Assert.Equal(shapes[index, 0], form.m_ListDataGrid[index].RowCount);
                    Assert.Equal(shapes[index, 1], form.m_ListDataGrid[index].ColumnCount);
                }
                // Assert.Same checks that the static Hwnd fields refer to this form's own strip
                // instances, not copies.
                Assert.Same(form.m_StatusStrip, Hwnd.m_StatusStrip);
                Assert.Same(form.m_ToolStrip, Hwnd.m_ToolStrip);
                // Text cells hold strings, so "30" is compared as text here, while
                // m_InfoCountData[0] below is compared as an int.
                Assert.Equal("30", form.m_ListDataGrid[0].Rows[0].Cells[0].Value);
                Assert.Equal("Не используется", form.m_ListDataGrid[0].Rows[0].Cells[1].Value);
                Assert.Equal("Блок клавиатуры", form.m_ListDataGrid[1].Rows[0].Cells[0].Value);
                // Check-box cells hold boxed bools, and Assert.Equal compares them by value.
                Assert.Equal(true, form.m_ListDataGrid[2].Rows[1].Cells[29].Value);
                Assert.Equal("ВНУТ", form.m_ListDataGrid[2].Rows[15].Cells[0].Value);
                Assert.Equal(true, form.m_ListDataGrid[4].Rows[2].Cells[0].Value);
                Assert.Equal(true, form.m_ListDataGrid[4].Rows[4].Cells[1].Value);
                Assert.Equal(true, form.m_ListDataGrid[4].Rows[7].Cells[2].Value);
                Assert.Equal(true, form.m_ListDataGrid[5].Rows[1].Cells[35].Value);
                // Only the cell's type is checked here, not its value.
                Assert.IsType<DataGridViewCheckBoxCell>(form.m_ListDataGrid[7].Rows[8].Cells[0]);
                Assert.Equal("2600", form.m_ListDataGrid[8].Rows[0].Cells[0].Value);
                Assert.Equal(true, form.m_ListDataGrid[9].Rows[0].Cells[0].Value);
                Assert.Equal("Магистр", form.m_ListDataGrid[11].Rows[2].Cells[0].Value);
                Assert.Equal(30, form.m_InfoCountData[0]);
                Assert.Equal(TypeRelayDevice.m_Protective, form.m_ReadData.GetTypeRelay(0));
                AssertNoError();
            }
        }

        [Fact]
        public void EveryFamilysWindowFillsItsDefaults()
        {
            TypeDeviceGM[] families = { TypeDeviceGM.GMV3Grand, TypeDeviceGM.GMApc, TypeDeviceGM.GMApcV2, TypeDeviceGM.GM125,
                                        TypeDeviceGM.GMV2_PU, TypeDeviceGM.GMV3_PU, TypeDeviceGM.GMV2Mag, TypeDeviceGM.GMV3Mag,
                                        TypeDeviceGM.GMPOST, TypeDeviceGM.GMLog };
            // The counts array runs in parallel with families by index, so both arrays must stay
            // the same length (10).
            int[] counts = { 14, 6, 6, 8, 9, 11, 10, 12, 2, 13 };
            for (int index = 0; index < families.Length; index++)
            {
                using (FormMain form = NewWindow(families[index]))
                {
                    Assert.Equal(counts[index], form.m_ListDataGrid.Count);
                    AssertNoError();
                }
            }
        }

        [Fact]
        public void SizeSavedOnClosingComesBackAtTheNextStart()
        {
            // The form is not wrapped in using, because Close at the end disposes a shown,
            // non-modal form.
            FormMain form = NewWindow(TypeDeviceGM.GMV2Grand);
            // The window is shown so that Close goes through the normal closing path, where the
            // size and splitter position are saved.
            form.Show();
            form.Size = new Size(870, 610);
            form.m_Split.SplitterDistance = 230;
            form.Close();
            // The flag is already set, so this call does not recopy the settings, and the new
            // window reads the values the closed one saved.
            using (FormMain formNext = NewWindow(TypeDeviceGM.GMV2Grand))
            {
                Assert.Equal(new Size(870, 610), formNext.Size);
                Assert.Equal(230, formNext.m_Split.SplitterDistance);
            }
        }
    }
}
