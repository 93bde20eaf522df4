/*
 * Tests the binary configuration file of CReadAndSaveConfig: a full write of every section
 * followed by a reopen and read-back, and the open-state flag. xUnit builds a new instance per
 * test, so the constructor gives each test its own temporary folder and sends the error log there.
 * Dispose restores the log path, deletes the folder and fails the test if anything was logged.
 */
using System;
using System.IO;
using Base;
using Xunit;

namespace Tests.BaseTests
{
    public class CBinaryFilesTests : IDisposable
    {
        private readonly string m_strDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// The global log path is saved before the constructor changes it, so Dispose can put it
        /// back for other tests.
        /// </summary>
        private readonly string m_strPathErrorFile = CError.PathErrorFile;

        public CBinaryFilesTests()
        {
            Directory.CreateDirectory(m_strDir);
            CError.PathErrorFile = Path.Combine(m_strDir, "Error.txt");
        }

        public void Dispose()
        {
            // Existence is checked before the folder is deleted. The assertion comes last, so the
            // path is restored and the folder removed even when it fails.
            bool bError = File.Exists(CError.PathErrorFile);
            CError.PathErrorFile = m_strPathErrorFile;
            Directory.Delete(m_strDir, true);
            Assert.False(bError);
        }

        [Fact]
        public void PostFileReadsBackAfterReopening()
        {
            string strPath = Path.Combine(m_strDir, "post.bin");
            // The reads receive the same description size, image length and indexes as the writes.
            // They find their data only when given the same values.
            int nSizeDescription = new ConfigShDevPostBase().GetSizeDescription();
            byte[] byImage = { 0x42, 0x4D, 7, 0, 255 };
            HeadFileMGPost head = new HeadFileMGPost { m_nSignature = 0x54534F50, m_nVersion = 1, m_nCountSh = 30, m_nCountDev = 0 };
            ConfigShDevBin config = new ConfigShDevBin { m_TypSh = TypeZone125.eFire, m_byteAktiv = 1, m_byteAktivManuel = 0, m_byteNurEinSensor = 1 };
            ConfigSensorDevBin sensor = new ConfigSensorDevBin { m_nX = 120, m_nY = 45, m_nNummerSh = 3, m_byteTyp = 2, m_strText = "12" };

            CReadAndSaveConfig cfg = new CReadAndSaveConfig();
            // Sections are written in this order after FileMode.Create. The read-back below goes
            // through a new object that reopens the file.
            cfg.OpenBinaryFile(strPath, FileMode.Create);
            cfg.SetHeadBinaryFile(head);
            cfg.SaveHeadBinaryFile();
            cfg.SavePasswordBinaryFile("1234");
            cfg.SaveDescriptionBinaryFile("Склад №2");
            cfg.SaveImageBinaryFile(byImage, nSizeDescription, 30, 0);
            cfg.SaveConfigDevBinaryFile(config, "Вход", 2);
            cfg.SaveConfigSensorBinaryFile(sensor, byImage.Length, nSizeDescription, 0, 7);
            cfg.SaveConfigAnzahlSensorMAGBinaryFile(8, byImage.Length, nSizeDescription, 0);
            cfg.CloseBinaryFile();

            cfg = new CReadAndSaveConfig();
            cfg.OpenBinaryFile(strPath, FileMode.Open);
            Assert.Equal(head, cfg.GetHeadBinaryFile());
            Assert.Equal("1234", cfg.GetPasswordBinaryFile());
            Assert.Equal("Склад №2", cfg.GetDescriptionDevBinaryFile());
            Stream image = null;
            cfg.ReadImageBinaryFile(ref image, nSizeDescription, 30, 0);
            // The image comes back as a MemoryStream holding exactly the five bytes written.
            Assert.Equal(byImage, ((MemoryStream)image).ToArray());
            ConfigShDevBin configRead = new ConfigShDevBin();
            string strDescription = null;
            cfg.ReadConfigDevBinaryFile(ref configRead, ref strDescription, 2);
            Assert.Equal(config, configRead);
            Assert.Equal("Вход", strDescription);
            ConfigSensorDevBin sensorRead = new ConfigSensorDevBin();
            cfg.ReadConfigSensorBinaryFile(ref sensorRead, byImage.Length, nSizeDescription, 0, 7);
            Assert.Equal(sensor, sensorRead);
            int nAnzahl = 0;
            cfg.ReadConfigAnzahlSensorMAGBinaryFile(ref nAnzahl, byImage.Length, nSizeDescription, 0);
            Assert.Equal(8, nAnzahl);
            cfg.CloseBinaryFile();
        }

        [Fact]
        public void IsErstellenBinFileFollowsOpenAndClose()
        {
            CReadAndSaveConfig cfg = new CReadAndSaveConfig();
            // The flag is false before any file is opened, true while one is open, and false again
            // after CloseBinaryFile.
            Assert.False(cfg.IsErstellenBinFile());
            cfg.OpenBinaryFile(Path.Combine(m_strDir, "post.bin"), FileMode.Create);
            Assert.True(cfg.IsErstellenBinFile());
            cfg.CloseBinaryFile();
            Assert.False(cfg.IsErstellenBinFile());
        }
    }
}
