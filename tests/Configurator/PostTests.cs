/*
 * Tests the post editor of a GMPOST window. One test saves a configuration to a file and opens it
 * again: plan image, description, password, zone names, zone types, flags and placed sensors.
 * Another checks the rules for placing sensors, and a third opens a file saved without a plan.
 * Each test instance creates its own random temp folder in the constructor, and Dispose removes it
 * with its contents; xUnit builds a new instance for every test. Windows come from
 * FormMainTests.NewWindow, so they share its settings copy and error-file check. Before
 * PlaceSensorPost is called, the grid's current cell picks the zone and the type combo sets that
 * zone's type.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Base;
using Configurator;
using Xunit;

namespace Tests.ConfiguratorTests
{
    public class PostTests : IDisposable
    {
        /// <summary>
        /// A random name per instance keeps the tests' files apart.
        /// </summary>
        private readonly string m_strDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public PostTests()
        {
            Directory.CreateDirectory(m_strDir);
        }

        public void Dispose()
        {
            // Recursive delete, so files the test wrote inside the folder are removed too.
            Directory.Delete(m_strDir, true);
        }

        [Fact]
        public void PostConfigurationComesBackFromItsFile()
        {
            string strPlan = Path.Combine(m_strDir, "plan.png");
            string strPath = Path.Combine(m_strDir, "post.bin");
            // A 64x48 plan with one red pixel at (10, 20); the same size and pixel are checked
            // after reopening, which shows the image itself round-trips.
            using (Bitmap bitmap = new Bitmap(64, 48))
            {
                bitmap.SetPixel(10, 20, Color.Red);
                bitmap.Save(strPlan, ImageFormat.Png);
            }
            using (FormMain form = FormMainTests.NewWindow(TypeDeviceGM.GMPOST))
            {
                form.Show();
                form.LoadImagePost(strPlan);
                form.m_TextDescriptionPost.Text = "Склад №2";
                form.m_TextPasswordPost.Text = "1234";
                DataGridView grid = form.m_GridShPost;
                grid.Rows[0].Cells[0].Value = "Вход";
                // Column 2 maps to m_byteAktiv: zone 0 comes back with 1 there, while zone 4, left
                // untouched in that column, comes back with 0.
                grid.Rows[0].Cells[2].Value = true;
                grid.Rows[4].Cells[0].Value = "Цех";
                // Clearing column 4 turns off zone 4's single-sensor flag (m_byteNurEinSensor
                // comes back 0), so both placements below are kept.
                grid.Rows[4].Cells[4].Value = false;
                // The current cell's row selects zone 0, so the combo change and the next
                // placement apply to it.
                grid.CurrentCell = grid.Rows[0].Cells[0];
                // The index is cast from the enum, so the combo's item order must match the
                // TypeZone125 values.
                form.m_ComboTypShPost.SelectedIndex = (int)TypeZone125.eFire;
                form.PlaceSensorPost(10, 12);
                grid.CurrentCell = grid.Rows[4].Cells[0];
                form.m_ComboTypShPost.SelectedIndex = (int)TypeZone125.eTechnologisch;
                form.PlaceSensorPost(30, 31);
                form.PlaceSensorPost(40, 35);
                form.SavePost(strPath);
                // Clearing the post first means the checks after OpenPost cannot pass on leftover
                // state.
                form.NewPost();
                Assert.Null(form.m_ImagePost);
                Assert.Empty(form.m_ListShPost[4].m_Sensor);

                form.OpenPost(strPath);
                Assert.Equal("Склад №2", form.m_TextDescriptionPost.Text);
                Assert.Equal("1234", form.m_TextPasswordPost.Text);
                ConfigShDevPostBase sh = form.m_ListShPost[0];
                // Bytes are cast explicitly because the object arrays compare boxed values, where
                // an int 1 is not equal to a byte 1.
                Assert.Equal(new object[] { "Вход", TypeZone125.eFire, (byte)1, (byte)1, (byte)1 },
                             new object[] { sh.m_strName, sh.m_TypSh, sh.m_byteAktiv, sh.m_byteAktivManuel, sh.m_byteNurEinSensor });
                sh = form.m_ListShPost[4];
                Assert.Equal(new object[] { "Цех", TypeZone125.eTechnologisch, (byte)0, (byte)1, (byte)0 },
                             new object[] { sh.m_strName, sh.m_TypSh, sh.m_byteAktiv, sh.m_byteAktivManuel, sh.m_byteNurEinSensor });
                // A zone never given a type stays eNotUse.
                Assert.Equal(TypeZone125.eNotUse, form.m_ListShPost[1].m_TypSh);
                // Sensor text is the 1-based zone number: zone 0 gives "1" and zone 4 gives "5".
                Assert.Equal(new[] { "10 12 1" }, Array.ConvertAll(form.m_ListShPost[0].m_Sensor.ToArray(), s => s.m_nX + " " + s.m_nY + " " + s.m_strText));
                Assert.Equal(new[] { "30 31 5", "40 35 5" }, Array.ConvertAll(sh.m_Sensor.ToArray(), s => s.m_nX + " " + s.m_nY + " " + s.m_strText));
                // Column 5 shows zone 4's sensor count (two placements) and column 1 shows the
                // short label of its type.
                Assert.Equal("2", grid.Rows[4].Cells[5].Value);
                Assert.Equal("Тех", grid.Rows[4].Cells[1].Value);
                // After reopening, the combo shows the type of row 4, which is still the current
                // row.
                Assert.Equal((int)TypeZone125.eTechnologisch, form.m_ComboTypShPost.SelectedIndex);
                Bitmap image = (Bitmap)form.m_ImagePost;
                Assert.Equal(new Size(64, 48), image.Size);
                Assert.Equal(Color.Red.ToArgb(), image.GetPixel(10, 20).ToArgb());
                FormMainTests.AssertNoError();
            }
        }

        [Fact]
        public void PlacingObeysTheZonesTypeAndSingleSensorFlag()
        {
            using (FormMain form = FormMainTests.NewWindow(TypeDeviceGM.GMPOST))
            {
                form.Show();
                // Неиспользуемый ШС датчиков не получает
                form.m_GridShPost.CurrentCell = form.m_GridShPost.Rows[2].Cells[0];
                // Zone 2 is still eNotUse here, so this placement is ignored.
                form.PlaceSensorPost(5, 5);
                Assert.Empty(form.m_ListShPost[2].m_Sensor);

                // The current cell is still row 2, so this makes zone 2 an alarm zone and lets it
                // take sensors later.
                form.m_ComboTypShPost.SelectedIndex = (int)TypeZone125.eAlarm;
                // Zone 3 gets its single-sensor flag cleared before its type is set to fire below.
                form.m_GridShPost.Rows[3].Cells[4].Value = false;
                form.m_GridShPost.CurrentCell = form.m_GridShPost.Rows[3].Cells[0];
                form.m_ComboTypShPost.SelectedIndex = (int)TypeZone125.eFire;
                form.PlaceSensorPost(1, 1);
                // ШС с одним датчиком (по умолчанию) переносит свой датчик; выделен последний
                form.m_GridShPost.CurrentCell = form.m_GridShPost.Rows[2].Cells[0];
                // Zone 2 keeps its default single-sensor flag, so the second placement moves the
                // sensor from (5, 5) to (7, 9) instead of adding one.
                form.PlaceSensorPost(5, 5);
                form.PlaceSensorPost(7, 9);
                Assert.Single(form.m_ListShPost[2].m_Sensor);
                Assert.Equal(7, form.m_ListShPost[2].m_Sensor[0].m_nX);
                Assert.True(form.m_ListShPost[2].m_Sensor[0].m_bSelect);
                // Selecting the new sensor in zone 2 clears the selection in zone 3, so only the
                // last placed sensor across zones is selected.
                Assert.False(form.m_ListShPost[3].m_Sensor[0].m_bSelect);
                FormMainTests.AssertNoError();
            }
        }

        [Fact]
        public void FileWithoutPlanOpensWithoutOne()
        {
            string strPath = Path.Combine(m_strDir, "post.bin");
            using (FormMain form = FormMainTests.NewWindow(TypeDeviceGM.GMPOST))
            {
                // The name is edited only in the grid cell; the check on m_strName after reopening
                // shows the save reads it from the grid.
                form.m_GridShPost.Rows[1].Cells[0].Value = "Склад";
                // No plan was loaded and the window was never shown, so the file is saved without
                // an image.
                form.SavePost(strPath);
                form.OpenPost(strPath);
                Assert.Null(form.m_ImagePost);
                Assert.Equal("Склад", form.m_ListShPost[1].m_strName);
                FormMainTests.AssertNoError();
            }
        }
    }
}
