/*
 * Unit tests for the Base library's smaller helpers: INI reading and writing, the two checksum
 * routines, version comparison, the update XML list, the recorded-data text file, sensor-to-zone
 * assignment and the error log. Each test writes its own temporary file under a fresh name and
 * deletes it at the end. The recorded-data test reads its results from static fields of
 * InfoAboutDeviceFromFile, so those assertions depend on ReadTextFile having just run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Base;
using Xunit;

namespace Tests.BaseTests
{
    public class BasePart1Tests
    {
        private static string TempFile(string strExt)
        {
            // A GUID in N format gives 32 hex digits without hyphens, so tests running side by
            // side do not share a file.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + strExt);
        }

        [Fact]
        public void IniFileKeepsValuesAndGivesDefaultForMissingKey()
        {
            string strPath = TempFile(".ini");
            // Reading before anything is written gives the default passed in, here null.
            CIniFiles ini = new CIniFiles(strPath);
            Assert.Null(ini.ReadString("Setting", "Type", null));
            ini.WriteString("Setting", "Type", "GMV2Grand");
            ini.WriteString("Devices", "Device0", "Клавиатура");
            // The second write to Setting/Type replaces the first, so GM125 is read back, not
            // GMV2Grand.
            ini.WriteString("Setting", "Type", "GM125");
            // A second instance starts on another path and is moved to the test file, which checks
            // that reads follow SetPathCIniFiles.
            CIniFiles iniNew = new CIniFiles("123.ini");
            iniNew.SetPathCIniFiles(strPath);
            Assert.Equal("GM125", iniNew.ReadString("Setting", "Type", null));
            Assert.Equal("Клавиатура", iniNew.ReadString("Devices", "Device0", null));
            Assert.Null(iniNew.ReadString("Devices", "Device1", null));
            // A key asked for in a section that does not exist also gives the default.
            Assert.Equal("x", iniNew.ReadString("None", "Device0", "x"));
            File.Delete(strPath);
        }

        [Fact]
        public void ChecksumsOfFramesAndXModemBlocks()
        {
            // 0x31C3 is the standard check value of CRC-16 CCITT started from zero over the ASCII
            // digits 1 to 9.
            Assert.Equal(0x31C3, new CRC16CCITT(CRC16CCITT.InitialCrcValue.Zeros).ComputeChecksum(Encoding.ASCII.GetBytes("123456789")));

            CRC crc = new CRC();
            byte[] frame = { 0xAA, 0x00, 0x32, 0x9F, 0x00, 0x10, 0x07, 0x00 };
            // The sum is computed while the last byte is still zero and then stored there. The
            // next assert holds only because CRC_16 leaves the last byte out, since the second
            // call sees that byte filled.
            frame[frame.Length - 1] = (byte)crc.CRC_16(0, frame);
            Assert.True(frame[frame.Length - 1] == crc.CRC_16(0, frame));
            // Changing one command byte changes the sum, so the stored value no longer matches.
            frame[3] = 0x9E;
            Assert.False(frame[frame.Length - 1] == crc.CRC_16(0, frame));
        }

        [Fact]
        public void VersionsAreOrdered()
        {
            // Parts compare as numbers, not text: 10 beats 9 in the third part, and 04 equals 4.
            Assert.True(new CCompareVersion("1.2.10.0") > new CCompareVersion("1.2.9.5"));
            Assert.True(new CCompareVersion("2.0.0.0") > new CCompareVersion("1.9.9.9"));
            Assert.True(new CCompareVersion("1.2.3.4") < new CCompareVersion("1.2.3.5"));
            Assert.True(new CCompareVersion("1.2.3.4") == new CCompareVersion("1.2.3.04"));
            Assert.False(new CCompareVersion("1.2.3.4") > new CCompareVersion("1.2.3.4"));
            Assert.False(new CCompareVersion("1.2.3.4") < new CCompareVersion("1.2.3.4"));

            InfoUpdateProgramm info = new InfoUpdateProgramm();
            info.SetVer("1.3.0.1");
            Assert.True(info.CompareVer("1.2.9.9"));
            Assert.False(info.CompareVer("1.3.0.1"));
            Assert.False(info.CompareVer("1.4.0.0"));
        }

        [Fact]
        public void XmlListGivesOneModelsVersionAndFiles()
        {
            string strPath = TempFile(".xml");
            File.WriteAllText(strPath,
                "<Update><GMApc><Ver>1.0.0.1</Ver><Path><!--apc.exe;--></Path></GMApc>" +
                "<GMV2Grand><Ver>2.1.0.7</Ver><Path><!--grand.exe; grand.ini;--></Path></GMV2Grand></Update>");
            InfoUpdateProgramm info = null;
            // Only the element named after the device type is read. The file list comes from the
            // comment inside Path, split on semicolons, with spaces trimmed and the empty piece
            // after the last semicolon dropped.
            new CXml(strPath, TypeProgramm.m_User, TypeDeviceGM.GMV2Grand, ref info);
            Assert.Equal("2.1.0.7", info.GetVer());
            Assert.Equal(new List<string> { "grand.exe", "grand.ini" }, info.FileUpdate);
            File.Delete(strPath);
        }

        [Fact]
        public void RecordedDataFileGivesHeaderAndRecords()
        {
            string strPath = TempFile(".txt");
            File.WriteAllLines(strPath, new[]
            {
                "<TypeDevice:GMV2Grand>", "<VersionSoft:3.12>", "<VersionPCB:1.4>", "0003A1B2C30002FF00"
            });
            List<DataFromFile> data = new List<DataFromFile>();
            // Header lines give the device type and two versions, each split at the dot into
            // version and revision. A data line is read as a four-digit hex count followed by that
            // many bytes. So 0003 takes A1B2C3, and the rest, 0002 then FF00, makes the second
            // record.
            new CReadWriteFile(strPath).ReadTextFile(ref data);
            Assert.Equal("GMV2Grand", InfoAboutDeviceFromFile.strTypeDevice);
            Assert.Equal("3", InfoAboutDeviceFromFile.strVersionSoft);
            Assert.Equal("12", InfoAboutDeviceFromFile.strRevisionSoft);
            Assert.Equal("1", InfoAboutDeviceFromFile.strVersionHard);
            Assert.Equal("4", InfoAboutDeviceFromFile.strRevisionHard);
            Assert.Equal(2, data.Count);
            Assert.Equal("0003", data[0].strByte);
            Assert.Equal("A1B2C3", data[0].strInfo);
            Assert.Equal("FF00", data[1].strInfo);

            // Пробелы вокруг версии в заголовке
            File.WriteAllLines(strPath, new[] { "<VersionSoft: 4.15>", "<VersionPCB: 2.7 >" });
            // The header values land in the same static fields and overwrite those from the first
            // file.
            new CReadWriteFile(strPath).ReadTextFile(ref data);
            Assert.Equal("4", InfoAboutDeviceFromFile.strVersionSoft);
            Assert.Equal("15", InfoAboutDeviceFromFile.strRevisionSoft);
            Assert.Equal("2", InfoAboutDeviceFromFile.strVersionHard);
            Assert.Equal("7", InfoAboutDeviceFromFile.strRevisionHard);
            File.Delete(strPath);
        }

        [Fact]
        public void SensorIsAssignedToAZone()
        {
            ChecksZoneAndSensor checks = new ChecksZoneAndSensor(new TypeZoneSecurityOrFireGM125[30]);
            Assert.False(checks.IsAddSensorInZone(7));
            // Zone index 4 is reported back as zone number 5. A value of 0 takes the sensor out
            // again, after which its zone number reads 0.
            checks.SetSensorInZone(4, 7, 1);
            Assert.True(checks.IsAddSensorInZone(7));
            Assert.Equal(5, checks.GetNumberZoneForSensor(7));
            checks.SetSensorInZone(4, 7, 0);
            Assert.False(checks.IsAddSensorInZone(7));
            Assert.Equal(0, checks.GetNumberZoneForSensor(7));
        }

        [Fact]
        public void ErrorFileReceivesTheException()
        {
            // The log is deleted first so the assertion sees only this exception. The text written
            // holds the exception type name followed by its message.
            File.Delete(CError.PathErrorFile);
            try
            {
                throw new InvalidOperationException("проверка");
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            string str = File.ReadAllText(CError.PathErrorFile);
            Assert.Contains("InvalidOperationException: проверка", str);
            File.Delete(CError.PathErrorFile);
        }
    }
}
