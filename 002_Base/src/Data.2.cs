/*
 * Handles one incoming byte array: Typ selects a device-specific block, the byte at index 5
 * selects a case inside it, and bytes from index 6 on carry that case's data. Nothing happens
 * unless byte 4 is nonzero. Any exception is written by CError.WriteErrorFile and not rethrown.
 * The handlers keep multi-step exchanges going through the shared State object: counters such as
 * nNumberSh, nNumberImemTM, lShowRecord and lAdrressRecord move only when the reply's bytes match
 * their current values, and delay flags become running flags on the first matching reply. Results
 * go into DataGridView cells picked by index in ListDataGrid, into infoCountData, into the key
 * arrays, and into m_TextStateSh and the button lists, which are changed under Monitor on
 * State.m_lockerButtonClik.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using PassportEditControl;
using TelefonEditControl;
using HSEditControl;

namespace Base
{
    partial class Data
    {
        /// <summary>
        /// Entry point for one byte array. byArray must be long enough for the bytes each case
        /// reads; the log cases check for 16 bytes and the Grand config load checks for 20, and
        /// other cases do not check. ListDataGrid is indexed by fixed positions that differ per
        /// device block, so its order must match the grids that block expects. The config-header
        /// branches write infoCountData[0] to [4], so that list needs at least five entries there,
        /// and the Grand info case writes infoCountData[0] without a null check.
        /// </summary>
        public void DATA(byte[] byArray, TypeDeviceGM Typ, List<DataGridView> ListDataGrid, List<Int32> infoCountData)
        {
            // Holds lShowRecord as text for the debug protocol lines written by the error and log
            // cases.
            String m_sLogText;
            // Used only by the Grand config header to reach the first cell of grid 0.
            DataGridViewCell cell;

            // The whole body is inside one try, so a throw partway through a case leaves any State
            // changes made before it in place.
            try
            {
                // Byte 4 gates all handling: when it is zero, the method returns without touching
                // State, the grids or the arrays.
                if (byArray[4] != 0x00)
                {
                    // This block and the PU block below are separate if statements, not one
                    // else-if chain; since Typ holds a single value, at most one of them runs, and
                    // the chain that starts at GMV2_UpdateSoft is tested after both.
                    if (Typ == TypeDeviceGM.GMV2Mag || Typ == TypeDeviceGM.GMV3Mag)
                    {
                        // Byte 5 picks the Mag case; a value with no matching case leaves
                        // everything unchanged.
                        switch (byArray[5])
                        {
                            // Error reply for the Mag block.
                            case 0x81:
                                // While a key save, key read or key delete is running, this error
                                // reply is ignored, so those key steps are not turned into a log
                                // read or an error message.
                                if (!State.bSaveKeyTM && !State.bGetKeyFromDevice && !State.bDeleteKeyTM)
                                {
                                    // Sets both the error flag and bReadLog; the developer program
                                    // type also gets a debug line with the current lShowRecord
                                    // followed by " Error ".
                                    State.bMessageError = true;
                                    State.bReadLog = true;
                                    m_sLogText = State.lShowRecord.ToString();
                                    if(CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Developer)
                                        CError.WriteDebugeProtocolFile(m_sLogText + " Error ");
                                }
                                break;

                            // Device-info reply: bytes 6 to 11 are copied field by field into
                            // DeviceInfo and handed to InfoAboutDevice.
                            case 0x9F:
                                DeviceInfo.nTypyDevice              = byArray[6];
                                // In the Mag and PU blocks byte 7 goes to nSubTypeDevice; the
                                // Grand, UpdateSoft, Log, UpdateTime and POST blocks store the
                                // same byte in nCounterSh.
                                DeviceInfo.nSubTypeDevice           = byArray[7];
                                DeviceInfo.nNumberRevisionProgramSoft = byArray[8];
                                DeviceInfo.nNumberProgramSoft       = byArray[9];
                                DeviceInfo.nNumberRevisionDevice    = byArray[10];
                                DeviceInfo.nNumberRevisionHardware  = byArray[11];
                                InfoAboutDevice.SetInfoDevice(DeviceInfo);

                                String sTypeDevice = null;
                                // Only type byte 0x02 is recognised here; Typ then picks between
                                // the plain and the V3 name, so GMV3Mag shows the eGM3V3 entry and
                                // GMV2Mag shows eGM3.
                                switch (byArray[6])
                                {
                                    case 0x02:
                                        sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGM3];
                                        if (Typ == TypeDeviceGM.GMV3Mag)
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGM3V3];
                                        break;

                                    default:
                                        // Any other type byte gives the Unidentified name, which
                                        // the check below uses to skip the dialog request.
                                        sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.Unidentified];
                                        break;
                                }
                                // The status strip text is set before the dialog decision, so even
                                // an unidentified device name is shown.
                                Control.SetTextToolStripStatus(Hwnd.m_StatusStrip, sTypeDevice, Typ);
                                // For a recognised device, a pending bGetInfoSystem becomes a
                                // bSchowDlgFrage request unless the program type is m_Reg. In this
                                // Mag block bGetInfoSystem is cleared only for a recognised
                                // device; for an unidentified one it stays set.
                                if (sTypeDevice != DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.Unidentified])
                                {
                                    if (CSettingProgramm.GetTypeProgram() != TypeProgramm.m_Reg)
                                    {
                                        if (State.bGetInfoSystem)
                                        {
                                            State.bSchowDlgFrage = true;
                                        }
                                    }
                                    State.bGetInfoSystem = false;
                                }
                                break;

                            // Key reply. Byte 6 carries zone plus offsetForSaveKey, byte 7 carries
                            // the key slot, and bytes 9 to 14 carry the key value.
                            case 0x9C:
                                // The reply is used only when it is for the zone and slot State
                                // expects. Example: offsetForSaveKey 33, nNumberSh 2 and
                                // nNumberImemTM 5 accept only byte 6 = 35 with byte 7 = 5; any
                                // other pair falls to the else branch that clears btMatches.
                                if (State.offsetForSaveKey + State.nNumberSh == byArray[6] && State.nNumberImemTM == byArray[7])
                                {
                                    // sKeyTM starts as null, and concatenating onto null in C#
                                    // yields just the appended text, so the first byte needs no
                                    // special case.
                                    String sKeyTM = null, m_sKeyTM = null;
                                    Int32 m_nCount = 0;

                                    // Builds the key text from byte 14 down to byte 9, two
                                    // upper-case hex digits per byte; byte 8 is not part of it.
                                    // Example: bytes 9..14 = 01 02 03 04 05 AB give
                                    // "AB0504030201".
                                    for (Int32 j = 6; j > 0; j--)
                                    {
                                        m_sKeyTM = Convert.ToString(byArray[8 + j], 16).ToUpper();
                                        // Convert.ToString(0, 16) is "0", so m_nCount ends as the
                                        // number of zero bytes among the six; 6 means the key slot
                                        // is empty and the text is "000000000000".
                                        if (m_sKeyTM == "0")
                                            m_nCount++;

                                        // Single hex digits get a leading zero so every byte adds
                                        // exactly two characters and the text is always twelve
                                        // characters long.
                                        if (m_sKeyTM.Length < 2)
                                        {
                                            m_sKeyTM = "0" + m_sKeyTM;
                                        }
                                        sKeyTM = sKeyTM + m_sKeyTM;
                                    }
                                    // Not a delete confirmation: the key is either stored in the
                                    // grid or, when empty, handled by the empty-key checks below.
                                    if (!State.bDeleteKeyTM)
                                    {
                                        // A key with at least one nonzero byte is written into the
                                        // grid.
                                        if (m_nCount != 6)
                                        {
                                            // Developer builds log each key read with its zone and
                                            // slot taken from bytes 6 and 7.
                                            if (CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Developer)
                                            {
                                                CError.WriteProtocolFile(" Чтение ключа ТМ " + sKeyTM + " ШС" + byArray[6].ToString() + " ТМ" + byArray[7].ToString());
                                            }
                                            // With offset 0, zones 1..30 fill the key grid. Rows
                                            // are indexed by key slot minus 1 and columns by zone
                                            // minus 1.
                                            if (State.offsetForSaveKey == 0 && State.nNumberSh < 31)
                                            {
                                                // Reuses the grid's current editing control when it
                                                // is a PassportEdit; otherwise a new PassportEdit is
                                                // made only to normalise the number.
                                                PassportEdit passportEdit = ListDataGrid[(Int32)NumberDataGride.eChoseKey].EditingControl as PassportEdit;
                                                if (passportEdit == null)
                                                {
                                                    passportEdit = new PassportEdit();
                                                }
                                                // Row is key slot minus 1 and column is zone minus
                                                // 1. An existing Passport in the cell keeps its
                                                // other data and only its Number is replaced; a
                                                // missing one is created from the key text.
                                                Passport passport = ListDataGrid[(Int32)NumberDataGride.eChoseKey].Rows[byArray[7] - 1].Cells[byArray[6] - 1].Value as Passport;
                                                if (passport == null)
                                                {
                                                    passport = new Passport(sKeyTM);
                                                }
                                                else
                                                {
                                                    passport.Number = sKeyTM;
                                                }
                                                // SetupControls followed by GetUpdateText runs the
                                                // key text through the PassportEdit, and the text it
                                                // returns, not the raw hex, is what gets stored.
                                                passportEdit.SetupControls(passport);
                                                passport.Number = passportEdit.GetUpdateText();
                                                // ArrayKeyTm is kept in step with the grid: the same
                                                // normalised number goes into the array and, through
                                                // the Passport, into the cell.
                                                ArrayKeyTm[byArray[7] - 1, byArray[6] - 1] = passport.Number;
                                                ListDataGrid[(Int32)NumberDataGride.eChoseKey].Rows[byArray[7] - 1].Cells[byArray[6] - 1].Value = passport;
                                                // DataGridView.UpdateCellValue takes the column
                                                // first and then the row, which is why byte 6 - 1
                                                // comes before byte 7 - 1 here.
                                                ListDataGrid[(Int32)NumberDataGride.eChoseKey].UpdateCellValue(byArray[6] - 1, byArray[7] - 1);
                                            }
                                            else if (State.offsetForSaveKey == 33 && State.nNumberSh > 0 && State.nNumberSh < 31)
                                            {
                                                // With offset 33 the key goes to the port-access
                                                // grid and ArrayPortKeyTm instead of the key grid.
                                                PassportEdit passportEdit = ListDataGrid[(Int32)NumberDataGride.eChosePortAccess].EditingControl as PassportEdit;
                                                if (passportEdit == null)
                                                {
                                                    passportEdit = new PassportEdit();
                                                }
                                                // The column is byte 6 minus the offset minus 1.
                                                // Example: byte 6 = 35 with offset 33 gives column
                                                // 1, the second zone.
                                                Passport passport = ListDataGrid[(Int32)NumberDataGride.eChosePortAccess].Rows[byArray[7] - 1].Cells[byArray[6] - State.offsetForSaveKey - 1].Value as Passport;
                                                if (passport == null)
                                                {
                                                    passport = new Passport(sKeyTM);
                                                }
                                                else
                                                {
                                                    passport.Number = sKeyTM;
                                                }
                                                passportEdit.SetupControls(passport);
                                                passport.Number = passportEdit.GetUpdateText();
                                                // ArrayPortKeyTm gets the same normalised number as
                                                // the cell, mirroring ArrayKeyTm in the offset-0
                                                // branch.
                                                ArrayPortKeyTm[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = passport.Number;
                                                ListDataGrid[(Int32)NumberDataGride.eChosePortAccess].Rows[byArray[7] - 1].Cells[byArray[6] - State.offsetForSaveKey - 1].Value = passport;
                                                ListDataGrid[(Int32)NumberDataGride.eChosePortAccess].UpdateCellValue(byArray[6] - State.offsetForSaveKey - 1, byArray[7] - 1);
                                            }
                                        }
                                        else
                                        {
                                            // An empty key with offset 0. ArrayKeyTmIndex holds,
                                            // for each slot and zone, the position of that key in
                                            // ArrayRepitionKeyTm.
                                            if (State.offsetForSaveKey == 0)
                                            {
                                                // Reading a single key from the device: if the
                                                // stored entry for this slot is not the all-zero
                                                // text, the slot has become empty, so all three
                                                // arrays drop it.
                                                if (State.bGetKeyFromDevice)
                                                {
                                                    if (ArrayRepitionKeyTm[Convert.ToInt32(ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] != "00-00-00-00-00-00")
                                                    {
                                                        ArrayKeyTm[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                        ArrayRepitionKeyTm[Convert.ToInt32(ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] = null;
                                                        ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                        // Sets bSaveKeyTM, clears the read flag and returns
                                                        // before nNumberImemTM and lShowRecord change, so
                                                        // the slot counters stay on this key.
                                                        State.bSaveKeyTM = true;
                                                        State.bGetKeyFromDevice = false;
                                                        return;
                                                    }
                                                }
                                                // Same check for the BPO read, which ends by setting
                                                // bSaveBPOTM instead of bSaveKeyTM.
                                                if (State.bGetKeyFromBPODevice)
                                                {
                                                    if (ArrayRepitionKeyTm[Convert.ToInt32(ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] != "00-00-00-00-00-00")
                                                    {
                                                        ArrayKeyTm[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                        ArrayRepitionKeyTm[Convert.ToInt32(ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] = null;
                                                        ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                        State.bSaveBPOTM = true;
                                                        State.bGetKeyFromBPODevice = false;
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Delete confirmation: the delete and read flags are
                                        // cleared and bSaveKeyTM is set.
                                        State.bGetKeyFromDevice = false;
                                        State.bDeleteKeyTM = false;
                                        State.bSaveKeyTM = true;
                                        // If the device now reports the slot as all zeros,
                                        // SetKeyTM clears it using zero-based slot and zone taken
                                        // from State, not from the reply bytes.
                                        if (sKeyTM == "000000000000")
                                            SetKeyTM(State.nNumberImemTM - 1, State.nNumberSh - 1, null);
                                        // Leaves the switch without moving to the next slot or
                                        // counting a record.
                                        break;
                                    }

                                    // Moves on to the next key slot after a stored key or an empty
                                    // key that did not end the step above.
                                    State.nNumberImemTM++;

                                    // Each zone has slots 1 to 8; after slot 8 the slot returns to
                                    // 1 and the zone number is passed to
                                    // GetIndexNextDeviceForKeyMAG. Example: slot 8 of zone 3
                                    // becomes slot 1, and 4 is handed over as the candidate zone.
                                    if (State.nNumberImemTM > 8)
                                    {
                                        State.nNumberImemTM = 1;
                                        State.nNumberSh++;
                                        int nNextSh = GetIndexNextDeviceForKeyMAG(State.nNumberSh);
                                        // A result of -1 sets bStopLoadKeyTM and leaves nNumberSh
                                        // at the incremented value; any other result becomes the
                                        // new zone.
                                        if (nNextSh == -1)
                                        {
                                            State.bStopLoadKeyTM = true;
                                        }
                                        else
                                        {
                                            State.nNumberSh = nNextSh;
                                        }
                                    }
                                    // A BPO read ends after one key: bSaveBPOTM is set and the
                                    // method returns, so lShowRecord is not counted.
                                    if (State.bGetKeyFromBPODevice)
                                    {
                                        State.bSaveBPOTM = true;
                                        State.bGetKeyFromBPODevice = false;
                                        return;
                                    }
                                    else
                                         if (!State.bGetKeyFromDevice)
                                         {
                                             // During a bulk key load each accepted key adds one
                                             // to lShowRecord.
                                             State.lShowRecord++;
                                             break; 
                                         }
                                         else
                                         {
                                             // A single key read from the device also ends here,
                                             // by setting bSaveKeyTM and clearing
                                             // bGetKeyFromDevice.
                                             State.bSaveKeyTM = true;
                                             State.bGetKeyFromDevice = false;
                                             State.lShowRecord++;
                                             break;
                                         }
                                    }
                                    else
                                    {
                                        // A reply for another zone or slot only clears btMatches;
                                        // the counters stay put.
                                        State.btMatches = false;
                                    }                                
                                break;

                            // Config reply. Byte 6 carries the config item number, and the reply
                            // counts only when it equals nNumberSh.
                            case 0x8D:
                                if (State.nNumberSh == byArray[6])
                                {
                                    // Loading config from the device; a pending bLoadConfigDelay
                                    // becomes bLoadConfig on the first matching reply.
                                    if (State.bLoadConfig || State.bLoadConfigDelay)
                                    {
                                        // Item 0x28 is the header and is handled first; it sets
                                        // the counts and jumps nNumberSh to 0x81.
                                        if (byArray[6] == 0x28)
                                        {
                                            if (State.bLoadConfigDelay)
                                            {
                                                State.bLoadConfig = true;
                                            }
                                            State.bLoadConfigDelay = false;

                                            // MessageBox.Show is modal, so handling of this reply
                                            // stops until the message is closed when the stored
                                            // device type is not eMainMagistrator.
                                            if(InfoAboutDevice.GetNameTypeDevice() != TypeDeviceSoft.eMainMagistrator)
                                                MessageBox.Show("Не верный тип Мастера");

                                            DescriptionTypDevice dt = new DescriptionTypDevice();
                                            // Device 0 is set up as a Mag device before the item
                                            // replies that fill its relay and key grids arrive.
                                            SetTypeDeviceInputOutLineMAG(0, TypeDeviceInputLineGMMAG.eMag);
                                            InitTypeRelayForDevice(0, TypeDeviceInputLineGMMAG.eMag, TypeMAGLine.eOutLine);
                                            InitTypeKeyForDevice(0, TypeDeviceInputLineGMMAG.eMag, TypeMAGLine.eOutLine);

                                            // Counts kept by the caller. [2] is byte 0x0B, [3] is
                                            // 0, [1] is [2] plus [3] with 3 used when [2] is 0,
                                            // and [4] is 4 plus byte 0x0A when that byte is at
                                            // most 32. Example: 0x0B = 7 and 0x0A = 10 give [1] 7,
                                            // [2] 7, [4] 14; 0x0B = 0 and 0x0A = 40 give [1] 3,
                                            // [4] 4.
                                            infoCountData[0] = 0;
                                            infoCountData[2] = byArray[0x0B];
                                            infoCountData[3] = 0;
                                            infoCountData[1] = (infoCountData[2] == 0 ? 3 : infoCountData[2]) + infoCountData[3];
                                            infoCountData[4] = 4 + ((byArray[0x0A] <= 32) ? byArray[0x0A] : 0);
                                            // The header break below skips the shared increment,
                                            // so 0x81 itself is the next item expected.
                                            State.nNumberSh = 0x81;
                                            infoCountDataSave = infoCountData;
                                            break;
                                        }
                                        else if (byArray[6] >= 0x20 && byArray[6] < 0x24)
                                        {
                                            SetGroupDeviceInDataGrid(byArray, ListDataGrid[10], Typ);
                                        }
                                        else if (byArray[6] >= 0x2A && byArray[6] < 0x4E)
                                        {
                                            SetTactisKeyInDataGrid(byArray, ListDataGrid[4], Typ);
                                        }
                                        else if (byArray[6] >= 0x4E && byArray[6] < 0x71)
                                        {
                                            SetTactisRelayInDataGrid(byArray, ListDataGrid[3], Typ);
                                        }
                                        else if (byArray[6] >= 0x81 && byArray[6] < 0x88)
                                        {
                                            // Three system ranges use the same filler and pass
                                            // infoCountData on. 0x88 and 0xA1 match none of them,
                                            // so a reply for those items only advances the
                                            // counter.
                                            SetSystemInDataGrid(byArray, ListDataGrid, Typ, infoCountData);
                                        }
                                        else if (byArray[6] >= 0x89 && byArray[6] <= 0xA0)
                                        {
                                            SetSystemInDataGrid(byArray, ListDataGrid, Typ, infoCountData);
                                        }
                                        else if (byArray[6] >= 0xA2 && byArray[6] < 0xC0)
                                        {
                                            SetSystemInDataGrid(byArray, ListDataGrid, Typ, infoCountData);
                                        }
                                        else if (byArray[6] >= 200 && byArray[6] < 208)
                                        {
                                            // Telephone numbers go into grid 7 and are always
                                            // parsed with the GMV2Grand layout, whatever Typ is.
                                            SetNumberTelefon(byArray, ListDataGrid[7], TypeDeviceGM.GMV2Grand);
                                        }
                                        else if (byArray[6] >= 208 && byArray[6] < 216)
                                        {
                                            // SMS parameters share grid 7 with the telephone
                                            // numbers.
                                            SetParameterSMSInDataGrid(byArray, ListDataGrid[7], infoCountData, Typ);
                                        }
                                        else if (byArray[6] == 216)
                                        {
                                            SetExeParameterSMSInDataGrid(byArray, ListDataGrid[8], Typ);
                                        }
                                        else if (byArray[6] == 217)
                                        {
                                            // Items 217 to 247 go to grid 11 for GMV3Mag and to
                                            // grid 8 otherwise, the same grid as item 216 on
                                            // GMV2Mag.
                                            SetDeccriptionSMSInDataGrid(byArray, Typ == TypeDeviceGM.GMV3Mag ? ListDataGrid[11] : ListDataGrid[8], Typ);
                                        }
                                        else if (byArray[6] >= 218 && byArray[6] < 248)
                                        {
                                            SetDeccriptionSMSInDataGrid(byArray, Typ == TypeDeviceGM.GMV3Mag ? ListDataGrid[11] : ListDataGrid[8], Typ);
                                        }
                                        // Next item and jumps. GMV2Mag gives 0x81..0x9F,
                                        // 0xA2..0xBF, then 42..112 (0x2A..0x70), then 200 up.
                                        // GMV3Mag also takes 0xA0, and after 0xBF goes to 32..35,
                                        // then 42..112, then 200 up. Numbers past 247 have no
                                        // filler here.
                                        State.nNumberSh++;
                                        if (Typ == TypeDeviceGM.GMV2Mag && State.nNumberSh == 0xA0)
                                        {
                                            State.nNumberSh = 0xA2;
                                        }
                                        else if (Typ == TypeDeviceGM.GMV3Mag && State.nNumberSh == 0xA1)
                                        {
                                            State.nNumberSh = 0xA2;
                                        }
                                        else if (State.nNumberSh == 0xC0)
                                        {
                                            if (Typ == TypeDeviceGM.GMV2Mag)
                                            {
                                                State.nNumberSh = 42;
                                            }
                                            else
                                            {
                                                State.nNumberSh = 32;
                                            }
                                        }
                                        else if (Typ == TypeDeviceGM.GMV3Mag && State.nNumberSh == 36)
                                        {
                                            State.nNumberSh = 42;
                                        }
                                        else if (State.nNumberSh == 113)
                                        {
                                            State.nNumberSh = 200;
                                        }
                                        // One more item counted in lShowRecord.
                                        State.lShowRecord++;
                                    }
                                    else if (State.bSaveConfig || State.bSaveConfigReg || State.bSaveConfigDelay)
                                    {
                                        State.nNumberSh++;
                                        if (State.bSaveConfigDelay)
                                        {
                                            State.bSaveConfig = true;
                                        }
                                        State.bSaveConfigDelay = false;

                                        // In the save order, item 41 is followed by 0x81; the
                                        // other jumps match the load order above.
                                        if (State.nNumberSh == 41)
                                        {
                                            State.nNumberSh = 0x81;
                                        }
                                        else if (Typ == TypeDeviceGM.GMV2Mag && State.nNumberSh == 0xA0)
                                        {
                                            State.nNumberSh = 0xA2;
                                        }
                                        else if (Typ == TypeDeviceGM.GMV3Mag && State.nNumberSh == 0xA1)
                                        {
                                            State.nNumberSh = 0xA2;
                                        }
                                        else if (State.nNumberSh == 0xC0)
                                        {
                                            if (Typ == TypeDeviceGM.GMV2Mag)
                                            {
                                                State.nNumberSh = 42;
                                            }
                                            else
                                            {
                                                State.nNumberSh = 32;
                                            }
                                        }
                                        else if (Typ == TypeDeviceGM.GMV3Mag && State.nNumberSh == 36)
                                        {
                                            State.nNumberSh = 42;
                                        }
                                        else if (State.nNumberSh == 113)
                                        {
                                            State.nNumberSh = 200;
                                        }
                                        State.lShowRecord++;
                                    }
                                }
                                break;

                            // Log record reply.
                            case 0x86:
                                // bNotWrite is a field reset on each call; it marks a record
                                // already seen in this read.
                                bNotWrite = false;
                                // Both counters at zero mean a new log read has started, so the
                                // set of seen records in Time is emptied.
                                if (State.lAdrressRecord == 0 && State.lShowRecord == 0)
                                {
                                    Time.Clear();
                                }
                                // A frame shorter than 16 bytes sets bReadLog and is dropped
                                // before the dedup key or the record counters are touched.
                                if (byArray.Length < 16)
                                {
                                    State.bReadLog = true;
                                    break;
                                }
                                // The dedup key is the decimal text of bytes 7, 8 and 10..13
                                // joined with spaces. Byte 9 is left out of the key.
                                String m_sValue = byArray[7].ToString() + " " + byArray[8].ToString() + " " + byArray[10].ToString() + " " +
                                                  byArray[11].ToString() + " " + byArray[12].ToString() + " " + byArray[13].ToString();
                                // Example: bytes 7..13 = 5 1 9 20 30 40 50 give the key "5 1 20 30
                                // 40 50"; a second record with the same key but a different byte 9
                                // counts as a repeat and is not shown.
                                if (!Time.Contains(m_sValue))
                                {
                                    Time.Add(m_sValue);
                                }
                                else
                                {
                                    bNotWrite = true;

                                }
                                // A translated log always counts records, even when bReadLog was
                                // clear.
                                if (State.bTransledLog)
                                {
                                    State.bReadLog = true;
                                }
                                // Only first-seen records are shown and checked for state changes.
                                if (!bNotWrite)
                                {
                                    if (CSettingProgramm.IsVisibleLogGMMAG())
                                    {
                                        // The Mag log appends at the grid's current row count.
                                        AddRowMAG(ListDataGrid[9], byArray, State.bReadLog, ListDataGrid[9].RowCount, TypeDeviceGM.Unidentified);             
                                    }
                                    // State 0xFF is not looked up in NameStateApc.
                                    if (byArray[7] != 0xFF)
                                    {
                                        // A "ЧАСЫ" state record clears bSetTimeDevice.
                                        if (DescriptionDevice.NameStateApc[byArray[7]] == "ЧАСЫ")
                                        {
                                            State.bSetTimeDevice = false;
                                        }
                                        // After a reset request, the first record with state
                                        // "ВКЛ", "-АКК" or "+АКК" asks for device info again with
                                        // bGetInfoSystemNoRead set and ends the reset wait.
                                        if (State.bResstDevice)
                                        {
                                            if (DescriptionDevice.NameStateApc[byArray[7]] == "ВКЛ" ||
                                                DescriptionDevice.NameStateApc[byArray[7]] == "-АКК" ||
                                                DescriptionDevice.NameStateApc[byArray[7]] == "+АКК")
                                            {
                                                State.bGetInfoSystemNoRead = true;
                                                State.bGetInfoSystem = true;
                                                State.bResstDevice = false;
                                            }
                                        }
                                    }
                                }
                                // Runs for repeated records too, so each received record moves the
                                // address, not only the new ones.
                                if (State.bReadLog)
                                {
                                    // The first record of a read supplies the start address
                                    // through HiLowToNumber.
                                    if (State.lAdrressRecord == 0 && State.lShowRecord == 0)
                                    {
                                        Boolean m_bApc = false;
                                        State.lAdrressRecord = HiLowToNumber(byArray, TypString.eChoseTime, ref m_bApc);
                                    }
                                    // Each record steps the address down by one, and 0 or below
                                    // wraps to 7499 for Mag. Example: start 500 gives 499 after
                                    // the first record; start 1 gives 0, which becomes 7499.
                                    State.lAdrressRecord--;
                                    if (State.lAdrressRecord == 0 || State.lAdrressRecord < 0)
                                    {
                                        State.lAdrressRecord = 7499;
                                    }
                                    State.lShowRecord++;
                                    // lShowRecord counts records; developer builds log the new
                                    // count.
                                    m_sLogText = State.lShowRecord.ToString();
                                    if(CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Developer)
                                        CError.WriteDebugeProtocolFile(m_sLogText);
                                }
                                break;
                        }
                    }

                    // PU block, for GMV2_PU and GMV3_PU.
                    if (Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU)
                    {
                        switch (byArray[5])
                        {
                            // Device-info reply: same byte layout as the Mag block.
                            case 0x9F:
                                DeviceInfo.nTypyDevice              = byArray[6];
                                DeviceInfo.nSubTypeDevice           = byArray[7];
                                DeviceInfo.nNumberRevisionProgramSoft = byArray[8];
                                DeviceInfo.nNumberProgramSoft       = byArray[9];
                                DeviceInfo.nNumberRevisionDevice    = byArray[10];
                                DeviceInfo.nNumberRevisionHardware  = byArray[11];
                                InfoAboutDevice.SetInfoDevice(DeviceInfo);

                                String sTypeDevice = null;
                                // Type bytes 0x01 and 0x0E are recognised; GMV3_PU picks the V3
                                // name of each.
                                switch (byArray[6])
                                {
                                    case 0x01:
                                        sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGMPU];
                                        if (Typ == TypeDeviceGM.GMV3_PU)
                                        {
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGMPUV3];
                                        }
                                        break;

                                    case 0x0E:
                                        sTypeDevice =  DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.ePU];
                                        if (Typ == TypeDeviceGM.GMV3_PU)
                                        {
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.ePUV3];
                                        }
                                        break;

                                    default:
                                        sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.Unidentified];
                                        break;
                                }
                                // The status strip is always told GMV2_PU here, also for a GMV3_PU
                                // device.
                                Control.SetTextToolStripStatus(Hwnd.m_StatusStrip, sTypeDevice, TypeDeviceGM.GMV2_PU);
                                if (sTypeDevice != DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.Unidentified])
                                {
                                    if (CSettingProgramm.GetTypeProgram() != TypeProgramm.m_Reg)
                                    {
                                        if (State.bGetInfoSystem)
                                        {
                                            State.bSchowDlgFrage = true;
                                        }
                                    }
                                }
                                // Unlike the Mag block, bGetInfoSystem is cleared even when the
                                // device name is unidentified.
                                State.bGetInfoSystem = false;

                                break;

                            // PU key reply; the match uses nNumberSh without offsetForSaveKey, so
                            // byte 6 is the zone itself.
                            case 0x9C:
                                if (State.nNumberSh == byArray[6] && State.nNumberImemTM == byArray[7])
                                {
                                    String m_sKeyTM, sKeyTM = null;
                                    Int32 m_nCount = 0;

                                    // Builds the twelve-character hex key from bytes 14 down to 9,
                                    // as in the Mag block.
                                    for (Int32 j = 6; j > 0; j--)
                                    {
                                        m_sKeyTM = Convert.ToString(byArray[8 + j], 16).ToUpper();
                                        if (m_sKeyTM == "0")
                                            m_nCount++;

                                        if (m_sKeyTM.Length < 2)
                                        {
                                            m_sKeyTM = "0" + m_sKeyTM;
                                        }
                                        sKeyTM = sKeyTM + m_sKeyTM;
                                    }
                                    if (!State.bDeleteKeyTM)
                                    {
                                        if (m_nCount != 6)
                                        {
                                            if (CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Developer)
                                            {
                                                CError.WriteProtocolFile(" Чтение ключа ТМ " + sKeyTM + " ШС" + byArray[6].ToString() + " ТМ" + byArray[7].ToString());
                                            }
                                            // On PU only zone 1 holds keys: the group grid and
                                            // ArrayKeyTm have one column.
                                            if (State.nNumberSh < 2)
                                            {
                                                // Keys go into the eChoseGroup grid with the same
                                                // normalise-then-store steps as the Mag key grid.
                                                PassportEdit passportEdit = ListDataGrid[(Int32)NumberDataGride.eChoseGroup].EditingControl as PassportEdit;
                                                if (passportEdit == null)
                                                {
                                                    passportEdit = new PassportEdit();
                                                }
                                                Passport passport = ListDataGrid[(Int32)NumberDataGride.eChoseGroup].Rows[byArray[7] - 1].Cells[byArray[6] - 1].Value as Passport;
                                                if (passport == null)
                                                {
                                                    passport = new Passport(sKeyTM);
                                                }
                                                else
                                                {
                                                    passport.Number = sKeyTM;
                                                }
                                                passportEdit.SetupControls(passport);
                                                passport.Number = passportEdit.GetUpdateText();
                                                ArrayKeyTm[byArray[7] - 1, byArray[6] - 1] = passport.Number;
                                                ListDataGrid[(Int32)NumberDataGride.eChoseGroup].Rows[byArray[7] - 1].Cells[byArray[6] - 1].Value = passport;
                                                ListDataGrid[(Int32)NumberDataGride.eChoseGroup].UpdateCellValue(byArray[6] - 1, byArray[7] - 1);
                                            }
                                        }
                                        else
                                        {
                                            // PU has only the device-read check for an empty key;
                                            // there is no BPO path in this block.
                                            if (State.bGetKeyFromDevice)
                                            {
                                                if (ArrayRepitionKeyTm[Convert.ToInt32(ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] != "00-00-00-00-00-00")
                                                {
                                                    ArrayKeyTm[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                    ArrayRepitionKeyTm[Convert.ToInt32(ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] = null;
                                                    ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                    State.bSaveKeyTM = true;
                                                    State.bGetKeyFromDevice = false;
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Delete confirmation, same handling as the Mag block.
                                        State.bGetKeyFromDevice = false;
                                        State.bDeleteKeyTM = false;
                                        State.bSaveKeyTM = true;
                                        if (sKeyTM == "000000000000")
                                            SetKeyTM(State.nNumberImemTM - 1, State.nNumberSh - 1, null);
                                        break;
                                    }

                                    // Slots 1 to 8 per zone; unlike Mag, the zone simply
                                    // increments with no lookup of the next zone.
                                    State.nNumberImemTM++;
                                    if (State.nNumberImemTM > 8)
                                    {
                                        State.nNumberImemTM = 1;
                                        State.nNumberSh++;
                                    }
                                        // A bulk load counts the key; a single read sets
                                        // bSaveKeyTM and ends.
                                        if (!State.bGetKeyFromDevice)
                                        {
                                            State.lShowRecord++;
                                            break; 
                                        }
                                        else
                                        {
                                            State.bSaveKeyTM = true;
                                            State.bGetKeyFromDevice = false;
                                            State.lShowRecord++;
                                            break;
                                        }
                                }
                                else
                                {
                                    State.btMatches = false;
                                }
                                break;

                            // PU config reply, accepted only when byte 6 equals nNumberSh.
                            case 0x8D:
                                    if (State.nNumberSh == byArray[6])
                                    {
                                        if (State.bLoadConfig || State.bLoadConfigDelay)
                                        {
                                            if (State.bLoadConfigDelay)
                                            {
                                                State.bLoadConfig = true;
                                            }
                                            State.bLoadConfigDelay = false;

                                            // When the setting is on, every load reply is written
                                            // to the config file as decimal bytes each followed by
                                            // a space. Example: bytes 1, 2, 255 give "1 2 255 ".
                                            if (CSettingProgramm.IsSaveKonfigInFile())
                                            {
                                                String sKonfig = null;
                                                for (Int32 i = 0; i < byArray.Length; i++)
                                                {
                                                    sKonfig += Convert.ToString((Int32)byArray[i], 10);
                                                    sKonfig += " ";                                            
                                                }
                                                CError.WriteKonfigFile(sKonfig);
                                            }
                                            // Header item 0x28: sets the input line type, the
                                            // counts and the relay module, then jumps to 0x81.
                                            if (byArray[6] == 0x28)
                                            {
                                                SetTypeDeviceInputLinePU(1, InfoAboutDevice.GetTypeDevicePU());

                                                // Grid 1 row 1 shows NameTypeDevicePU[2] for an
                                                // eBUPU device and NameTypeDevicePU[1] for any other
                                                // type.
                                                ListDataGrid[1].Rows[1].Cells[0].Value = InfoAboutDevice.GetTypeDevicePU() == TypeDeviceInputLineGMPU.eBUPU ? 
                                                     DescriptionTypDevice.NameTypeDevicePU[2] : DescriptionTypDevice.NameTypeDevicePU[1];

                                                // PU fixes infoCountData[0] at 6 instead of reading
                                                // it from the reply.
                                                infoCountData[0] = 6;
                                                // Byte 0x0B selects the relay-module variant (1, 7,
                                                // 0x0B or 0x13); for 7, 0x0B and 0x13 the module
                                                // name in grid 2 follows too. Any other value leaves
                                                // the line type set from InfoAboutDevice above.
                                                if (byArray[0x0B] == 1)
                                                {
                                                    SetTypeDeviceInputLinePU(1, TypeDeviceInputLineGMPU.eBUPU);
                                                    InitTypeRelayForDevice(1, TypeDeviceInputLineGMPU.eBUPU);
                                                    InitTypeKeyForDevice(1, TypeDeviceInputLineGMPU.eBUPU);
                                                }
                                                else if (byArray[0x0B] == 7)
                                                {
                                                    SetTypeDeviceInputLinePU(1, TypeDeviceInputLineGMPU.eBUPURIPRM);
                                                    InitTypeRelayForDevice(1, TypeDeviceInputLineGMPU.eBUPURIPRM);
                                                    InitTypeKeyForDevice(1, TypeDeviceInputLineGMPU.eBUPURIPRM);
                                                    ListDataGrid[2].Rows[0].Cells[0].Value = DescriptionTypDevice.NameRelayModule[0];
                                                }
                                                else if (byArray[0x0B] == 0x0B)
                                                {
                                                    SetTypeDeviceInputLinePU(1, TypeDeviceInputLineGMPU.eBUPURIPRM8);
                                                    InitTypeRelayForDevice(1, TypeDeviceInputLineGMPU.eBUPURIPRM8);
                                                    InitTypeKeyForDevice(1, TypeDeviceInputLineGMPU.eBUPURIPRM8);
                                                    ListDataGrid[2].Rows[0].Cells[0].Value = DescriptionTypDevice.NameRelayModule[1];
                                                }
                                                else if (byArray[0x0B] == 0x13)
                                                {
                                                    SetTypeDeviceInputLinePU(1, TypeDeviceInputLineGMPU.eBUPURIPRM16);
                                                    InitTypeRelayForDevice(1, TypeDeviceInputLineGMPU.eBUPURIPRM16);
                                                    InitTypeKeyForDevice(1, TypeDeviceInputLineGMPU.eBUPURIPRM16);
                                                    ListDataGrid[2].Rows[0].Cells[0].Value = DescriptionTypDevice.NameRelayModule[2];
                                                }

                                                // Counts use the same formulas as the Mag header,
                                                // but [3] comes from byte 0x0C. Example: 0x0B = 0x13
                                                // (19) and 0x0C = 2 give [1] 21.
                                                infoCountData[0x02] = byArray[0x0B];
                                                infoCountData[0x03] = byArray[0x0C];
                                                infoCountData[0x01] = (infoCountData[2] == 0 ? 3 : infoCountData[2]) + infoCountData[3];
                                                infoCountData[0x04] = 4 + ((byArray[0x0A] <= 32) ? byArray[0x0A] : 0);
                                                State.nNumberSh = 0x81;
                                                infoCountDataSave = infoCountData;
                                                // lSaveOldStateAdrressRecord is set to 1 when the
                                                // header arrives.
                                                State.lSaveOldStateAdrressRecord = 1;
                                                break;
                                            }
                                            else if (byArray[6] >= 0x20 && byArray[6] < 0x24)
                                            {
                                                SetGroupDeviceInDataGrid(byArray, ListDataGrid[9], Typ);
                                            }
                                            else if (byArray[6] >= 0x2A && byArray[6] < 0x4E)
                                            {
                                                SetTactisKeyInDataGrid(byArray, ListDataGrid[5], Typ);
                                            }
                                            else if (byArray[6] >= 0x4E && byArray[6] < 0x71)
                                            {
                                                SetTactisRelayInDataGrid(byArray, ListDataGrid[4], Typ);
                                            }
                                            else if (byArray[6] == 0x7F)
                                            {
                                                // Item 0x7F shows byte 7 in grid 0, with 0xFF shown
                                                // as "0".
                                                ListDataGrid[0].Rows[0].Cells[0].Value = byArray[7] == 0xFF ? "0" : byArray[7].ToString();
                                            }
                                            else if (byArray[6] >= 0x81 && byArray[6] < 0x88)
                                            {
                                                // System items pass null instead of infoCountData to
                                                // the filler.
                                                SetSystemInDataGrid(byArray, ListDataGrid, Typ, null);
                                            }
                                            else if (byArray[6] >= 0x89 && byArray[6] <= 0xA0)
                                            {
                                                SetSystemInDataGrid(byArray, ListDataGrid, Typ, null);
                                            }
                                            else if (byArray[6] >= 200 && byArray[6] < 208)
                                            {
                                                SetNumberTelefon(byArray, ListDataGrid[7], TypeDeviceGM.GMV2Grand);
                                            }
                                            else if (byArray[6] >= 208 && byArray[6] < 216)
                                            {
                                                SetParameterSMSInDataGrid(byArray, ListDataGrid[7], null, Typ);
                                            }
                                            else if (byArray[6] == 216)
                                            {
                                                SetExeParameterSMSInDataGrid(byArray, ListDataGrid[8], Typ);
                                            }
                                            else if (byArray[6] >= 217 && byArray[6] < 248)
                                            {
                                                // Items 217 to 247 go to grid 10 for GMV3_PU and to
                                                // grid 8 otherwise.
                                                SetDeccriptionSMSInDataGrid(byArray, Typ == TypeDeviceGM.GMV3_PU ? ListDataGrid[10] : ListDataGrid[8], Typ);
                                            }

                                            // Load order after the header: 0x81..0x87, 0x89..0xA0,
                                            // then GMV2_PU goes to 42 while GMV3_PU first takes
                                            // 0x20..0x23 and then 42. After 0x70 comes 0x7F, and
                                            // after it 200 and up.
                                            State.nNumberSh++;
                                            if (State.nNumberSh == 0xA1)
                                            {
                                                if (Typ == TypeDeviceGM.GMV2_PU)
                                                {
                                                    State.nNumberSh = 42;
                                                }
                                                else
                                                {
                                                    State.nNumberSh = 0x20;
                                                }
                                            }
                                            else if (Typ == TypeDeviceGM.GMV3_PU && State.nNumberSh == 0x24)
                                            {
                                                State.nNumberSh = 42;
                                            }
                                            else if (State.nNumberSh == 0x71)
                                            {
                                                State.nNumberSh = 0x7F;
                                            }
                                            else if (State.nNumberSh == 0x80)
                                            {
                                                State.nNumberSh = 200;
                                            }
                                            else if (State.nNumberSh == 0x88)
                                            {
                                                State.nNumberSh = 0x89;
                                            }
                                            State.lShowRecord++;
                                        }
                                        else if (State.bSaveConfig || State.bSaveConfigDelay)
                                        {
                                            // The delayed flag is turned into a running save with
                                            // the first confirmation.
                                            if (State.bSaveConfigDelay)
                                            {
                                                // The first confirmation clears the delay flag;
                                                // bSaveConfig is set on every matching save reply.
                                                State.bSaveConfigDelay = false;
                                            }
                                            State.bSaveConfig = true;

                                            // Save order: after 0x28 comes 0x81, 0x88 is skipped,
                                            // and after 0xA0 comes 42 or 0x20 as in the load
                                            // order. After 0x7F, GMV2_PU goes to 150 and GMV3_PU
                                            // to 200.
                                            State.nNumberSh++;
                                            if (State.nNumberSh == 0x29)
                                            {
                                                State.nNumberSh = 0x81;
                                            }
                                            else if (State.nNumberSh == 0xA1)
                                            {
                                                if (Typ == TypeDeviceGM.GMV2_PU)
                                                {
                                                    State.nNumberSh = 42;
                                                }
                                                else
                                                {
                                                    State.nNumberSh = 0x20;
                                                }
                                            }
                                            else if (Typ == TypeDeviceGM.GMV3_PU && State.nNumberSh == 0x24)
                                            {
                                                State.nNumberSh = 42;
                                            }
                                            else if (State.nNumberSh == 0x71)
                                            {
                                                State.nNumberSh = 0x7F;
                                            }
                                            else if (Typ == TypeDeviceGM.GMV2_PU && State.nNumberSh == 0x80)
                                            {
                                                State.nNumberSh = 150; //0x96
                                            }
                                            else if (Typ == TypeDeviceGM.GMV3_PU && State.nNumberSh == 0x80)
                                            {
                                                State.nNumberSh = 200;
                                            }
                                            else if (State.nNumberSh == 0x88)
                                            {
                                                State.nNumberSh = 0x89;
                                            }
                                            State.lShowRecord++;

                                        }
                                    }
                                    break;

                            // Unlike the Mag block, the PU error reply is never suppressed during
                            // key operations.
                            case 0x81:
                                State.bMessageError = true;
                                State.bReadLog = true;
                                m_sLogText = State.lShowRecord.ToString();
                                if (CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Developer)
                                    CError.WriteDebugeProtocolFile(m_sLogText + " Error ");
                                break; 

                            // PU log reply: same dedup and counting as the Mag log, but the
                            // address wraps to 1023.
                            case 0x86:
                                bNotWrite = false;
                                if (State.lAdrressRecord == 0 && State.lShowRecord == 0)
                                {
                                    Time.Clear();
                                }
                                if (byArray.Length < 16)
                                {
                                    State.bReadLog = true;
                                    break;
                                }
                                String m_sValue = byArray[7].ToString() + " " + byArray[8].ToString() + " " + byArray[10].ToString() + " " +
                                                  byArray[11].ToString() + " " + byArray[12].ToString() + " " + byArray[13].ToString();
                                if (!Time.Contains(m_sValue))
                                {
                                    Time.Add(m_sValue);
                                }
                                else
                                {
                                    bNotWrite = true;

                                }
                                if (State.bTransledLog)
                                {
                                    State.bReadLog = true;
                                }
                                if (!bNotWrite)
                                {
                                    if (CSettingProgramm.IsVisibleLogGMPU())
                                    {
                                        // AddRowPu is given 0 as its row argument where the Mag
                                        // log passes the current row count.
                                        AddRowPu(ListDataGrid[6], byArray, State.bReadLog, 0, TypeDeviceGM.Unidentified);                                    
                                    }  
                                    if (byArray[7] != 0xFF)
                                    {
                                        if (DescriptionDevice.NameStateApc[byArray[7]] == "ЧАСЫ")
                                        {
                                            State.bSetTimeDevice = false;
                                        }
                                        if (State.bResstDevice)
                                        {
                                            if (DescriptionDevice.NameStateApc[byArray[7]] == "ВКЛ" ||
                                                DescriptionDevice.NameStateApc[byArray[7]] == "-АКК" ||
                                                DescriptionDevice.NameStateApc[byArray[7]] == "+АКК")
                                            {
                                                State.bGetInfoSystemNoRead = true;
                                                State.bGetInfoSystem = true;
                                                State.bResstDevice = false;
                                            }
                                        }
                                    }
                                }
                                if (State.bReadLog)
                                {
                                    if (State.lAdrressRecord == 0 && State.lShowRecord == 0)
                                    {
                                        Boolean m_bApc = false;
                                        State.lAdrressRecord = HiLowToNumber(byArray, TypString.eChoseTime, ref m_bApc);
                                    }
                                    State.lAdrressRecord--;
                                    if (State.lAdrressRecord == 0 || State.lAdrressRecord < 0)
                                    {
                                        // Example: an address that reaches 0 becomes 1023, the
                                        // wrap value for this block.
                                        State.lAdrressRecord = 1023;
                                    }
                                    State.lShowRecord++;
                                    m_sLogText = State.lShowRecord.ToString();
                                    if (CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Developer)                                                
                                        CError.WriteDebugeProtocolFile(m_sLogText);
                                }
                                break;
                        }
                    }

                    // The UpdateSoft, Grand, Log, UpdateTime, POST and GM125 blocks form one
                    // else-if chain on Typ.
                    if (Typ == TypeDeviceGM.GMV2_UpdateSoft)
                    {
                        switch (byArray[5])
                        {
                            // These four selectors are accepted and do nothing during a software
                            // update.
                            case 0x81:
                            case 0xA0:
                            case 0xFA:                            
                            case 0xFB: 
                                break;

                            // Device info here stores byte 7 as nCounterSh; a pending info request
                            // sets bUpdateInfoOnForm instead of asking for a dialog.
                            case 0x9F:
                                DeviceInfo.nTypyDevice             = byArray[6];
                                DeviceInfo.nCounterSh              = byArray[7];
                                DeviceInfo.nNumberRevisionProgramSoft = byArray[8];
                                DeviceInfo.nNumberProgramSoft      = byArray[9];
                                DeviceInfo.nNumberRevisionDevice   = byArray[10];
                                DeviceInfo.nNumberRevisionHardware = byArray[11];
                                InfoAboutDevice.SetInfoDevice(DeviceInfo);
                                if (State.bGetInfoSystem)
                                {
                                    State.bUpdateInfoOnForm = true;
                                }
                                State.bGetInfoSystem = false;
                                break;

                            // While bAesSetLoad is set, each 0x82 reply moves nIndexData on by one
                            // and sets bAesSet.
                            case 0x82:
                                if (State.bAesSetLoad)
                                {
                                    State.nIndexData++;
                                    State.bAesSet = true;
                                }
                                break;
                        }
                    }
                    else if (Typ == TypeDeviceGM.GMV2Grand || Typ == TypeDeviceGM.GMV3Grand)
                    {
                        // Grand block, for GMV2Grand and GMV3Grand.
                        switch (byArray[5])
                        {
                            case 0x81:
                                // Error replies are ignored while a device or BPO key read is
                                // running; delete and save do not suppress them here, unlike the
                                // Mag block.
                                if (!State.bGetKeyFromDevice && !State.bGetKeyFromBPODevice)
                                {
                                    State.bMessageError = true;
                                    State.bReadLog = true;
                                    m_sLogText = State.lShowRecord.ToString();
                                    if (CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Developer)
                                        CError.WriteDebugeProtocolFile(m_sLogText + " Error ");
                                }                                                                            
                                break;

                            case 0x9C:
                                // Key reply, matched with offsetForSaveKey as in the Mag block.
                                if (State.offsetForSaveKey + State.nNumberSh == byArray[6] && State.nNumberImemTM == byArray[7])
                                {
                                    String m_sKeyTM, sKeyTM = null;
                                    Int32 m_nCount = 0;

                                    // Builds the twelve-character hex key from bytes 14 down to 9,
                                    // as above.
                                    for (Int32 j = 6; j > 0; j--)
                                    {
                                        m_sKeyTM = Convert.ToString(byArray[8 + j], 16).ToUpper();
                                        if (m_sKeyTM == "0")
                                            m_nCount++;

                                        if (m_sKeyTM.Length < 2)
                                        {
                                            m_sKeyTM = "0" + m_sKeyTM;
                                        }
                                        sKeyTM = sKeyTM + m_sKeyTM;
                                    }
                                    if (!State.bDeleteKeyTM)
                                    {
                                        if (m_nCount != 6)
                                        {
                                            if (CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Developer)
                                            {
                                                CError.WriteProtocolFile(" Чтение ключа ТМ " + sKeyTM + " ШС" + byArray[6].ToString() + " ТМ" + byArray[7].ToString());
                                            }
                                            if (State.offsetForSaveKey == 0 && State.nNumberSh < 31)
                                            {
                                                // The Grand key grid is ListDataGrid[6] by position
                                                // rather than by the eChoseKey index.
                                                PassportEdit passportEdit = ListDataGrid[6].EditingControl as PassportEdit;
                                                if (passportEdit == null)
                                                {
                                                    passportEdit = new PassportEdit();
                                                }
                                                Passport passport = ListDataGrid[6].Rows[byArray[7] - 1].Cells[byArray[6] - 1].Value as Passport;
                                                if (passport == null)
                                                {
                                                    passport = new Passport(sKeyTM);
                                                }
                                                else
                                                {
                                                    passport.Number = sKeyTM;
                                                }
                                                passportEdit.SetupControls(passport);
                                                passport.Number = passportEdit.GetUpdateText();
                                                ArrayKeyTm[byArray[7] - 1, byArray[6] - 1] = passport.Number;
                                                ListDataGrid[6].Rows[byArray[7] - 1].Cells[byArray[6] - 1].Value = passport;
                                                ListDataGrid[6].UpdateCellValue(byArray[6] - 1, byArray[7] - 1);
                                            }
                                            else if (State.offsetForSaveKey == 33 && State.nNumberSh > 0 && State.nNumberSh < 31)
                                            {
                                                // Offset 33 writes to the port-access grid and
                                                // ArrayPortKeyTm, with column byte 6 - 33 - 1.
                                                PassportEdit passportEdit = ListDataGrid[(Int32)NumberDataGride.eChosePortAccess].EditingControl as PassportEdit;
                                                if (passportEdit == null)
                                                {
                                                    passportEdit = new PassportEdit();
                                                }
                                                Passport passport = ListDataGrid[(Int32)NumberDataGride.eChosePortAccess].Rows[byArray[7] - 1].Cells[byArray[6] - State.offsetForSaveKey - 1].Value as Passport;
                                                if (passport == null)
                                                {
                                                    passport = new Passport(sKeyTM);
                                                }
                                                else
                                                {
                                                    passport.Number = sKeyTM;
                                                }
                                                passportEdit.SetupControls(passport);
                                                passport.Number = passportEdit.GetUpdateText();
                                                ArrayPortKeyTm[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = passport.Number;
                                                ListDataGrid[(Int32)NumberDataGride.eChosePortAccess].Rows[byArray[7] - 1].Cells[byArray[6] - State.offsetForSaveKey - 1].Value = passport;
                                                ListDataGrid[(Int32)NumberDataGride.eChosePortAccess].UpdateCellValue(byArray[6] - State.offsetForSaveKey - 1, byArray[7] - 1);
                                            }
                                        }
                                        else
                                        {
                                            // Empty key: offset 0 checks the key arrays and offset
                                            // 33 checks the port arrays; any other offset does
                                            // nothing here.
                                            if (State.offsetForSaveKey == 0)
                                            {
                                                if (State.bGetKeyFromDevice)
                                                {
                                                    // A slot whose stored entry is not the all-zero text
                                                    // is dropped from all three key arrays, and the
                                                    // method returns with the slot counters unchanged.
                                                    if (ArrayRepitionKeyTm[Convert.ToInt32(ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] != "00-00-00-00-00-00")
                                                    {
                                                        ArrayKeyTm[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                        ArrayRepitionKeyTm[Convert.ToInt32(ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] = null;
                                                        ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                        State.bSaveKeyTM = true;
                                                        State.bGetKeyFromDevice = false;
                                                        return;
                                                    }
                                                }
                                                if (State.bGetKeyFromBPODevice)
                                                {
                                                    if (ArrayRepitionKeyTm[Convert.ToInt32(ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] != "00-00-00-00-00-00")
                                                    {
                                                        ArrayKeyTm[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                        ArrayRepitionKeyTm[Convert.ToInt32(ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] = null;
                                                        ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                        State.bSaveBPOTM = true;
                                                        State.bGetKeyFromBPODevice = false;
                                                        return;
                                                    }
                                                }
                                            }
                                            else if (State.offsetForSaveKey == 33)
                                            {
                                                // With offset 33 on Grand, the empty-slot check uses
                                                // the port arrays, for a read from the device and
                                                // for the BPO path.
                                                if (State.bGetKeyFromDevice)
                                                {
                                                    if (ArrayPortRepitionKeyTm[Convert.ToInt32(ArrayPortKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] != "00-00-00-00-00-00")
                                                    {
                                                        ArrayPortKeyTm[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                        ArrayPortRepitionKeyTm[Convert.ToInt32(ArrayPortKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] = null;
                                                        ArrayPortKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                        State.bSaveKeyTM = true;
                                                        State.bGetKeyFromDevice = false;
                                                        // Returns before the slot counters move, as in the
                                                        // offset-0 paths.
                                                        return;
                                                    }
                                                }
                                                if (State.bGetKeyFromBPODevice)
                                                {
                                                    if (ArrayPortRepitionKeyTm[Convert.ToInt32(ArrayPortKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] != "00-00-00-00-00-00")
                                                    {
                                                        ArrayPortKeyTm[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                        ArrayPortRepitionKeyTm[Convert.ToInt32(ArrayPortKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] = null;
                                                        ArrayPortKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                        State.bSaveBPOTM = true;
                                                        State.bGetKeyFromBPODevice = false;
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Delete confirmation, same as the other blocks.
                                        State.bGetKeyFromDevice = false;
                                        State.bDeleteKeyTM = false;
                                        State.bSaveKeyTM = true;
                                        if (sKeyTM == "000000000000")
                                            SetKeyTM(State.nNumberImemTM - 1, State.nNumberSh - 1, null);
                                        break;
                                    }

                                    // Slots 1 to 8 per zone, then the zone increments with no
                                    // lookup of the next zone.
                                    State.nNumberImemTM++;
                                    if (State.nNumberImemTM > 8)
                                    {
                                        State.nNumberImemTM = 1;
                                        State.nNumberSh++;
                                    }
                                    // A BPO read returns after one key with bSaveBPOTM set.
                                    if (State.bGetKeyFromBPODevice)
                                    {
                                        State.bSaveBPOTM = true;
                                        State.bGetKeyFromBPODevice = false;
                                        return;
                                    }
                                    else
                                        if (!State.bGetKeyFromDevice)
                                        {
                                            State.lShowRecord++;
                                            break; 
                                        }
                                        else
                                        {
                                            State.bSaveKeyTM = true;
                                            State.bGetKeyFromDevice = false;
                                            State.lShowRecord++;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        State.btMatches = false;
                                    }                                
                                break;

                            // Device info for Grand; byte 7 becomes nCounterSh and is copied to
                            // infoCountData[0].
                            case 0x9F:
                                DeviceInfo.nTypyDevice              = byArray[6];
                                DeviceInfo.nCounterSh               = byArray[7];
                                DeviceInfo.nNumberRevisionProgramSoft = byArray[8];
                                DeviceInfo.nNumberProgramSoft       = byArray[9];
                                DeviceInfo.nNumberRevisionDevice    = byArray[10];
                                DeviceInfo.nNumberRevisionHardware  = byArray[11];
                                InfoAboutDevice.SetInfoDevice(DeviceInfo);
                                infoCountData[0] = DeviceInfo.nCounterSh;

                                // A pending bGetInfoSystemDelay is turned into bGetInfoSystem.
                                if (State.bGetInfoSystemDelay)
                                {
                                    State.bGetInfoSystem = true;
                                }
                                State.bGetInfoSystemDelay = false;                  

                                String sTypeDevice = null;
                                switch (byArray[6])
                                {
                                    // Type byte 0x00 resizes the six zone-based grids to
                                    // InfoAboutDevice.GetCountSH() rows before the name is built.
                                    case 0x00:
                                        SetRows(ListDataGrid[(Int32)NumberDataGride.eChoseTypeSh],   NumberDataGride.eChoseTypeSh,   InfoAboutDevice.GetCountSH());
                                        SetRows(ListDataGrid[(Int32)NumberDataGride.eChoseGroup],    NumberDataGride.eChoseGroup,    InfoAboutDevice.GetCountSH());
                                        SetRows(ListDataGrid[(Int32)NumberDataGride.eChoseRelay],    NumberDataGride.eChoseRelay,    InfoAboutDevice.GetCountSH());
                                        SetRows(ListDataGrid[(Int32)NumberDataGride.eChoseKey],      NumberDataGride.eChoseKey,      InfoAboutDevice.GetCountSH());
                                        SetRows(ListDataGrid[(Int32)NumberDataGride.eChosePortAccess], NumberDataGride.eChosePortAccess, InfoAboutDevice.GetCountSH());
                                        SetRows(ListDataGrid[(Int32)NumberDataGride.eChoseKeyBoard], NumberDataGride.eChoseKeyBoard, InfoAboutDevice.GetCountSH());

                                        // NameDevice[0] is used unless nNumberProgramSoft equals
                                        // FakProgSoft.ehMaster, which picks eGMSH56000; the zone
                                        // count is appended as decimal text, so a count of 16 adds
                                        // "16" to the name.
                                        Int32 nIndEx = 0;
                                        if(DeviceInfo.nNumberProgramSoft == (Int32)FakProgSoft.ehMaster)
                                            nIndEx = (Int32)NumberDeviceDescription.eGMSH56000;
                                        sTypeDevice = DescriptionTypDevice.NameDevice[nIndEx] + InfoAboutDevice.GetCountSH().ToString();
                                        break;

                                    default:
                                        sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.Unidentified];
                                        break;
                                }                             
                                Control.SetTextToolStripStatus(Hwnd.m_StatusStrip, sTypeDevice, TypeDeviceGM.GMV2Grand);
                                 // For an unidentified device the load-config toolbar button is
                                 // switched off, and neither bGetInfoSystem nor
                                 // bGetInfoSystemNoRead is cleared.
                                 if (sTypeDevice == DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.Unidentified])
                                 {
                                        Control.SetActionControlButton(Hwnd.m_ToolStrip, TypWindows.eLoadConfig,false, null, TypeActionForControl.eAdd, null, null, null);
                                 }
                                 else
                                 {
                                    if (CSettingProgramm.GetTypeProgram() != TypeProgramm.m_Reg)
                                    {
                                        // The dialog request is skipped when the info request came
                                        // from the reset detection in the log, which set
                                        // bGetInfoSystemNoRead; both flags are cleared afterwards.
                                        if (State.bGetInfoSystem && !State.bGetInfoSystemNoRead)
                                        {
                                            State.bSchowDlgFrage = true;
                                        }
                                    }
                                    State.bGetInfoSystem = false;
                                    State.bGetInfoSystemNoRead = false;
                                }
                                break;
                            // A 0xA4 reply for the current item only advances nNumberSh.
                            case 0xA4:
                                if (State.nNumberSh == byArray[6])
                                {
                                    State.nNumberSh++;
                                }
                                break;

                            // Grand config reply, accepted only when byte 6 equals nNumberSh.
                            case 0x8D:
                                if (State.nNumberSh == byArray[6])
                                {
                                    if (State.bLoadConfig || State.bLoadConfigDelay)
                                    {
                                        // A load reply under 20 bytes is dropped before the delay
                                        // flag is converted or the counter moves, so the same item
                                        // stays current.
                                        if (byArray.Length < 20)
                                            break;
                                        if (State.bLoadConfigDelay)
                                        {
                                            State.bLoadConfig = true;
                                        }
                                        State.bLoadConfigDelay = false;

                                        // Items 0 to 29 are zone settings and fill the zone-type
                                        // grid through SetTactisInDataGrid.
                                        if (byArray[6] >= 0 && byArray[6] < 30)
                                        {
                                            SetTactisInDataGrid(byArray, ListDataGrid[(Int32)NumberDataGride.eChoseTypeSh], ListDataGrid);
                                        }
                                        else if (byArray[6] >= 0x20 && byArray[6] < 0x24)
                                        {
                                            SetGroupSHInDataGrid(byArray, ListDataGrid);
                                        }
                                        else if (byArray[6] == 0x28)
                                        {
                                            // Item 0x28: byte 7 is the zone count and is kept only
                                            // if it is 0, 2, 4, 6, 8, 12, 16, 20, 24 or 30.
                                            // Example: 10 is stored as 0.
                                            infoCountData[0] = byArray[7];
                                            if (byArray[7] != 0 && byArray[7] != 2 && byArray[7] != 4 && byArray[7] != 6 && byArray[7] != 8 &&
                                                byArray[7] != 12 && byArray[7] != 16 && byArray[7] != 20 && byArray[7] != 24 && byArray[7] != 30)
                                                infoCountData[0] = 0;
                                            // The load restarts at item 0 once the header is read;
                                            // the break below skips the shared increment.
                                            State.nNumberSh = 0;
                                            // Counts follow the same formulas as the other
                                            // headers, using bytes 11, 12 and 10.
                                            infoCountData[2] = byArray[11];
                                            infoCountData[3] = byArray[12];
                                            infoCountData[1] = (infoCountData[2] == 0 ? 3 : infoCountData[2]) + infoCountData[3];
                                            infoCountData[4] = 4 + ((byArray[10] <= 32) ? byArray[10] : 0);
                                            infoCountDataSave = infoCountData;
                                            cell = ListDataGrid[0].Rows[0].Cells[0];
                                            cell.Value = infoCountData[0].ToString();
                                            // Relay count is byte 11 minus 3: 0 or less gives
                                            // NameRelayModule[3], 4 gives [0], 8 gives [1], 16
                                            // gives [2]. Example: byte 11 = 11 gives 8 and module
                                            // [1].
                                            Int32 nCountRelay = infoCountData[2] - 3;
                                            if (nCountRelay <= 0)
                                            {
                                                ListDataGrid[0].Rows[0].Cells[1].Value = DescriptionTypDevice.NameRelayModule[3];
                                            }
                                            else if(infoCountData[2] - 3 == 4 )
                                            {
                                                ListDataGrid[0].Rows[0].Cells[1].Value = DescriptionTypDevice.NameRelayModule[0];
                                            }
                                            else if (infoCountData[2] - 3 == 8)
                                            {
                                                ListDataGrid[0].Rows[0].Cells[1].Value = DescriptionTypDevice.NameRelayModule[1];
                                            }
                                            else if (infoCountData[2] - 3 == 16)
                                            {
                                                ListDataGrid[0].Rows[0].Cells[1].Value = DescriptionTypDevice.NameRelayModule[2];
                                            }
                                            else
                                            {
                                                // Any other relay count resets infoCountData[2] to 3
                                                // and recomputes [1] from it; no module name is
                                                // written.
                                                infoCountData[2] = 3;
                                                infoCountData[1] = (infoCountData[2] == 0 ? 3 : infoCountData[2]) + infoCountData[3];
                                            }
                                            if (nCountRelay <= 0)
                                            {
                                                SetTypeDeviceInputLine(0x20, TypeDeviceInputLineGMV2.eBUPURIP);
                                                InitTypeRelayForDevice(0, TypeDeviceInputLineGMV2.eBUPURIP);
                                                InitTypeKeyForDevice(0, TypeDeviceInputLineGMV2.eBUPURIP);
                                            }
                                            else
                                                if (byArray[0x0B] == 7)
                                                {
                                                    SetTypeDeviceInputLine(0x20, TypeDeviceInputLineGMV2.eBUPURIPRM);
                                                    InitTypeRelayForDevice(0, TypeDeviceInputLineGMV2.eBUPURIPRM);
                                                    InitTypeKeyForDevice(0, TypeDeviceInputLineGMV2.eBUPURIPRM);
                                                }
                                                else if (byArray[0x0B] == 0x0B)
                                                {
                                                    SetTypeDeviceInputLine(0x20, TypeDeviceInputLineGMV2.eBUPURIPRM8);
                                                    InitTypeRelayForDevice(0, TypeDeviceInputLineGMV2.eBUPURIPRM8);
                                                    InitTypeKeyForDevice(0, TypeDeviceInputLineGMV2.eBUPURIPRM8);
                                                }
                                                else if (byArray[0x0B] == 0x13)
                                                {
                                                    SetTypeDeviceInputLine(0x20, TypeDeviceInputLineGMV2.eBUPURIPRM16);
                                                    InitTypeRelayForDevice(0, TypeDeviceInputLineGMV2.eBUPURIPRM16);
                                                    InitTypeKeyForDevice(0, TypeDeviceInputLineGMV2.eBUPURIPRM16);
                                                }
                                            break;
                                        }
                                        else if (byArray[6] == 0x29)
                                        {
                                            // Item 0x29 fills the first two cells of grid 8 with
                                            // bytes 7 and 8 multiplied by 100. Example: 5 and 12
                                            // give 500 and 1200.
                                            ListDataGrid[8].Rows[0].Cells[byArray[6] - 0x29].Value = byArray[7] * 100;
                                            ListDataGrid[8].Rows[0].Cells[byArray[6] - 0x28].Value = byArray[8] * 100;
                                        }
                                        else if (byArray[6] >= 0x2A && byArray[6] < 0x4E)
                                        {
                                            SetTactisKeyInDataGrid(byArray, ListDataGrid[(Int32)NumberDataGride.eChoseKey], Typ);
                                        }
                                        else if (byArray[6] >= 0x4E && byArray[6] < 0x71)
                                        {
                                            // Relay items are always parsed with the GMV2Grand
                                            // layout, also for GMV3Grand.
                                            SetTactisRelayInDataGrid(byArray, ListDataGrid[(Int32)NumberDataGride.eChoseRelay], TypeDeviceGM.GMV2Grand);
                                        }
                                        else if (byArray[6] == 0x7F)
                                        {
                                            // Item 0x7F shows byte 7 in grid 0 column 2, with 0xFF
                                            // shown as 0.
                                            ListDataGrid[0].Rows[0].Cells[2].Value = byArray[7] != 0xFF ? byArray[7] : 0;
                                        }
                                        else if (byArray[6] >= 0x81 && byArray[6] < 0xA0)
                                        {
                                            SetSystemInDataGrid(byArray, ListDataGrid, Typ, null);
                                        }
                                        else if (byArray[6] >= 200 && byArray[6] < 208)
                                        {
                                            SetNumberTelefon(byArray, ListDataGrid[10], TypeDeviceGM.GMV2Grand);
                                        }
                                        else if (byArray[6] >= 208 && byArray[6] < 216)
                                        {
                                            SetParameterSMSInDataGrid(byArray, ListDataGrid[10], infoCountData, Typ);
                                        }
                                        else if (byArray[6] == 216)
                                        {
                                            SetExeParameterSMSInDataGrid(byArray, ListDataGrid[11], Typ);
                                        }
                                        else if (byArray[6] ==217)
                                        {
                                            SetDeccriptionSMSInDataGrid(byArray, Typ == TypeDeviceGM.GMV3Grand ? ListDataGrid[13] : ListDataGrid[11], Typ);
                                        }
                                        else if (byArray[6] >= 218 && byArray[6] < 248)
                                        {
                                            SetDeccriptionSMSInDataGrid(byArray, Typ == TypeDeviceGM.GMV3Grand ? ListDataGrid[13] : ListDataGrid[11], Typ);
                                        }
                                        // Load order: 0..29, 32..35, 0x81..0x9F, then 0x29,
                                        // 0x2A..0x70, 0x7F, and 200 up. Example: after item 35
                                        // comes 0x81, and after 0x9F comes 0x29.
                                        State.nNumberSh++;
                                        if (State.nNumberSh == 30)
                                        {
                                            State.nNumberSh = 32;
                                        }
                                        else if (State.nNumberSh == 36)
                                        {
                                            State.nNumberSh = 0x81; 
                                        }
                                        else if (State.nNumberSh == 0x71)
                                        {
                                            State.nNumberSh = 0x7F;
                                        }
                                        else if (State.nNumberSh == 0x80)
                                        {
                                            State.nNumberSh = 200;
                                        }
                                        else if (State.nNumberSh == 0xA0)
                                        {
                                            State.nNumberSh = 0x29;
                                        }
                                        State.lShowRecord++;
                                    }
                                    else if (State.bSaveConfig || State.bSaveConfigReg || State.bSaveBPO || State.bSaveConfigDelay)
                                    {
                                        // bDest is true only for the m_Reg program type without
                                        // bSaveFullConfig; it turns off the zone-type check below.
                                        Boolean bDest = false;
                                        if (CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Reg && !State.bSaveFullConfig)
                                        {
                                            bDest = true;
                                        }
                                        // For zones 0 to 29, a confirmation whose byte 7 differs
                                        // from GetCodeTypeSH for that zone is ignored, so the same
                                        // zone stays current and no flag changes.
                                        if (0 <= State.nNumberSh && State.nNumberSh < 30 && !bDest && GetCodeTypeSH(State.nNumberSh) != byArray[7])
                                        {
                                            return;
                                        }

                                        if (State.bSaveConfigDelay)
                                        {
                                            State.bSaveConfig = true;
                                        }
                                        State.bSaveConfigDelay = false;

                                        // With bSetNumberSh, confirming item 0x28 ends the save by
                                        // setting nNumberSh back to 0.
                                        if (State.bSetNumberSh && State.nNumberSh == 0x28)
                                        {
                                            State.bSetNumberSh = false;
                                            State.nNumberSh = 0;                                            
                                            break;
                                        }
                                        else if (State.bSaveBPO)
                                        {
                                            // A BPO save writes only certain items: after 0x20 it
                                            // jumps to 0x2A, after 0x2D to 0x4E, and after 0x50 to
                                            // 0x81, and lShowRecord takes the same value.
                                            if (State.nNumberSh == 0x20)
                                            {
                                                State.lShowRecord = State.nNumberSh = 0x2A;
                                                break;
                                            }
                                            else if (State.nNumberSh == 0x2D)
                                            {
                                                State.lShowRecord = State.nNumberSh = 0x4E;
                                                break;
                                            }
                                            else if (State.nNumberSh == 0x50)
                                            {
                                                State.lShowRecord = State.nNumberSh = 0x81;
                                                break;
                                            }
                                        }

                                        // Full save order: 0..29, 32..35, 0x28, 0x29, 0x81..0x9F,
                                        // then 42..0x70, 0x7F, and 200 up. 0xA0 jumps to 42
                                        // directly, while reaching 42 by increment leads to 0x81.
                                        State.nNumberSh++;
                                        if (State.nNumberSh == 30)
                                        {
                                            State.nNumberSh = 32;
                                        }
                                        else if (State.nNumberSh == 0x24)
                                        {
                                            State.nNumberSh = 0x28;
                                        }
                                        else if (State.nNumberSh == 42)
                                        {
                                            State.nNumberSh = 0x81;
                                        }
                                        else if (State.nNumberSh == 0xA0)
                                        {
                                            State.nNumberSh = 42;
                                        }
                                        else if (State.nNumberSh == 0x71)
                                        {
                                            State.nNumberSh = 0x7F;
                                        }
                                        else if (State.nNumberSh == 0x80)
                                        {
                                            State.nNumberSh = 200;
                                        }
                                        State.lShowRecord++;
                                    }
                                }
                                break;

                            // Grand log reply: same dedup and address counting as the PU log, with
                            // the address wrapping to 1023.
                            case 0x86:
                                    bNotWrite = false;
                                    if (State.lAdrressRecord == 0 && State.lShowRecord == 0)
                                    {
                                        Time.Clear();
                                    }
                                    if (byArray.Length < 16)
                                    {
                                        State.bReadLog = true;
                                        break;
                                    }
                                    String m_sValue = byArray[7].ToString() + " " + byArray[8].ToString() + " " + byArray[10].ToString() + " " +
                                                      byArray[11].ToString() + " " + byArray[12].ToString() + " " + byArray[13].ToString();
                                    if (!Time.Contains(m_sValue))
                                    {
                                        Time.Add(m_sValue);
                                    }
                                    else
                                    {
                                        bNotWrite = true;
                                        
                                    }
                                    if (State.bTransledLog)
                                    {
                                        State.bReadLog = true;
                                    }
                                    if (!bNotWrite)
                                    {
                                        // A state byte above m_nCountMessage ends handling of the
                                        // record before it is shown and before the record counters
                                        // move.
                                        if (m_nCountMessage < byArray[7])
                                        {
                                            break;
                                        }
                                        if (CSettingProgramm.IsVisibleLogGM())
                                        {
                                            // First-seen records go to grid 12 when the Grand log
                                            // is set visible.
                                            AddRow(ListDataGrid[12], byArray, State.bReadLog, 0, TypeDeviceGM.Unidentified);                                       
                                        }
                                        if (DescriptionDevice.NameStateApc[byArray[7]] == "ЧАСЫ")
                                        {
                                            State.bSetTimeDevice = false;
                                        }
                                        if (State.bResstDevice)
                                        {
                                            if (DescriptionDevice.NameStateApc[byArray[7]] == "ВКЛ" ||
                                                DescriptionDevice.NameStateApc[byArray[7]] == "-АКК" ||
                                                DescriptionDevice.NameStateApc[byArray[7]] == "+АКК")
                                            {
                                                State.bGetInfoSystemNoRead = true;
                                                State.bGetInfoSystem = true;
                                                State.bResstDevice = false;
                                            }
                                        }
                                    }
                                    if (State.bReadLog)
                                    {
                                        if (State.lAdrressRecord == 0 && State.lShowRecord == 0)
                                        {
                                            Boolean m_bApc = false;
                                            State.lAdrressRecord = HiLowToNumber(byArray, TypString.eChoseTime, ref m_bApc);
                                        }
                                        State.lAdrressRecord--;
                                        if (State.lAdrressRecord == 0 || State.lAdrressRecord < 0)
                                        {
                                            State.lAdrressRecord = 1023;
                                        }
                                        State.lShowRecord++;
                                        // Here the count is written to the debug protocol without
                                        // the developer program type check used in the other log
                                        // cases.
                                        CError.WriteDebugeProtocolFile(State.lShowRecord.ToString());
                                    }
                                    break;
                        }
                    }
                    else if (Typ == TypeDeviceGM.GMLog)
                    {
                        // Log-mode device info: only selector 0x9F is handled.
                        switch (byArray[5])
                        {
                            case 0x9F:
                                DeviceInfo.nTypyDevice              = byArray[6];
                                DeviceInfo.nCounterSh               = byArray[7];
                                DeviceInfo.nNumberRevisionProgramSoft = byArray[8];
                                DeviceInfo.nNumberProgramSoft       = byArray[9];
                                DeviceInfo.nNumberRevisionDevice    = byArray[10];
                                DeviceInfo.nNumberRevisionHardware  = byArray[11];
                                InfoAboutDevice.SetInfoDevice(DeviceInfo);

                                // Grids 6, 9 and 12 are hidden on each info reply before the
                                // device name is chosen.
                                Control.ShowDataGrid(ListDataGrid[6], TypeActionForControl.eVisible, false);
                                Control.ShowDataGrid(ListDataGrid[9], TypeActionForControl.eVisible, false);
                                Control.ShowDataGrid(ListDataGrid[12], TypeActionForControl.eVisible, false);
                                
                                
                                String sTypeDevice = null;
                                // State.TypeDev becomes GMPOST for every known type byte and
                                // Unidentified for any other.
                                State.TypeDev = TypeDeviceGM.GMPOST;
                                switch (byArray[6])
                                {
                                    case 0x00:
                                        // The name variant depends on nIndexSpedPorta: 0 gives the
                                        // plain name and any other value the V3 or eGMSH56000
                                        // variant.
                                        if (State.nIndexSpedPorta == 0)
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGMSH] + InfoAboutDevice.GetCountSH().ToString();
                                        else
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGMSH56000] + InfoAboutDevice.GetCountSH().ToString();

                                        break;
                                    case 0x01:
                                        if (State.nIndexSpedPorta == 0)
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGMPU];                                        
                                        else
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGMPUV3];
                                        break;
                                    case 0x0E:
                                        if (State.nIndexSpedPorta == 0)
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.ePU];
                                        else
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.ePUV3];
                                        break;

                                    case 0x02:
                                        if (State.nIndexSpedPorta == 0)
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGM3];
                                        else
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGM3V3];
                                        break;

                                    case 0x10:
                                        // Type 0x10 also reconfigures grid 0 through
                                        // eConfigListe125.
                                        Control.ShowDataGrid(ListDataGrid[0], TypeActionForControl.eConfigListe125, false);
                                        sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.e125];
                                        break;
                                    case 0x11:
                                        sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.e500];
                                        break;
                                    default:
                                        sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.Unidentified];
                                        State.TypeDev = TypeDeviceGM.Unidentified;
                                        break;
                                }

                                // The info request and its delay flag are cleared here with no
                                // dialog request.
                                if (State.bGetInfoSystemDelay)
                                {
                                    State.bGetInfoSystemDelay = false;
                                }
                                Control.SetTextToolStripStatus(Hwnd.m_StatusStrip, sTypeDevice, TypeDeviceGM.GMLog);

                                State.bGetInfoSystem = false;
                                State.bGetInfoSystemNoRead = false;
                                break;
                        }
                    }
                    else if (Typ == TypeDeviceGM.GMUpdateTime)
                    {
                        // Clock-update mode: log records are only checked for the "ЧАСЫ" state,
                        // and the info reply ends the clock step.
                        switch (byArray[5])
                        {
                            case 0x86:
                                bNotWrite = false;
                                if (State.lAdrressRecord == 0 && State.lShowRecord == 0)
                                {
                                    Time.Clear();
                                }
                                // A short frame is dropped here without setting bReadLog, unlike
                                // the other log cases.
                                if (byArray.Length < 16)
                                {
                                    break;
                                }
                                String m_sValue = byArray[7].ToString() + " " + byArray[8].ToString() + " " + byArray[10].ToString() + " " +
                                                      byArray[11].ToString() + " " + byArray[12].ToString() + " " + byArray[13].ToString();
                                if(!Time.Contains(m_sValue))
                                {
                                    Time.Add(m_sValue);
                                }
                                else
                                {
                                    bNotWrite = true; 
                                }
                                // Only a first-seen record whose state byte is not 0xFF can clear
                                // bSetTimeDevice.
                                if(!bNotWrite)
                                {
                                    if (byArray[7] != 0xFF)
                                    {
                                        if (DescriptionDevice.NameStateApc[byArray[7]] == "ЧАСЫ")
                                        {
                                            State.bSetTimeDevice = false;
                                        }
                                    }
                                }
                                break;

                            case 0x9F:
                                DeviceInfo.nTypyDevice = byArray[6];
                                DeviceInfo.nCounterSh = byArray[7];
                                DeviceInfo.nNumberRevisionProgramSoft = byArray[8];
                                DeviceInfo.nNumberProgramSoft = byArray[9];
                                DeviceInfo.nNumberRevisionDevice = byArray[10];
                                DeviceInfo.nNumberRevisionHardware = byArray[11];
                                InfoAboutDevice.SetInfoDevice(DeviceInfo);
                                
                                String sTypeDevice = null;
                                switch (byArray[6])
                                {
                                    case 0x00:
                                        // The name variant follows nNumberProgramSoft:
                                        // FakProgSoft.ehMaster picks the V3 or eGMSH56000 name.
                                        if (DeviceInfo.nNumberProgramSoft != (Int32)FakProgSoft.ehMaster)
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGMSH] + InfoAboutDevice.GetCountSH().ToString();
                                        else
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGMSH56000] + InfoAboutDevice.GetCountSH().ToString();
                                        break;
                                    case 0x01:
                                        if (DeviceInfo.nNumberProgramSoft != (Int32)FakProgSoft.ehMaster)
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGMPU];

                                        else
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGMPUV3];
                                        break;
                                    case 0x0E:
                                        if (DeviceInfo.nNumberProgramSoft != (Int32)FakProgSoft.ehMaster)
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.ePU];
                                        else
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.ePUV3];
                                        break;
                                    case 0x02:
                                        if (DeviceInfo.nNumberProgramSoft != (Int32)FakProgSoft.ehMaster)
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGM3];
                                        else
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGM3V3];
                                        break;
                                    case 0x10:
                                        sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.e125];
                                        break;

                                    case 0x11:
                                        sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.e500];
                                        break;

                                    default:
                                        sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.Unidentified];
                                        break;
                                }
                                Control.SetTextToolStripStatus(Hwnd.m_StatusStrip, sTypeDevice, TypeDeviceGM.GMUpdateTime);
                                State.bGetInfoSystem = false;
                                State.bGetInfoSystemNoRead = false;
                                // The info reply sets bSetTimeDevice and bCloseDlgTime; a later
                                // "ЧАСЫ" record in this mode clears bSetTimeDevice again.
                                State.bSetTimeDevice = true;
                                State.bCloseDlgTime = true;
                                break;
                        }
                    }
                    else if (Typ == TypeDeviceGM.GMPOST)
                    {
                        // Monitoring mode: info, type, log and zone-state replies feed
                        // m_TextStateSh and the button lists.
                        switch (byArray[5])
                        {
                            case 0x9F:
                                DeviceInfo.nTypyDevice              = byArray[6];
                                DeviceInfo.nCounterSh               = byArray[7];
                                DeviceInfo.nNumberRevisionProgramSoft = byArray[8];
                                DeviceInfo.nNumberProgramSoft       = byArray[9];
                                DeviceInfo.nNumberRevisionDevice    = byArray[10];
                                DeviceInfo.nNumberRevisionHardware  = byArray[11];
                                InfoAboutDevice.SetInfoDevice(DeviceInfo);
                                
                                String sTypeDevice = null;
                                switch (byArray[6])
                                {
                                    case 0x00:
                                        if (DeviceInfo.nNumberProgramSoft != (Int32)FakProgSoft.ehMaster)
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGMSH] + InfoAboutDevice.GetCountSH().ToString();
                                        else
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGMSH56000] + InfoAboutDevice.GetCountSH().ToString();
                                        break;
                                    case 0x01:
                                        if (DeviceInfo.nNumberProgramSoft != (Int32)FakProgSoft.ehMaster)
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGMPU];
                                        else
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGMPUV3];
                                        break;
                                    case 0x0E:
                                        if (DeviceInfo.nNumberProgramSoft != (Int32)FakProgSoft.ehMaster)
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.ePU];
                                        else
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.ePUV3];
                                        break;
                                    case 0x02:
                                        if (DeviceInfo.nNumberProgramSoft != (Int32)FakProgSoft.ehMaster)
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGM3];
                                        else
                                            sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.eGM3V3];
                                        break;
                                    case 0x10:
                                        sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.e125];
                                        break;

                                    case 0x11:
                                        sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.e500];
                                        break;

                                    default:
                                        sTypeDevice = DescriptionTypDevice.NameDevice[(Int32)NumberDeviceDescription.Unidentified];
                                        break;
                                }
                                Control.SetTextToolStripStatus(Hwnd.m_StatusStrip, sTypeDevice, TypeDeviceGM.GMPOST);

                                State.bGetInfoSystem = false;
                                State.bGetInfoSystemDelay = false;
                                // After device info, a device-state request is flagged with its
                                // delay flag cleared.
                                State.m_bGetStateDevice = true;
                                State.m_bGetStateDeviceDelay = false;
                                break;

                            case 0x9A:
                                InfoAboutDevice.GetTypeDeviceGM(byArray[6]);
                                // For a GMV3Mag device, GetTypUnterDev is called before the state
                                // request is flagged.
                                if (InfoAboutDevice.GetTypeDeviceGM(InfoAboutDevice.GetTypeDevice()) == TypeDeviceGM.GMV3Mag)
                                {
                                    GetTypUnterDev();
                                }

                                // A state request is flagged only when no delayed one is pending.
                                if (!State.m_bGetStateDeviceDelay)
                                {
                                    State.m_bGetStateDevice = true;
                                    State.m_bGetStateDeviceDelay = false;
                                }
                                break;

                            // Log and event records share this handler.
                            case 0x86:
                            case 0x87:
                                {
                                    // State bytes above m_nCountMessage are ignored entirely.
                                    if (m_nCountMessage < byArray[7])
                                    {
                                        break;
                                    }

                                    if (m_TextStateSh != null)
                                    {
                                        m_TextStateSh.SetKey(byArray);
                                    }

                                    Boolean bDestUpdateValue = false;
                                    // HiLowToNumber with eChoseAdress gives a seconds count added
                                    // to the base DateTime parsed on the line below. Example: 3600
                                    // gives one hour after that base.
                                    Int32 value = HiLowToNumber(byArray, TypString.eChoseAdress, ref bDestUpdateValue);

                                    System.DateTime Date = System.DateTime.Parse("01-01-1970 0:0:0");
                                    System.DateTime m_dt = Convert.ToDateTime(Date).AddSeconds(value);

                                    // State bytes 83 to 98 with a nonzero byte 8 pass bytes 8 and
                                    // 9 to SetIndSensor.
                                    if (byArray[7] >= 83 && byArray[7] <= 98)
                                    {
                                        if (byArray[8] != 0)
                                            SetIndSensor(byArray[8], byArray[9]);
                                    }

                                    // The row type comes from byte 6 but is overridden: GM125
                                    // devices use GM125, and GMV3Mag devices use Unidentified.
                                    TypeDeviceGM m_Type = InfoAboutDevice.GetTypeDeviceGM(byArray[6]);
                                    TypeDeviceGM TypeDevice = InfoAboutDevice.GetTypeDeviceGM(InfoAboutDevice.GetTypeDevice());
                                    if (TypeDevice == TypeDeviceGM.GM125)
                                    {
                                        m_Type = TypeDeviceGM.GM125;
                                    }
                                    else if (TypeDevice == TypeDeviceGM.GMV3Mag)
                                    {
                                        m_Type = TypeDeviceGM.Unidentified;
                                    }
                                    // With more than ten grids and no m_TextStateSh, rows go to
                                    // grid 0. Otherwise, while a log is read, only records older
                                    // than State.m_dt go to grid 1, and outside a log read rows go
                                    // to grid 0; a newer record during a read is not shown.
                                    if (ListDataGrid.Count > 10 && m_TextStateSh == null)
                                    {
                                        AddRowPost(ListDataGrid[0], byArray, false, 0, m_Type);
                                    }
                                    else
                                    {
                                        if (ListDataGrid.Count > 1 && ((State.bTransledLog) || (State.bReadLog)) && State.m_dt > m_dt)
                                        {
                                            AddRowPost(ListDataGrid[1], byArray, false, 0, m_Type);
                                        }
                                        else if(!State.bTransledLog && !State.bReadLog)
                                        {
                                            AddRowPost(ListDataGrid[0], byArray, false, 0, m_Type);                                        
                                        }                                     
                                    }  
                                    // Record counting works as in the other log cases; the address
                                    // wraps to 7549 for GMV3Mag and to 1023 otherwise.
                                    if (State.bTransledLog)
                                    {
                                        State.bReadLog = true;
                                    }
                                    if (State.bReadLog)
                                    {
                                        if (State.lAdrressRecord == 0 && State.lShowRecord == 0)
                                        {
                                            Boolean m_bApc = false;
                                            State.lAdrressRecord = HiLowToNumber(byArray, TypString.eChoseTime, ref m_bApc);
                                        }
                                        State.lAdrressRecord--;
                                        if (State.lAdrressRecord == 0 || State.lAdrressRecord < 0)
                                        {
                                            State.lAdrressRecord = TypeDevice == TypeDeviceGM.GMV3Mag ? 7549 : 1023;
                                        }
                                        State.lShowRecord++;
                                    }
                                    // Byte 8 is taken as a 1-based button number for clearing its
                                    // click flag below.
                                    Int32 nvalue1 = byArray[8];

                                    // For GMV3Mag the row type is replaced by the sub-device type
                                    // from GetTypUnterDev.
                                    if (TypeDevice == TypeDeviceGM.GMV3Mag)
                                    {
                                        m_Type = GetTypUnterDev();
                                    }

                                    // A new state request follows each record for devices other
                                    // than GMV3Mag that have m_TextStateSh.
                                    if (!State.m_bGetStateDeviceDelay && TypeDevice != TypeDeviceGM.GMV3Mag && m_TextStateSh != null)
                                    {
                                        State.m_bGetStateDevice = true;
                                        State.m_bGetStateDeviceDelay = false;
                                    }

                                    // With GMV3Mag and no identified sub-device, numbers above 32
                                    // are reduced by 32. Example: 35 becomes 3; 32 is left as it
                                    // is and ends handling below.
                                    if (TypeDevice == TypeDeviceGM.GMV3Mag)
                                    {
                                        if (m_Type == TypeDeviceGM.Unidentified)
                                        {
                                            if (nvalue1 > 32)
                                            {
                                                nvalue1 = nvalue1 - 32;
                                            }
                                        }
                                    }

                                    if (TypeDevice == TypeDeviceGM.GMV3Mag)
                                    {
                                        if (m_Type == TypeDeviceGM.Unidentified)
                                        {
                                            // This break skips the button update, so no lock is
                                            // taken for button 32.
                                            if(nvalue1 == 32)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    // m_bClickButton is changed only inside Monitor on
                                    // State.m_lockerButtonClik, the same lock taken by the
                                    // zone-state and error handlers.
                                    Monitor.Enter(State.m_lockerButtonClik);

                                    // The button list is 1-based by number (nvalue1 - 1), and 0
                                    // changes nothing. A GMV3_PU sub-device on a device other than
                                    // GMV3Mag uses nvalue1 as a 0-based index instead.
                                    if (m_Type != TypeDeviceGM.GMV3_PU)
                                    {
                                        if (nvalue1 != 0 && m_bClickButton != null)
                                            m_bClickButton[nvalue1 - 1] = false;
                                    }
                                    else if (TypeDevice == TypeDeviceGM.GMV3Mag)
                                    {
                                        if (nvalue1 != 0 && m_bClickButton != null)
                                            m_bClickButton[nvalue1 - 1] = false;
                                    }
                                    else
                                    {
                                        if(m_bClickButton != null)
                                            m_bClickButton[nvalue1] = false;
                                    }

                                    Monitor.Exit(State.m_lockerButtonClik);
                                }
                                break;

                            // Error reply: with both button lists null it starts a log read and an
                            // error message, and in every case it clears the click-request flags.
                            case 0x81:
                                if (m_bClickButtonZugrif == null && m_bClickButton == null)
                                {
                                    State.bReadLog = true;
                                    State.bMessageError = true;
                                }

                                State.m_bButtonClik = false;
                                State.m_bButtonClikDelay = false;

                                Monitor.Enter(State.m_lockerButtonClik);
                                
                                if (m_bClickButton != null)
                                {
                                    // Every click flag in both lists is cleared under the lock.
                                    for (Int32 j = 0; j < m_bClickButton.Count; j++)
                                    {
                                        m_bClickButton[j] = false;
                                    }
                                }

                                if (m_bClickButtonZugrif != null)
                                {
                                    for (Int32 j = 0; j < m_bClickButtonZugrif.Count; j++)
                                    {
                                        m_bClickButtonZugrif[j] = false;
                                    }
                                }

                                Monitor.Exit(State.m_lockerButtonClik);
                                break;

                            // Indicator reply: fire, alarm, tech, AKM, 220 and automatic text
                            // states are all set from this frame, and the indicator request flags
                            // are cleared.
                            case 0xAB:
                                {
                                    TypeDeviceGM m_Type = InfoAboutDevice.GetTypeDeviceGM(byArray[6]);
                                    TypeDeviceGM m_TypeDevice = InfoAboutDevice.GetTypeDeviceGM(InfoAboutDevice.GetTypeDevice());
                                    // For GMV3Mag the sub-device type from GetTypUnterDev replaces
                                    // the type from byte 6.
                                    if (m_TypeDevice == TypeDeviceGM.GMV3Mag)
                                        m_Type = GetTypUnterDev();
                                    
                                    m_TextStateSh.SetFire(byArray, m_TypeDevice, m_Type, true);
                                    m_TextStateSh.SetAlarm(byArray);
                                    m_TextStateSh.SetTech(byArray);
                                    m_TextStateSh.SetAkm(byArray);
                                    m_TextStateSh.Set220(byArray);
                                    m_TextStateSh.SetAutomatic(byArray);
                                    State.m_bGetIndiDeviceGM = false;
                                    State.m_bGetIndiDeviceGMDelay = false;
                                }
                                break;

                            // Zone-state reply: each zone's state byte is mapped to a StateSh,
                            // shown through SetIndSh, and summed into the fire, alarm and tech
                            // text states.
                            case 0x8A:
                                {
                                    TypeDeviceGM n = InfoAboutDevice.GetTypeDeviceGM(byArray[6]);
                                    TypeDeviceGM TypeDevice = InfoAboutDevice.GetTypeDeviceGM(InfoAboutDevice.GetTypeDevice());
                                    // The zone loops stop at m_aStateSh.Count, so a frame that
                                    // reports more zones is cut to the known ones.
                                    Int32 nCountSH = m_aStateSh.Count;
                                    
                                    if (TypeDevice == TypeDeviceGM.GMV3Mag)
                                        n = GetTypUnterDev();

                                    // A GMV3Mag device with an identified sub-device gets fixed
                                    // normal AKM and 220 states and automatic eAus; other devices
                                    // read these three from the frame, and GMV3Mag without a
                                    // sub-device sets none of them.
                                    if (TypeDevice != TypeDeviceGM.GMV3Mag || (TypeDevice == TypeDeviceGM.GMV3Mag && n != TypeDeviceGM.Unidentified))
                                    {
                                        if (TypeDevice == TypeDeviceGM.GMV3Mag && n != TypeDeviceGM.Unidentified)
                                        {
                                            m_TextStateSh.SetAkm(StateAkm.eNormal);
                                            m_TextStateSh.Set220(State220.eNormal);
                                            m_TextStateSh.SetAutomatic(StateAutomaticPu.eAus);
                                        }
                                        else
                                        {
                                            m_TextStateSh.SetAkm(byArray);
                                            m_TextStateSh.Set220(byArray);
                                            m_TextStateSh.SetAutomatic(byArray);
                                        }
                                    }
                                    
                                    // Counters for the summaries set after the loops: error counts
                                    // per zone type, normal and total fire zones, magistral
                                    // faults, and the d and l counts of the PU triple loop.
                                    Int32 nStateSh = 0;
                                    StateSh m_eSatateSh = StateSh.eNormal;
                                    Int32 m_nCountErrorFire = 0;
                                    Int32 m_nCountErrorAlarm = 0;
                                    Int32 m_nCountErrorTech = 0;
                                    Int32 m_nCount = 0;
                                    Int32 m_nCountFire = 0;
                                    Int32 m_nCountMagistral = 0;
                                    Int32 d = 0;
                                    Int32 l = 0;

                                    // For a GMV3_PU sub-device, zones come in triples read with j
                                    // = 0, 1, 2 for each i stepped by 3.
                                    if (n == TypeDeviceGM.GMV3_PU)
                                    {
                                        // Zone bytes start at index 8 with the count in byte 7;
                                        // under GMV3Mag they start at 9 with the count in byte 8.
                                        Int32 count = 8;
                                        Int32 m_nCountLoop = byArray[7];
                                        if(TypeDevice == TypeDeviceGM.GMV3Mag)
                                        {
                                            m_nCountLoop = byArray[8];
                                            count = 9;
                                        }
                                            // Example: a count of 6 gives i = 0 and 3, so k covers
                                            // zones 0 to 5.
                                            for (Int32 i = 0; i < m_nCountLoop; i += 3)
                                            {
                                                if (i >= nCountSH) 
                                                    break;
                                                for (Int32 j = 0; j < 3; j++)
                                                {
                                                    Boolean bNotElements = false;
                                                    m_eSatateSh = StateSh.eNormal;
                                                    Int32 k = i + j;

                                                    // Three zero bytes starting at this zone mark an
                                                    // empty triple, which the j = 0 and j = 2 branches
                                                    // skip.
                                                    if (byArray[count + k] == 0 && byArray[count + k + 1] == 0 && byArray[count + k + 2] == 0)
                                                    {
                                                        bNotElements = true;
                                                    }
                                                    // Mapping: 129 normal; 137, or 140 except at j = 2,
                                                    // error; 131, or 0 except at j = 1, reset. 133, 144
                                                    // and 136 map only for matching zone types, and 130
                                                    // or 133 gives fire for fire zones. Any other byte
                                                    // stays normal.
                                                    nStateSh = byArray[count + k];
                                                    if (nStateSh == 129)
                                                    {
                                                        m_eSatateSh = StateSh.eNormal;
                                                    }
                                                    else if (nStateSh == 137 ||
                                                        (nStateSh == 140 && j != 2))
                                                    {
                                                        m_eSatateSh = StateSh.eErrro;
                                                    }
                                                    else if (nStateSh == 131 || (nStateSh == 0 && j != 1))
                                                    {
                                                        m_eSatateSh = StateSh.eResetState;
                                                    }
                                                    else if (nStateSh == 133 && m_aStateSh[k].m_TypSh == TypeZone125.eAlarm)
                                                    {
                                                        m_eSatateSh = StateSh.eAlarm;
                                                    }
                                                    else if (nStateSh == 144 && m_aStateSh[k].m_TypSh == TypeZone125.eTechnologisch)
                                                    {
                                                        m_eSatateSh = StateSh.eAlarmTechno;
                                                    }
                                                    else if (nStateSh == 136 && m_aStateSh[k].m_TypSh == TypeZone125.eFire)
                                                    {
                                                        m_eSatateSh = StateSh.eAchtung;
                                                    }
                                                    else if (nStateSh == 133 && m_aStateSh[k].m_TypSh == TypeZone125.eFire)
                                                    {
                                                        m_eSatateSh = StateSh.eFire;
                                                    }
                                                    else if (nStateSh == 130 && m_aStateSh[k].m_TypSh == TypeZone125.eFire)
                                                    {
                                                        m_eSatateSh = StateSh.eFire;
                                                    }
                                                    // The raw state byte is cast to IndPost and shown
                                                    // together with the mapped state.
                                                    SetIndSh(k, (IndPost)nStateSh, m_eSatateSh);

                                                    // Position 1 of a fire triple counts as magistral
                                                    // when it is fire or error, passes an error on to
                                                    // the next zone, and updates the fire text.
                                                    if (m_aStateSh[k].m_TypSh == TypeZone125.eFire && j == 1)
                                                    {
                                                        if (m_eSatateSh == StateSh.eFire || m_eSatateSh == StateSh.eErrro)
                                                        {
                                                            m_nCountMagistral++;
                                                        }
                                                        if (m_eSatateSh == StateSh.eErrro)
                                                        {
                                                            SetIndSh(k + 1, (IndPost)nStateSh, m_eSatateSh);
                                                        }
                                                        m_TextStateSh.SetFire(m_eSatateSh);
                                                    }
                                                    else if (!bNotElements && m_aStateSh[k].m_TypSh == TypeZone125.eFire && j == 0)
                                                    {
                                                        // Position 0 of a non-empty fire triple counts into
                                                        // d when its byte is nonzero.
                                                        if (nStateSh != 0)
                                                            d++;
                                                    }
                                                    else if (!bNotElements && m_aStateSh[k].m_TypSh == TypeZone125.eFire && j == 2)
                                                    {
                                                        // Position 2 gives the start state: eForbidden when
                                                        // the fire text or this zone is in error, eStart for
                                                        // 139, ePusk for 130, and eNotProhibited otherwise.
                                                        // Each state other than eNotProhibited counts into
                                                        // l.
                                                        StateStartPu eDest = StateStartPu.eNotProhibited;
                                                        if (m_TextStateSh.GetFire() == StateSh.eErrro || m_eSatateSh == StateSh.eErrro)
                                                        {
                                                            eDest = StateStartPu.eForbidden;
                                                        }
                                                        else if (nStateSh == 139)
                                                        {
                                                            eDest = StateStartPu.eStart;
                                                        }
                                                        else if (nStateSh == 130)
                                                        {
                                                            eDest = StateStartPu.ePusk;
                                                        }

                                                        if (eDest != StateStartPu.eNotProhibited)
                                                        {
                                                            l++;
                                                        }
                                                        m_TextStateSh.SetStartPu(eDest);
                                                    }
                                                    else if (m_aStateSh[k].m_TypSh == TypeZone125.eAlarm)
                                                    {
                                                        m_TextStateSh.SetAlarm(m_eSatateSh);
                                                    }
                                                    else if (m_aStateSh[k].m_TypSh == TypeZone125.eTechnologisch)
                                                    {
                                                        m_TextStateSh.SetTech(m_eSatateSh);
                                                    }
                                                }
                                        }

                                        // No magistral fault in any triple resets the fire text.
                                        if (m_nCountMagistral == 0)
                                        {
                                            m_TextStateSh.SetFire(StateSh.eResetState);
                                        }

                                        // Automatic is eEin only when no position-0 byte was
                                        // nonzero; one nonzero byte gives eAus.
                                        if (d == 0)
                                        {
                                            m_TextStateSh.SetAutomatic(StateAutomaticPu.eEin);
                                        }
                                        else
                                        {
                                            m_TextStateSh.SetAutomatic(StateAutomaticPu.eAus);
                                        }

                                        // Without any start state, the start text is reset.
                                        if (l == 0)
                                        {
                                            m_TextStateSh.SetStartPu(StateStartPu.eResetState);
                                        }
                                    }
                                    else
                                    {
                                        // Other zone layouts: fire, alarm and tech text come from
                                        // the frame first, except for GMV3Mag without a
                                        // sub-device, and the per-zone loop below then refines
                                        // them.
                                        if (TypeDevice != TypeDeviceGM.GMV3Mag || (TypeDevice == TypeDeviceGM.GMV3Mag && n != TypeDeviceGM.Unidentified))
                                        {
                                            m_TextStateSh.SetFire(byArray, TypeDevice, n, false);
                                            m_TextStateSh.SetAlarm(byArray);
                                            m_TextStateSh.SetTech(byArray);
                                        }
                                        // One byte per zone, starting at index 8 with the count in
                                        // byte 7, or at 9 with the count in byte 8 under GMV3Mag.
                                        Int32 m_nCountLoop = byArray[7];
                                        Int32 count = 8;
                                        if (TypeDevice == TypeDeviceGM.GMV3Mag)
                                        {
                                            m_nCountLoop = byArray[8];
                                            count++;
                                        }
                                        for (Int32 i = 0; i < m_nCountLoop; i++)
                                        {
                                            if (i >= nCountSH) break;

                                            m_eSatateSh = StateSh.eNormal;
                                            // Same mapping as the triples, except that 140 is not
                                            // an error here and 0 always means reset.
                                            nStateSh = byArray[count + i];
                                            if (nStateSh == 129)
                                            {
                                                m_eSatateSh = StateSh.eNormal;
                                            }
                                            else if (nStateSh == 137)
                                            {
                                                m_eSatateSh = StateSh.eErrro;
                                            }
                                            else if (nStateSh == 131 || nStateSh == 0)
                                            {
                                                m_eSatateSh = StateSh.eResetState;
                                            }
                                            else if (nStateSh == 133 && m_aStateSh[i].m_TypSh == TypeZone125.eAlarm)
                                            {
                                                m_eSatateSh = StateSh.eAlarm;
                                            }
                                            else if (nStateSh == 144 && m_aStateSh[i].m_TypSh == TypeZone125.eTechnologisch)
                                            {
                                                m_eSatateSh = StateSh.eAlarmTechno;
                                            }
                                            else if (nStateSh == 136 && m_aStateSh[i].m_TypSh == TypeZone125.eFire)
                                            {
                                                m_eSatateSh = StateSh.eAchtung;
                                            }
                                            else if (nStateSh == 133 && m_aStateSh[i].m_TypSh == TypeZone125.eFire)
                                            {
                                                m_eSatateSh = StateSh.eFire;
                                            }
                                            else if (m_aStateSh[i].m_TypSh == TypeZone125.eFire && nStateSh == 130 && m_aStateSh[i].m_TypSh == TypeZone125.eFire)
                                            {
                                                m_eSatateSh = StateSh.eFire;
                                            }

                                            SetIndSh(i, (IndPost)nStateSh, m_eSatateSh);

                                            // For GMV3Mag without a sub-device, every normal or
                                            // error zone counts in all three error counters and
                                            // sets the fire text, whatever its zone type.
                                            if (TypeDevice == TypeDeviceGM.GMV3Mag && n == TypeDeviceGM.Unidentified)
                                            {
                                                if (m_eSatateSh == StateSh.eNormal || m_eSatateSh == StateSh.eErrro)
                                                {
                                                    m_nCountErrorAlarm++;
                                                    m_nCountErrorFire++;
                                                    m_nCountErrorTech++;
                                                    m_TextStateSh.SetFire(m_eSatateSh);
                                                }
                                            }
                                            else
                                            {
                                                // Fire zones count into m_nCountFire; fire or error
                                                // counts into m_nCountErrorFire.
                                                if (m_aStateSh[i].m_TypSh == TypeZone125.eFire)
                                                {
                                                    m_nCountFire++;
                                                    if (m_eSatateSh == StateSh.eFire || m_eSatateSh == StateSh.eErrro)
                                                    {
                                                        m_nCountErrorFire++;
                                                        // On GM125, m_nAnzahlButton tracks a click per zone:
                                                        // a fire or error with counter 2 sets the click flag
                                                        // and moves the counter to 1.
                                                        if (TypeDevice == TypeDeviceGM.GM125)
                                                        {
                                                            Monitor.Enter(State.m_lockerButtonClik);
                                                            if (m_nAnzahlButton[i] == 2)
                                                            {
                                                                m_bClickButton[i] = true;
                                                                m_nAnzahlButton[i] = 1;
                                                            }
                                                            Monitor.Exit(State.m_lockerButtonClik);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // On GM125, a zone that is no longer in fire or
                                                        // error with counter 1 sets the click flag and moves
                                                        // the counter to 0; counter 2 clears the flag and
                                                        // moves the counter to 0. Example: 2, then fire,
                                                        // gives 1 and a click; then normal gives 0 and
                                                        // another click.
                                                        if (TypeDevice == TypeDeviceGM.GM125)
                                                        {
                                                            Monitor.Enter(State.m_lockerButtonClik);
                                                            if (m_nAnzahlButton[i] == 1)
                                                            {
                                                                m_bClickButton[i] = true;
                                                                m_nAnzahlButton[i] = 0;
                                                            }
                                                            else if (m_nAnzahlButton[i] == 2)
                                                            {
                                                                m_bClickButton[i] = false;
                                                                m_nAnzahlButton[i] = 0;
                                                            }
                                                            Monitor.Exit(State.m_lockerButtonClik);
                                                        }
                                                    }
                                                    // m_nCount counts fire zones in the normal state;
                                                    // reset zones do not change the fire text.
                                                    if (m_eSatateSh == StateSh.eNormal)
                                                        m_nCount++;

                                                    if (m_eSatateSh != StateSh.eResetState)
                                                    {
                                                        m_TextStateSh.SetFire(m_eSatateSh);
                                                    }
                                                }
                                                else if (m_aStateSh[i].m_TypSh == TypeZone125.eAlarm)
                                                {
                                                    // Alarm zones follow the same GM125 counter steps as
                                                    // fire zones, with eAlarm taking the place of fire
                                                    // or error.
                                                    if (m_eSatateSh == StateSh.eAlarm)
                                                    {
                                                        m_nCountErrorAlarm++;
                                                        if (TypeDevice == TypeDeviceGM.GM125)
                                                        {
                                                            Monitor.Enter(State.m_lockerButtonClik);
                                                            if (m_nAnzahlButton[i] == 2)
                                                            {
                                                                m_bClickButton[i] = true;
                                                                m_nAnzahlButton[i] = 1;
                                                            }
                                                            Monitor.Exit(State.m_lockerButtonClik);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (TypeDevice == TypeDeviceGM.GM125)
                                                        {
                                                            Monitor.Enter(State.m_lockerButtonClik);
                                                            if (m_nAnzahlButton[i] == 1)
                                                            {
                                                                m_bClickButton[i] = true;
                                                                m_nAnzahlButton[i] = 0;
                                                            }
                                                            else if (m_nAnzahlButton[i] == 2)
                                                            {
                                                                m_bClickButton[i] = false;
                                                                m_nAnzahlButton[i] = 0;
                                                            }
                                                            Monitor.Exit(State.m_lockerButtonClik);
                                                        }
                                                    }
                                                    if (m_eSatateSh != StateSh.eResetState)
                                                    {
                                                        m_TextStateSh.SetAlarm(m_eSatateSh);
                                                    }
                                                }
                                                else if (m_aStateSh[i].m_TypSh == TypeZone125.eTechnologisch)
                                                {
                                                    // Tech zones count only eAlarmTechno and have no
                                                    // button handling.
                                                    if (m_eSatateSh == StateSh.eAlarmTechno)
                                                    {
                                                        m_nCountErrorTech++;
                                                    }
                                                    if (m_eSatateSh != StateSh.eResetState)
                                                    {
                                                        m_TextStateSh.SetTech(m_eSatateSh);
                                                    }
                                                }
                                            }
                                        }
                                        // Each summary text whose counter is still zero is reset
                                        // after the loop.
                                        if (m_nCountErrorAlarm == 0)
                                        {
                                            m_TextStateSh.SetAlarm(StateSh.eResetState);
                                        }
                                        if (m_nCountErrorFire == 0)
                                        {
                                            m_TextStateSh.SetFire(StateSh.eResetState);
                                        }
                                        // eNormalNichtAlleSh is set after the fire reset when not
                                        // every fire zone was normal. Example: 3 fire zones with 2
                                        // normal and 1 reset give no fire error, so a reset and
                                        // then eNormalNichtAlleSh are set.
                                        if (m_nCount != m_nCountFire)
                                        {
                                            m_TextStateSh.SetFire(StateSh.eNormalNichtAlleSh);
                                        }
                                        if (m_nCountErrorTech == 0)
                                        {
                                            m_TextStateSh.SetTech(StateSh.eResetState);
                                        }
                                    }

                                    // The state request is complete, so both of its flags are
                                    // cleared.
                                    State.m_bGetStateDevice = false;
                                    State.m_bGetStateDeviceDelay = false;

                                    // The old delayed click flag is kept in bDest before both
                                    // click flags are cleared; on GM125 it stops a new click
                                    // request in the scan below.
                                    Boolean bDest = State.m_bButtonClikDelay;

                                    State.m_bButtonClik = false;
                                    State.m_bButtonClikDelay = false;

                                    // GMV3Mag without a sub-device asks for the indicator reply
                                    // next, which the 0xAB case handles.
                                    if (TypeDevice == TypeDeviceGM.GMV3Mag && n == TypeDeviceGM.Unidentified)
                                    {
                                        State.m_bGetIndiDeviceGM = true;
                                        State.m_bGetIndiDeviceGMDelay = false;
                                    }

                                    Monitor.Enter(State.m_lockerButtonClik);
                                    // Each index of m_bClickButton is also read from
                                    // m_bClickButtonZugrif, so that list must be at least as long.
                                    // The first index with both flags set raises m_bButtonClik and
                                    // ends the scan.
                                    for (Int32 j = 0; j < m_bClickButton.Count; j++)
                                    {
                                        if (TypeDevice == TypeDeviceGM.GM125 && m_bClickButtonZugrif[j] && m_bClickButton[j])
                                        {
                                            if (!bDest)
                                            {
                                                State.m_bButtonClik = true;
                                            }
                                            break;
                                        }
                                        else if (m_bClickButtonZugrif[j] && m_bClickButton[j])
                                        {
                                            State.m_bButtonClik = true;
                                            break;
                                        }
                                        else if (TypeDevice == TypeDeviceGM.GMV3Mag && m_bClickButtonZugrif[j] == false && m_bClickButton[j] == true)
                                        {
                                            // On GMV3Mag, a click flag without matching Zugrif
                                            // flag is cleared during the scan.
                                            m_bClickButton[j] = false;
                                        }
                                    }

                                    Monitor.Exit(State.m_lockerButtonClik);
                                }
                                break;
                        }
                    }
                    else if (Typ == TypeDeviceGM.GM125)
                    {
                        // GM125 log: only record replies are handled, with the same dedup and
                        // address counting as the PU log.
                        switch (byArray[5])
                        {
                            case 0x86:
                                bNotWrite = false;
                                if (State.lAdrressRecord == 0 && State.lShowRecord == 0)
                                {
                                    Time.Clear();
                                }
                                if (byArray.Length < 16)
                                {
                                    State.bReadLog = true;
                                    break;
                                }
                                String m_sValue = byArray[7].ToString() + " " + byArray[8].ToString() + " " + byArray[10].ToString() + " " +
                                                      byArray[11].ToString() + " " + byArray[12].ToString() + " " + byArray[13].ToString();
                                if (!Time.Contains(m_sValue))
                                {
                                    Time.Add(m_sValue);
                                }
                                else
                                {
                                    bNotWrite = true; 
                                    
                                }
                                if (State.bTransledLog)
                                {
                                    State.bReadLog = true;
                                }
                                if (!bNotWrite)
                                {
                                    // New GM125 records always go to grid 0, with no visibility
                                    // setting checked.
                                    AddRowPost(ListDataGrid[0], byArray, false, 0, TypeDeviceGM.GM125);
                                
                                    if (byArray[7] != 0xFF)
                                    {
                                        if (DescriptionDevice.NameStateApc[byArray[7]] == "ЧАСЫ")
                                        {
                                            State.bSetTimeDevice = false;
                                        }
                                        if (State.bResstDevice)
                                        {
                                            if (DescriptionDevice.NameStateApc[byArray[7]] == "ВКЛ" ||
                                                DescriptionDevice.NameStateApc[byArray[7]] == "-АКК" ||
                                                DescriptionDevice.NameStateApc[byArray[7]] == "+АКК")
                                            {
                                                State.bGetInfoSystemNoRead = true;
                                                State.bGetInfoSystem = true;
                                                State.bResstDevice = false;
                                            }
                                        }
                                    }
                                }
                                if (State.bReadLog)
                                {
                                    if (State.lAdrressRecord == 0 && State.lShowRecord == 0)
                                    {
                                        Boolean m_bApc = false;
                                        State.lAdrressRecord = HiLowToNumber(byArray, TypString.eChoseTime, ref m_bApc);
                                    }
                                    State.lAdrressRecord--;
                                    if (State.lAdrressRecord == 0 || State.lAdrressRecord < 0)
                                    {
                                        State.lAdrressRecord = 1023;
                                    }
                                    State.lShowRecord++;
                                    m_sLogText = State.lShowRecord.ToString();
                                    if (CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Developer)                                           
                                        CError.WriteDebugeProtocolFile(m_sLogText);
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the handling above is logged here, and the method returns
                // normally to its caller.
                CError.WriteErrorFile(ex, true);
            }
        }
    }
}
