/*
 * Tests ReadData, which parses device replies and builds frames, against hand-made frames and
 * grids. Each test clears the shared error log first and checks at the end that nothing was
 * logged. Configuration replies go through ReadConfig, which sets the global State as a
 * configuration read would and files each reply under the block number it carries. Several tests
 * change global state such as State fields or Hwnd.m_StatusStrip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Base;
using PassportEditControl;
using Xunit;
using static Tests.ConfiguratorTests.DataFileTests;

namespace Tests.BaseTests
{
    public class ReadDataTests
    {
        private static void ClearErrorFile()
        {
            // Deleting the log gives each test a clean start. AssertNoError accepts either no file
            // or an empty one.
            File.Delete(CError.PathErrorFile);
        }

        private static void AssertNoError()
        {
            Assert.True(!File.Exists(CError.PathErrorFile) || File.ReadAllText(CError.PathErrorFile).Length == 0);
        }

        private static DataGridView Grid(int nRows, int nColumns, Func<DataGridViewColumn> column)
        {
            DataGridView grid = new DataGridView();
            // With AllowUserToAddRows off the row count is exactly nRows, without the blank row a
            // user could type into.
            grid.AllowUserToAddRows = false;
            for (int i = 0; i < nColumns; i++)
                grid.Columns.Add(column());
            // Rows.Add with a count needs at least one row, so a zero-row grid skips the call.
            if (nRows > 0)
                grid.Rows.Add(nRows);
            return grid;
        }

        private static DataGridView TextGrid(int nRows, int nColumns)
        {
            return Grid(nRows, nColumns, () => new DataGridViewTextBoxColumn());
        }

        // A frame to the program: the checksum (CRC_16 over all bytes but the last) in the last byte
        private static byte[] Frame(params byte[] byData)
        {
            byte[] frame = new byte[byData.Length + 1];
            byData.CopyTo(frame, 0);
            // The checksum is taken while the last byte is still zero, and CRC_16 leaves that byte
            // out. A frame built here therefore passes GetData, as the identification test shows.
            frame[frame.Length - 1] = (byte)new CRC().CRC_16(0, frame);
            return frame;
        }

        // Configuration replies as a configuration read takes them: each is the block asked for
        private static void ReadConfig(ReadData data, TypeDeviceGM type, List<DataGridView> grids, params byte[][] replies)
        {
            // Fresh state for the device type, then bLoadConfig marks the replies as answers to a
            // configuration read.
            State.ResetDefaultState(type);
            State.bLoadConfig = true;
            foreach (byte[] reply in replies)
            {
                // Byte 6 of each reply names its block. nNumberSh is set to it as if that block
                // had just been requested.
                State.nNumberSh = reply[6];
                // Every reply must be accepted, with nine zero counters passed as the count list.
                Assert.True(data.GetData(reply, type, grids, new List<int> { 0, 0, 0, 0, 0, 0, 0, 0, 0 }));
            }
            // Cleared again so later frames are not treated as configuration replies.
            State.bLoadConfig = false;
        }

        // The checked rows among rows 1..nRows of a column
        private static int[] CheckedRows(DataGridView grid, int nColumn, int nRows)
        {
            // Row 0 is skipped. Only cells holding boolean true count, so null and false cells are
            // left out.
            return Enumerable.Range(1, nRows).Where(row => Equals(grid.Rows[row].Cells[nColumn].Value, true)).ToArray();
        }

        [Fact]
        public void DefaultDeviceFillsTheMagGrids()
        {
            ClearErrorFile();
            // GMV2Mag grids (grids.md): [0] out line 32x1, [1] in line 30x1, [2] beep/BLK 8x30 bool,
            // [3] relays 42x35, [4] keys 47x36, [5] key memory 8x30 Passport, [6] 24x32, [7] 41x8, [8] 33x1, [9] log
            List<DataGridView> grids = new List<DataGridView>
            {
                TextGrid(32, 1), TextGrid(30, 1), Grid(8, 30, () => new DataGridViewCheckBoxColumn()),
                TextGrid(42, 35), TextGrid(47, 36), Grid(8, 30, () => new DataGridViewPassportColumn()),
                TextGrid(24, 32), TextGrid(41, 8), TextGrid(33, 1), TextGrid(1, 7)
            };
            // A passport is placed in the key-memory grid before the defaults. The loop below
            // expects every key-memory cell empty afterwards, this one included.
            grids[5].Rows[7].Cells[29].Value = new Passport("0A0504030201");
            List<int> counts = new List<int> { 30, 9, 9, 9, 9, 9, 9, 9, 9 };
            ReadData data = new ReadData(TypeDeviceGM.GMV2Mag);
            data.SetTypeDeviceInputInLineMAG(4, TypeDeviceInputLineGMMAG.eKey);

            // The counts go from 30 followed by eight nines to 30, 3, 3, 0, 4 and then zeros; only
            // the first entry stays as it was.
            data.DefaultDevice(ref data, ref grids, ref counts, TypeDeviceGM.GMV2Mag);

            Assert.Equal(new List<int> { 30, 3, 3, 0, 4, 0, 0, 0, 0 }, counts);
            string[] names = new DescriptionTypDevice().NameTypeDeviceMAG;
            Assert.Equal(names[0], grids[0].Rows[0].Cells[0].Value);
            Assert.Equal(TypeDeviceInputLineGMMAG.eMag, data.GetTypeDeviceInputOutLineMAG(0));
            for (int i = 1; i < 32; i++)
            {
                Assert.Equal("Не используется", grids[0].Rows[i].Cells[0].Value);
                Assert.Equal(TypeDeviceInputLineGMMAG.eNotUse, data.GetTypeDeviceInputOutLineMAG(i));
            }
            for (int i = 0; i < 30; i++)
            {
                Assert.Equal("Не используется", grids[1].Rows[i].Cells[0].Value);
                Assert.Equal(TypeDeviceInputLineGMMAG.eNotUse, data.GetTypeDeviceInputInLineMAG(i));
                for (int row = 0; row < 8; row++)
                {
                    // In the beep/BLK grid only rows 1 and 5 are checked, in every column.
                    Assert.Equal(row == 1 || row == 5, grids[2].Rows[row].Cells[i].Value);
                    Assert.Null(grids[5].Rows[row].Cells[i].Value);
                }
                Assert.Equal(TypeBreakBeep.m_In, data.GetTypeBeep(i));
                Assert.Equal(TypeBLK.m_Fire, data.GetTypeBLK(i));
            }
            for (int i = 0; i < 35; i++)
                Assert.Equal(i == 0 ? TypeRelayDevice.m_Protective : i == 1 ? TypeRelayDevice.m_Firefighter :
                             i == 2 ? TypeRelayDevice.m_Fault : TypeRelayDevice.m_Not_used, data.GetTypeRelay(i));
            for (int i = 0; i < 36; i++)
                Assert.Equal(TypeKeyDevice.m_Not_used, data.GetTypeKey(i));

            // The main unit has its three relays (outputs 3, 5, 6) and four keys; every other block none
            CInfoAboutRelay relays = data.GetTypeRelayForDevice(0);
            Assert.Equal(3, relays.Count());
            Assert.Equal(new[] { TypeRelayDevice.m_Protective, TypeRelayDevice.m_Fire, TypeRelayDevice.m_Fault },
                         new[] { relays.Get(0).Relay, relays.Get(1).Relay, relays.Get(2).Relay });
            Assert.Equal(new[] { 3, 5, 6 }, new[] { relays.Get(0).nIndex, relays.Get(1).nIndex, relays.Get(2).nIndex });
            CInfoAboutKey keys = data.GetTypeKeyForDevice(0);
            Assert.Equal(4, keys.Count());
            Assert.Equal(TypeKeyDevice.m_Not_used, keys.Get(3).Key);
            Assert.Equal(1, keys.Get(3).CheckZone[29]);
            // Every device index from 1 to 61 must carry no relays and no keys.
            for (int i = 1; i < 62; i++)
            {
                Assert.Equal(0, data.GetTypeRelayForDevice(i).Count());
                Assert.Equal(0, data.GetTypeKeyForDevice(i).Count());
            }
            AssertNoError();
        }

        [Fact]
        public void RelayRepliesCheckTheirFunctionRowAndSetTheRelayModel()
        {
            ClearErrorFile();
            // GMV2Mag relay grid [3]: rows 1-9 the function (not used, guard, alarm, fire, technological,
            // attention, start, starting, fault), 10 delay, 11 value, zones from 12; the main unit has three relays.
            // Reply: block 0x4E + relay, function, delay, value, upper level, zone bytes
            List<DataGridView> grids = new List<DataGridView> { TextGrid(32, 1), TextGrid(30, 1), TextGrid(8, 30), TextGrid(42, 35) };
            ReadData data = new ReadData(TypeDeviceGM.GMV2Mag);
            // Only device 0 gets a relay model, as an output-line main unit, so the replies below
            // can update its three relays.
            data.InitTypeRelayForDevice(0, TypeDeviceInputLineGMMAG.eMag, TypeMAGLine.eOutLine);

            // Four replies for blocks 0x4E to 0x51, one per relay column 0 to 3. Function codes
            // 14, 12, 13 and 9 check rows 7, 5, 6 and 9: start, technological, attention and
            // fault.
            ReadConfig(data, TypeDeviceGM.GMV2Mag, grids, Config(0x4E, 14, 5, 6, 0, 1), Config(0x4F, 12, 0, 0, 1, 1),
                       Config(0x50, 13, 0, 0, 0, 1), Config(0x51, 9, 7, 0, 0, 1));

            DataGridView grid = grids[3];
            Assert.Equal(new[] { 7 }, CheckedRows(grid, 0, 9));
            // Delay 5 and value 6 of the first reply land in rows 10 and 11 as bytes.
            Assert.Equal(new object[] { (byte)5, (byte)6 }, new[] { grid.Rows[10].Cells[0].Value, grid.Rows[11].Cells[0].Value });
            Assert.Equal(new[] { 5 }, CheckedRows(grid, 1, 9));
            Assert.Equal(new[] { 6 }, CheckedRows(grid, 2, 9));
            Assert.Equal(new[] { 9 }, CheckedRows(grid, 3, 9));
            CInfoAboutRelay relays = data.GetTypeRelayForDevice(0);
            Assert.Equal(new[] { TypeRelayDevice.m_Start, TypeRelayDevice.m_Technological, TypeRelayDevice.m_Attention },
                         new[] { relays.Get(0).Relay, relays.Get(1).Relay, relays.Get(2).Relay });
            // Each relay's type follows its checked row, and nIndex holds that row number: 7, 5
            // and 6.
            Assert.Equal(new[] { 7, 5, 6 }, new[] { relays.Get(0).nIndex, relays.Get(1).nIndex, relays.Get(2).nIndex });

            // GMV2Grand relay grid [4]: start and starting in row 4, technological in row 6; the main unit has three relays
            grids = new List<DataGridView> { TextGrid(1, 3), TextGrid(1, 1), TextGrid(1, 1), TextGrid(1, 1), TextGrid(41, 35) };
            data = new ReadData(TypeDeviceGM.GMV2Grand);
            data.InitTypeRelayForDevice(0, TypeDeviceInputLineGMV2.eBUPURIP);

            // On GMV2Grand, codes 14 and 15 both map to row 4 and code 12 to row 6. So code 12
            // lands one row lower than on GMV2Mag.
            ReadConfig(data, TypeDeviceGM.GMV2Grand, grids, Config(0x4E, 14), Config(0x4F, 15), Config(0x50, 12));

            Assert.Equal(new[] { 6 }, CheckedRows(grids[4], 2, 8));
            relays = data.GetTypeRelayForDevice(0);
            Assert.Equal(new[] { TypeRelayDevice.m_Start, TypeRelayDevice.m_Starting, TypeRelayDevice.m_Technological },
                         new[] { relays.Get(0).Relay, relays.Get(1).Relay, relays.Get(2).Relay });
            Assert.Equal(new[] { 4, 4, 6 }, new[] { relays.Get(0).nIndex, relays.Get(1).nIndex, relays.Get(2).nIndex });
            AssertNoError();
        }

        [Fact]
        public void PuBlockRepliesFillTheirSlot()
        {
            ClearErrorFile();
            // GMV2_PU: blocks 137..159 are slots 9..31, but block 148 is slot 0; code 7 is a keyboard
            List<DataGridView> grids = new List<DataGridView> { TextGrid(1, 1), TextGrid(33, 1), TextGrid(8, 1) };
            ReadData data = new ReadData(TypeDeviceGM.GMV2_PU);

            // Both blocks carry code 7. Block 148 fills slot 0, and 149 follows the rule 149 - 137
            // + 9 = 21, so only rows 0 and 21 get a value.
            ReadConfig(data, TypeDeviceGM.GMV2_PU, grids, Config(148, 7), Config(149, 7));

            Assert.Equal(new[] { 0, 21 }, Enumerable.Range(0, 33).Where(row => grids[1].Rows[row].Cells[0].Value != null));
            Assert.Equal(DescriptionTypDevice.NameTypeDevicePU[0], grids[1].Rows[0].Cells[0].Value);
            Assert.Equal(TypeDeviceInputLineGMPU.eKeyBoard, data.GetTypeDeviceInputLinePU(0));
            AssertNoError();
        }

        [Fact]
        public void GetDataHandsOnFramesWithTheirChecksumAndIdentificationNamesTheDevice()
        {
            ClearErrorFile();
            StatusStrip status = new StatusStrip();
            for (int i = 0; i < 6; i++)
                status.Items.Add(new ToolStripStatusLabel());
            // The parser writes the device name into the sixth status label, so the strip gets six
            // items and is handed over through Hwnd.
            Hwnd.m_StatusStrip = status;
            ReadData data = new ReadData(TypeDeviceGM.GMV2Mag);
            // 0x9F: type 0x02 (ГМ3), subtype 0, program revision 5, program 1, device revision 3, hardware 4
            byte[] frame = Frame(0xAA, 0x00, 0x32, 0x00, 0x07, 0x9F, 0x02, 0x00, 0x05, 0x01, 0x03, 0x04);
            byte[] frameWrong = (byte[])frame.Clone();
            // Flipping the lowest bit of the checksum is enough for the frame to be refused.
            frameWrong[frameWrong.Length - 1] ^= 0x01;
            // The stored info is reset so the type reads 0 until a valid frame arrives.
            InfoAboutDevice.SetInfoDevice(new InfoDevice());

            // A bad checksum leaves both the status label and the stored type untouched.
            Assert.False(data.GetData(frameWrong, TypeDeviceGM.GMV2Mag));
            Assert.Equal("", status.Items[5].Text);
            Assert.Equal(0, InfoAboutDevice.GetTypeDevice());

            Assert.True(data.GetData(frame, TypeDeviceGM.GMV2Mag));
            Assert.Equal(DescriptionTypDevice.NameDevice[(int)NumberDeviceDescription.eGM3], status.Items[5].Text);
            Assert.Equal(0x02, InfoAboutDevice.GetTypeDevice());
            // Type byte 2 leads to GMV3Mag and to the main-magistrator kind.
            Assert.Equal(TypeDeviceGM.GMV3Mag, InfoAboutDevice.GetTypeDeviceGM(InfoAboutDevice.GetTypeDevice()));
            Assert.Equal(TypeDeviceSoft.eMainMagistrator, InfoAboutDevice.GetNameTypeDevice());
            AssertNoError();
        }

        [Fact]
        public void FramesCarryTheirChecksumInByte5AndTheScanWalksTheAddresses()
        {
            ClearErrorFile();
            ReadData data = new ReadData(TypeDeviceGM.GMV2_UpdateSoft);
            CRC crc = new CRC();
            byte[] frame = { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88 };
            // CrcOk writes the header into bytes 0 to 2 and zeroes byte 4. It puts the checksum
            // into byte 5, computed while byte 5 is zero, and leaves bytes 3, 6 and 7 as they
            // were.
            data.CrcOk(ref frame);
            byte byCrc = frame[5];
            // Byte 5 is zeroed again to reproduce the bytes the checksum was computed over.
            frame[5] = 0x00;
            Assert.Equal(new byte[] { 0xAA, 0x00, 0x32, 0x44, 0x00, 0x00, 0x77, 0x88 }, frame);
            Assert.Equal(crc.CRC_16(0, frame), byCrc);

            // The scan probes 0xFD, then 0x33..0x54; the last address ends the scan, and the next starts at 0x33
            List<byte> addresses = new List<byte>();
            List<bool> results = new List<bool>();
            byte byAddress = 0;
            // Thirty-six calls cover one full scan and the start of the next. Call 0 gives 0xFD,
            // and calls 1 to 34 give 0x32 + i, from 0x33 to 0x54. Call 34 returns false as the
            // last, and call 35 starts again at 0x33 rather than 0xFD.
            for (int i = 0; i < 36; i++)
            {
                byte[] probe = new byte[8];
                results.Add(data.CrcFindDeviceMaster(ref probe, ref byAddress));
                // Every probe carries its address in byte 1 and follows the same checksum rule as
                // CrcOk.
                Assert.Equal(byAddress, probe[1]);
                Assert.Equal(0xAA, probe[0]);
                byCrc = probe[5];
                probe[5] = 0x00;
                Assert.Equal(crc.CRC_16(0, probe), byCrc);
                addresses.Add(byAddress);
            }
            Assert.Equal(new[] { 34 }, Enumerable.Range(0, 36).Where(i => !results[i]));
            Assert.Equal(0xFD, addresses[0]);
            for (int i = 1; i < 35; i++)
                Assert.Equal(0x32 + i, addresses[i]);
            Assert.Equal(0x33, addresses[35]);
            AssertNoError();
        }

        [Fact]
        public void ResetAndTimeFramesGiveTheirCommands()
        {
            ClearErrorFile();
            ReadData data = new ReadData(TypeDeviceGM.GMV2_UpdateSoft);
            TypeOperationGMUpdate[] operations = { TypeOperationGMUpdate.eDefaultSetting, TypeOperationGMUpdate.eClearCrc, TypeOperationGMUpdate.eResetDevice };
            byte[] commands = { 0x9F, 0xFA, 0xA0 };
            for (int i = 0; i < 3; i++)
            {
                byte[] frame = { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88 };
                data.SetDefaultReset(ref frame, operations[i]);
                // Bytes 1, 3 and 7 keep their old values and byte 5 takes the command. The last
                // byte is not filled with a checksum here.
                Assert.Equal(new byte[] { 0xAA, 0x22, 0x00, 0x44, 0x01, commands[i], 0x00, 0x88 }, frame);
            }

            // Bytes 6..9: the PC time in seconds since 1970, low byte first
            byte[] time = new byte[11];
            data.SetDateTime(ref time);
            // DateTime.Now is local time, so the expected count is local seconds since 1970. The
            // window of two seconds back and one ahead covers a second boundary between the two
            // readings.
            long nSeconds = (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
            long nFrame = BitConverter.ToUInt32(time, 6);
            Assert.InRange(nFrame, nSeconds - 2, nSeconds + 1);
            // Byte 10 stays zero.
            Assert.Equal(0, time[10]);
            AssertNoError();
        }

        [Fact]
        public void CountersAndLimitsSplitIntoTheirFields()
        {
            ClearErrorFile();
            ReadData data = new ReadData(TypeDeviceGM.GMV2_UpdateSoft);
            // Only the low four bits count, and their carry is dropped
            Assert.Equal(6, data.IncCounter(5));
            Assert.Equal(0, data.IncCounter(15));
            Assert.Equal(0x36, data.IncCounter(0x35));
            Assert.Equal(0xF0, data.IncCounter(0xFF));

            // A log index splits into the bits above the low eight and the low eight, and joins back
            foreach (int nIndex in new[] { 0, 200, 300, 1023, 7499 })
            {
                // For 7499, higt gets 7499 >> 8 = 29 and low gets 7499 & 0xFF = 75. GetSizePaket
                // gives back 29 * 256 + 75.
                ItemsLog item = data.IncItemLog(nIndex);
                Assert.Equal(nIndex >> 8, item.higt);
                Assert.Equal(nIndex & 0xFF, item.low);
                Assert.Equal(nIndex, data.GetSizePaket(item));
            }

            // The limit goes to the device in tens
            ItemsLog limit = data.ConvertLimitTextToByte("3000");
            Assert.Equal(1, limit.higt);
            Assert.Equal(44, limit.low);
            // Empty text gives zero in both fields without logging, since AssertNoError follows.
            limit = data.ConvertLimitTextToByte("");
            Assert.Equal(0, limit.higt + limit.low);
            AssertNoError();
        }

        [Fact]
        public void ClearFindKeyTmEmptiesThePortKeySet()
        {
            ClearErrorFile();
            ReadData data = new ReadData(TypeDeviceGM.GMV2Grand);
            // offsetForSaveKey is global state. It is set for this test and put back to 0 at the
            // end.
            State.offsetForSaveKey = 33;
            // 241 codes, the last again for port 1, key 1: it takes a slot past 240
            for (int i = 0; i <= 240; i++)
                Assert.False(data.FindKeyTM("00-00-00-00-00-" + i.ToString("X2"), i % 8, i / 8 % 30));
            // In the loop, code 240 (F0) went to port 240 % 8 = 0 and key 240 / 8 % 30 = 0, so
            // asking again for port 0, key 0 finds it.
            Assert.True(data.FindKeyTM("00-00-00-00-00-F0", 0, 0));

            data.ClearFindKeyTm();

            // After clearing, the same code counts as new again.
            Assert.False(data.FindKeyTM("00-00-00-00-00-F0", 0, 0));
            State.offsetForSaveKey = 0;
            AssertNoError();
        }

        [Fact]
        public void KeysAndHexTextBecomeBytes()
        {
            ClearErrorFile();
            ReadData data = new ReadData(TypeDeviceGM.GMV2_UpdateSoft);
            byte[] key = new byte[6];
            // Six hex pairs split by hyphens, in upper or lower case, become six bytes.
            Assert.True(data.KeyToInt("01-a2-B3-04-50-FF", ref key));
            Assert.Equal(new byte[] { 0x01, 0xA2, 0xB3, 0x04, 0x50, 0xFF }, key);
            // Empty text and a non-hex digit both fail.
            Assert.False(data.KeyToInt("", ref key));
            Assert.False(data.KeyToInt("01-G2-B3-04-50-FF", ref key));

            byte[] bytes = new byte[3];
            Assert.True(data.HexToInt("0a1B2c", ref bytes));
            Assert.Equal(new byte[] { 0x0A, 0x1B, 0x2C }, bytes);
            // Hex text is read in pairs to fill the array. A space or a non-hex character fails
            // the parse.
            Assert.False(data.HexToInt("0A  2C", ref bytes));
            Assert.False(data.HexToInt("0AZZ2C", ref bytes));
            AssertNoError();

            // Text too short, or with a separator out of place, is not a key: the parse fails
            Assert.False(data.KeyToInt("01-A2-B3-04-50", ref key));
            Assert.False(data.KeyToInt("01-A2-B3-04-50-F", ref key));
            Assert.False(data.KeyToInt("01-A2B3-04-50-FF", ref key));
            Assert.False(data.HexToInt("0A1B2", ref bytes));
            Assert.False(data.HexToInt("0A:B2C", ref bytes));
            // The log is cleared rather than checked after these failing parses, so anything they
            // may log does not reach the next test.
            ClearErrorFile();
        }
    }
}
