/*
 * Loads configuration records, passed in as byte arrays, into device settings and into the cells
 * of a list of WinForms grids, and gives display text for a loop type. Each record is read at
 * fixed offsets: byte 6 is an address that picks a grid column or device slot, byte 7 a device
 * code, byte 8 a sub-variant, bytes 11 to 14 four bytes that showings turns into per-row checkbox
 * values, and byte 19 a value decoded by GetStateBEEPAndBLK. SetSystemInDataGrid first maps the
 * address to a slot for the given controller family (Grand, PU or MAG) and clears that slot. It
 * then sets the device type, the name cell and any key, relay or checkbox data for the device
 * code. Every method catches all exceptions, logs them through CError.WriteErrorFile and returns,
 * so a bad record leaves grids and settings partly updated instead of stopping the load.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Base
{
    internal partial class Data
    {

        /// <summary>
        /// Returns the Russian label for the type of the loop at index, or the "not used" label
        /// when the type matches none of the three checked values.
        /// </summary>
        public string GetTypeSHText(int index)
        {
            try
            {
                // GetTypeSH is called again for each comparison rather than once, so it is read up
                // to three times per call.
                if ( GetTypeSH( index ) == TypeShDevice.m_Protective ) return "Охранный";
                if ( GetTypeSH( index ) == TypeShDevice.m_Firefighter ) return "Пожарный";
                if ( GetTypeSH( index ) == TypeShDevice.m_Technological ) return "Технологический";
            }
            catch (Exception e)
            {
                // An exception from GetTypeSH is logged and control falls through to the "not
                // used" text, so callers always get a string.
                CError.WriteErrorFile(e, true);
            }
            return "Не используется";
        }


        /// <summary> Заполняем массивы конфигурации согласно ТИПУ ОХРАННОГО ШП </summary>
        private void SetGroupSHInDataGrid(Byte[] byArray, List<DataGridView> ListDataGrid = null )
        {
            try
            {
                // The grid column is the address byte minus 32. For example, byArray[6] = 35
                // writes into column 3 of ListDataGrid[3].
                int iCheckBox = 32;
                String strShowings = "";
                strShowings = showings( byArray[11] );
                // Row i takes character 7 - i of the showings string, so row 0 gets the last
                // character and row 7 the first. Convert.ToInt32 needs a digit there, and any
                // non-zero digit becomes true.
                for ( int i = 0; i < 8; i++ ) ListDataGrid[3].Rows[i].Cells[byArray[6] - iCheckBox].Value = Convert.ToBoolean( Convert.ToInt32(strShowings[(7 - i)].ToString() ) );
                strShowings = showings( byArray[12] );
                // Bytes 12 and 13 fill rows 8 to 15 and 16 to 23 in the same reversed order. These
                // loops have no row-count check, so the grid must have at least 24 rows.
                for ( int i = 8; i < 16; i++ ) ListDataGrid[3].Rows[i].Cells[byArray[6] - iCheckBox].Value = Convert.ToBoolean( Convert.ToInt32(strShowings[(15 - i)].ToString() ) );
                strShowings = showings( byArray[13] );
                for ( int i = 16; i < 24; i++ ) ListDataGrid[3].Rows[i].Cells[byArray[6] - iCheckBox].Value = Convert.ToBoolean( Convert.ToInt32(strShowings[(23 - i)].ToString() ) );
                strShowings = showings( byArray[14] );
                for ( int i = 24; i < 32; i++ )
                {
                    // Only the fourth byte is bounded by RowCount, so grids with 24 to 31 rows get
                    // the rows they have and the extra characters are ignored.
                    if ( ListDataGrid[3].RowCount > i )	// Дополнительная проверка если имяшется больше ШП
                        ListDataGrid[3].Rows[i].Cells[byArray[6] - iCheckBox].Value = Convert.ToBoolean( Convert.ToInt32(strShowings[(31 - i)].ToString() ) );
                }
            }
            catch (Exception e)
            {
                // A null ListDataGrid, fewer than four grids, a column out of range or a short or
                // non-digit string all end here. Rows already written stay as they are.
                CError.WriteErrorFile(e, true);
            }
        }

        /// <summary> Инициализация типа системы и дополнительных параметров для ГМ-В2-Магистральный </summary>
        private void SetSystemInDataGrid(Byte[] byArray, List<DataGridView> ListDataGrid = null, TypeDeviceGM Typ = TypeDeviceGM.GMV2Grand, List<int> infoCountData = null)
        {
            // Two indexes come from the address in byArray[6]. iSwitch is the slot or row used
            // with the setters and the name cells. i is passed only to the MAG key and relay
            // initialisers. Both start at byArray[6] - 129, and the family-specific code below
            // adjusts them.
            try
            {
                // clsDes is only created in the PU and MAG branches. The Grand branches below use
                // fixed strings instead of it.
                DescriptionTypDevice clsDes = null;
                // typLine stays eUndefined except for MAG addresses in the two ranges below. Every
                // MAG branch that tests for eOutLine otherwise takes its else path.
                TypeMAGLine typLine = TypeMAGLine.eUndefined;
                int adr = byArray[9];
                int i = byArray[6] - 129;
                int iSwitch = byArray[6] - 129;
                if (Typ == TypeDeviceGM.GMV2Grand || Typ == TypeDeviceGM.GMV3Grand)
                {
                    // Grand slots are reset to "not used" before the device code is applied, so an
                    // unknown code leaves the slot cleared.
                    SetTypeDeviceInputLine(iSwitch, TypeDeviceInputLineGMV2.eNotUsed);
                }
                else if (Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU)
                {
                    // On PU the default slot is address minus 127. For example, 129 gives slot 2
                    // and 130 gives slot 3. The test below moves addresses from 137 upwards to
                    // address minus 128, so 140 gives slot 12.
                    iSwitch = byArray[6] - 127;
                    // The range test covers addresses 137 to 159 except 148 on GMV2_PU, which,
                    // like address 160 on GMV3_PU, wraps to slot 0 below.
                    if (byArray[6] >= 137 && byArray[6] < 160 && !(Typ == TypeDeviceGM.GMV2_PU && byArray[6] == 148))
                        iSwitch = byArray[6] - 128;
                    else if (Typ == TypeDeviceGM.GMV2_PU && byArray[6] == 148)
                        iSwitch = 0;
                    else if (Typ == TypeDeviceGM.GMV3_PU && byArray[6] == 160)
                        iSwitch = 0;
                    // The PU slot is cleared before the device code sets it again.
                    SetTypeDeviceInputLinePU(iSwitch, TypeDeviceInputLineGMPU.eNotUse);
                    clsDes = new DescriptionTypDevice();
                }
                else if (Typ == TypeDeviceGM.GMV2Mag || Typ == TypeDeviceGM.GMV3Mag)
                {
                    // MAG addresses 129 to 160 are out-line slots and 162 to 191 are external-line
                    // slots. Address 161 and any address outside these ranges keep typLine
                    // eUndefined after only clsDes is created.
                    if (byArray[6] > 128 && byArray[6] < 161)
                    {
                        if (Typ == TypeDeviceGM.GMV3Mag)
                        {
                            // On GMV3Mag out lines the slot is address minus 128, with 160
                            // wrapping to 0. i is raised by one to match, so address 129 gives
                            // iSwitch 1 and i 1. On GMV2Mag address 129 gives iSwitch 0 and i 0.
                            iSwitch = byArray[6] - 128;
                            if (byArray[6] == 160) iSwitch = 0;
                            i++;
                        }
                        else
                            iSwitch = byArray[6] - 129;
                        typLine = TypeMAGLine.eOutLine;
                        SetTypeDeviceInputOutLineMAG(iSwitch, TypeDeviceInputLineGMMAG.eNotUse);
                    } else if (byArray[6] > 161 && byArray[6] < 192)
                    {
                        // External lines restart their slots at 0, while i keeps counting on.
                        // Address 162 gives iSwitch 0 and i 32, because 162 - 129 - 1 = 32.
                        iSwitch = byArray[6] - 162;
                        i--;
                        typLine = TypeMAGLine.eExternalLine;
                        SetTypeDeviceInputInLineMAG(iSwitch, TypeDeviceInputLineGMMAG.eNotUse);
                    }
                    clsDes = new DescriptionTypDevice();
                }

                // byArray[7] is the device code. Each branch below handles a subset of the
                // controller families. A code or family with no branch leaves only the reset done
                // above.
                if (byArray[7] == 0 )         //Пустое поле
                {
                    if ( ( Typ == TypeDeviceGM.GMV2Mag || Typ == TypeDeviceGM.GMV3Mag ) && ( typLine == TypeMAGLine.eOutLine ) )
                    {
                        if ( typLine == TypeMAGLine.eOutLine )
                        {
                            // For an empty MAG out-line record, the in-line slot with the same
                            // number is set to the Grand-MAG type. Its name goes to
                            // ListDataGrid[1], not to the out-line grid.
                            SetTypeDeviceInputInLineMAG( iSwitch, TypeDeviceInputLineGMMAG.eGrandMag );
                            ListDataGrid[1].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[6];
                        }
                        TypeBreakBeep typBeep = TypeBreakBeep.m_In;
                        TypeBLK typBLK = TypeBLK.m_Fire;
                        // typBeep and typBLK start as m_In and m_Fire and are passed by ref for
                        // GetStateBEEPAndBLK to set from byte 19. They are then stored for this
                        // slot.
                        GetStateBEEPAndBLK( byArray[19], ref typBeep, ref typBLK );
                        SetTypeBeep( iSwitch, typBeep );
                        SetTypeBLK( iSwitch, typBLK );
                    }
                }// 1-Бук, ПУ, РИП
                else if (byArray[7] == 1)
                {
                    if (Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU)
                    {
                        // PU name cells live in ListDataGrid[1], one row per slot.
                        ListDataGrid[1].Rows[iSwitch].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[1];
                        // byArray[8] picks the variant of this block: 7, 11 and 19 select the
                        // three relay-module variants, and any other value selects the plain
                        // variant. The device type, key and relay layout all follow that choice.
                        if (byArray[8] == 7)
                        {
                            SetTypeDeviceInputLinePU(iSwitch, TypeDeviceInputLineGMPU.eBUPURIPRM);
                            InitTypeKeyForDevice(iSwitch, TypeDeviceInputLineGMPU.eBUPURIPRM);
                            InitTypeRelayForDevice(iSwitch, TypeDeviceInputLineGMPU.eBUPURIPRM);
                            // Relay-module names go to ListDataGrid[2] at row iSwitch - 1, so this
                            // needs iSwitch of at least 1. A slot of 0 gives row -1, which throws
                            // and is logged by the catch.
                            ListDataGrid[2].Rows[iSwitch-1].Cells[0].Value = DescriptionTypDevice.NameRelayModule[0];
                            // This shared counter is incremented once for each block of this kind
                            // that is loaded, in all four variants here and in code 14.
                            State.lSaveOldStateAdrressRecord++;
                        }
                        else if (byArray[8] == 11)
                        {
                            SetTypeDeviceInputLinePU(iSwitch, TypeDeviceInputLineGMPU.eBUPURIPRM8);
                            InitTypeKeyForDevice(iSwitch, TypeDeviceInputLineGMPU.eBUPURIPRM8);
                            InitTypeRelayForDevice(iSwitch, TypeDeviceInputLineGMPU.eBUPURIPRM8);
                            ListDataGrid[2].Rows[iSwitch - 1].Cells[0].Value = DescriptionTypDevice.NameRelayModule[1];
                            State.lSaveOldStateAdrressRecord++;
                        }
                        else if (byArray[8] == 19)
                        {
                            SetTypeDeviceInputLinePU(iSwitch, TypeDeviceInputLineGMPU.eBUPURIPRM16);
                            InitTypeKeyForDevice(iSwitch, TypeDeviceInputLineGMPU.eBUPURIPRM16);
                            InitTypeRelayForDevice(iSwitch, TypeDeviceInputLineGMPU.eBUPURIPRM16);
                            ListDataGrid[2].Rows[iSwitch - 1].Cells[0].Value = DescriptionTypDevice.NameRelayModule[2];
                            State.lSaveOldStateAdrressRecord++;
                        }
                        else
                        { 
                            // The plain variant writes no relay-module name row.
                            SetTypeDeviceInputLinePU(iSwitch, TypeDeviceInputLineGMPU.eBUPURIP);
                            InitTypeKeyForDevice(iSwitch, TypeDeviceInputLineGMPU.eBUPURIP);
                            InitTypeRelayForDevice(iSwitch, TypeDeviceInputLineGMPU.eBUPURIP);
                            State.lSaveOldStateAdrressRecord++;
                        }
                    } else if ( Typ == TypeDeviceGM.GMV2Mag )
                    {
                        if ( typLine == TypeMAGLine.eOutLine )
                        {
                            // On GMV2Mag code 1 is the block type, and its name goes to the
                            // out-line grid ListDataGrid[0] or the in-line grid ListDataGrid[1],
                            // depending on the line the address decoded to.
                            SetTypeDeviceInputOutLineMAG( iSwitch, TypeDeviceInputLineGMMAG.eBUPURIP );
                            ListDataGrid[0].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[1];
                        }
                        else
                        {
                            SetTypeDeviceInputInLineMAG( iSwitch, TypeDeviceInputLineGMMAG.eBUPURIP );
                            ListDataGrid[1].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[1];
                        }
                        TypeBreakBeep typBeep = TypeBreakBeep.m_In;
                        TypeBLK typBLK = TypeBLK.m_Fire;
                        GetStateBEEPAndBLK( byArray[19], ref typBeep, ref typBLK );
                        SetTypeBeep( iSwitch, typBeep );
                        SetTypeBLK( iSwitch, typBLK );
                    }
                    else if (Typ == TypeDeviceGM.GMV3Mag)
                    {
                        if (typLine == TypeMAGLine.eOutLine)
                        {
                            // On GMV3Mag the same code 1 is stored as the PU type, with name index
                            // 8.
                            SetTypeDeviceInputOutLineMAG( iSwitch, TypeDeviceInputLineGMMAG.ePU );
                            ListDataGrid[0].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[8];
                        }
                        else
                        {
                            SetTypeDeviceInputInLineMAG( iSwitch, TypeDeviceInputLineGMMAG.ePU );
                            ListDataGrid[1].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[8];
                        }
                        TypeBreakBeep typBeep = TypeBreakBeep.m_In;
                        TypeBLK typBLK = TypeBLK.m_Fire;
                        GetStateBEEPAndBLK( byArray[19], ref typBeep, ref typBLK );
                        SetTypeBeep( iSwitch, typBeep );
                        SetTypeBLK( iSwitch, typBLK );
                    }
                }// 8-ШС
                else if (byArray[7] == 8)
                {
                    String str = "";
                    if (typLine == TypeMAGLine.eOutLine)
                    {
                        // The out-line type is cast from 0 or 1: slot 0 gets the enum member with
                        // value 0 and every other slot the member with value 1.
                        SetTypeDeviceInputOutLineMAG(iSwitch, (TypeDeviceInputLineGMMAG)(iSwitch == 0 ? 0 : 1));
                        // Only slot 0 on GMV3Mag uses name index 11. Every other out-line slot
                        // uses index 0.
                        Int32 tempInt = (Typ == TypeDeviceGM.GMV3Mag && iSwitch == 0) ? 11 : 0;
                        ListDataGrid[0].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[tempInt];
                    }
                    else
                    {
                        // Any record not decoded as an out line takes this path, including non-MAG
                        // families. It sets the in-line type and uses clsDes.
                        SetTypeDeviceInputInLineMAG(iSwitch, TypeDeviceInputLineGMMAG.eKeyBoard);
                        ListDataGrid[1].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[0];
                    }

                    // The four bytes fill column iSwitch of ListDataGrid[6], with the same
                    // reversed character order and 32-row limit as SetGroupSHInDataGrid.
                    str = showings( byArray[11] );
                    for ( int j = 0; j < 8; j++ )
                        ListDataGrid[6].Rows[j].Cells[iSwitch].Value = Convert.ToBoolean( Convert.ToInt32( str[( 7 - j )].ToString() ) );
                    str = showings( byArray[12] );
                    for ( int j = 8; j < 16; j++ )
                        ListDataGrid[6].Rows[j].Cells[iSwitch].Value = Convert.ToBoolean( Convert.ToInt32( str[( 15 - j )].ToString() ) );
                    str = showings( byArray[13] );
                    for ( int j = 16; j < 24; j++ )
                        ListDataGrid[6].Rows[j].Cells[iSwitch].Value = Convert.ToBoolean( Convert.ToInt32( str[( 23 - j )].ToString() ) );
                    str = showings( byArray[14] );
                    for ( int j = 24; j < 32; j++ )
                    {
                        if ( ListDataGrid[6].RowCount > j )		// Дополнительная проверка если имяшется больше ШП
                            ListDataGrid[6].Rows[j].Cells[iSwitch].Value = Convert.ToBoolean( Convert.ToInt32( str[( 31 - j )].ToString() ) );
                    }
                } // 7-Клавиатура
                else if (byArray[7] == 7)
                {
                    // Keyboard code 7 is handled only for PU and for GMV3Mag out lines. Other
                    // combinations keep the cleared slot.
                    if (Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU)
                    {
                        ListDataGrid[1].Rows[iSwitch].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[0];
                        SetTypeDeviceInputLinePU(iSwitch, TypeDeviceInputLineGMPU.eKeyBoard);
                    } else if ( Typ == TypeDeviceGM.GMV3Mag)
                    {
                        if ( typLine == TypeMAGLine.eOutLine )
                        {
                            ListDataGrid[0].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[10];
                            SetTypeDeviceInputOutLineMAG( iSwitch, TypeDeviceInputLineGMMAG.eKeyBoardPU );
                        }
                    }
                }
                else if (byArray[7] == 6)		// 6-Блок клавиатуры
                {
                    if (Typ == TypeDeviceGM.GMV2Grand || Typ == TypeDeviceGM.GMV3Grand)
                    {
                        String str = "";
                        // Grand keyboard blocks write their 32 checkbox rows into ListDataGrid[9].
                        // The list must hold at least ten grids for this branch.
                        ListDataGrid[1].Rows[iSwitch].Cells[0].Value = "Блок клавиатуры";
                        SetTypeDeviceInputLine(iSwitch, TypeDeviceInputLineGMV2.eKeyBoard);

                        str = showings(byArray[11]);
                        for ( int j = 0; j < 8; j++ )
                            ListDataGrid[9].Rows[j].Cells[iSwitch].Value = Convert.ToBoolean( Convert.ToInt32( str[(7 - j)].ToString() ) );
                        str = showings( byArray[12] );
                        for ( int j = 8; j < 16; j++ )
                            ListDataGrid[9].Rows[j].Cells[iSwitch].Value = Convert.ToBoolean( Convert.ToInt32( str[(15 - j)].ToString() ) );
                        str = showings( byArray[13] );
                        for ( int j = 16; j < 24; j++ )
                            ListDataGrid[9].Rows[j].Cells[iSwitch].Value = Convert.ToBoolean( Convert.ToInt32( str[(23 - j)].ToString() ) );
                        str = showings( byArray[14] );
                        for ( int j = 24; j < 32; j++ )
                        {
                            if ( ListDataGrid[9].RowCount > j )	// Дополнительная проверка если имяшется больше ШП
                                ListDataGrid[9].Rows[j].Cells[iSwitch].Value = Convert.ToBoolean( Convert.ToInt32( str[( 31 - j )].ToString() ) );
                        }
                    }
                    else if ( Typ == TypeDeviceGM.GMV2Mag || Typ == TypeDeviceGM.GMV3Mag )
                    {
                        // MAG keyboard blocks always use the out-line setter and ListDataGrid[0],
                        // whatever typLine is. The two versions differ only in enum member and
                        // name index.
                        if ( Typ == TypeDeviceGM.GMV2Mag )
                        {
                            SetTypeDeviceInputOutLineMAG( iSwitch, TypeDeviceInputLineGMMAG.eKeyBoard );
                            ListDataGrid[0].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[0];
                        }
                        else
                        {
                            SetTypeDeviceInputOutLineMAG( iSwitch, TypeDeviceInputLineGMMAG.eKeyBoardGM );
                            ListDataGrid[0].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[9];
                        }
                        // The checkbox rows go to ListDataGrid[6], the same grid that code 8 uses,
                        // in column iSwitch.
                        String str = showings( byArray[11] );
                        for ( int j = 0; j < 8; j++ )
                            ListDataGrid[6].Rows[j].Cells[iSwitch].Value = Convert.ToBoolean( Convert.ToInt32( str[(7 - j)].ToString() ) );
                        str = showings( byArray[12] );
                        for ( int j = 8; j < 16; j++ )
                            ListDataGrid[6].Rows[j].Cells[iSwitch].Value = Convert.ToBoolean( Convert.ToInt32( str[(15 - j)].ToString() ) );
                        str = showings( byArray[13] );
                        for ( int j = 16; j < 24; j++ )
                            ListDataGrid[6].Rows[j].Cells[iSwitch].Value = Convert.ToBoolean( Convert.ToInt32( str[(23 - j)].ToString() ) );
                        str = showings( byArray[14] );
                        for ( int j = 24; j < 32; j++ )
                        {
                            if ( ListDataGrid[6].RowCount > j )	// Дополнительная проверка если имяшется больше ШП
                                ListDataGrid[6].Rows[j].Cells[iSwitch].Value = Convert.ToBoolean( Convert.ToInt32( str[(31 - j)].ToString() ) );
                        }
                    }
                }
                else if (byArray[7] == 9)
                {
                    if (Typ == TypeDeviceGM.GMV2Grand || Typ == TypeDeviceGM.GMV3Grand)
                    {
                        // Relay blocks also get a relay layout from InitTypeRelayForDevice, using
                        // the same slot as the type.
                        ListDataGrid[1].Rows[iSwitch].Cells[0].Value = "Блок Реле";
                        SetTypeDeviceInputLine(iSwitch, TypeDeviceInputLineGMV2.eRelayDevice);
                        InitTypeRelayForDevice(iSwitch, TypeDeviceInputLineGMV2.eRelayDevice);
                    }
                    else if (Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU)
                    {
                        ListDataGrid[1].Rows[iSwitch].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[4];
                        SetTypeDeviceInputLinePU(iSwitch, TypeDeviceInputLineGMPU.eRelay);
                        InitTypeRelayForDevice(iSwitch, TypeDeviceInputLineGMPU.eRelay);
                    }// MAG
                    else if (Typ == TypeDeviceGM.GMV2Mag || Typ == TypeDeviceGM.GMV3Mag)
                    {
                        if (typLine == TypeMAGLine.eOutLine)
                        {
                            SetTypeDeviceInputOutLineMAG(iSwitch, TypeDeviceInputLineGMMAG.eRelay);
                            ListDataGrid[0].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[4];
                            // Подсчитываем количество
                            if (35 > infoCountData[1])  // Удостоверяемся, что мы не лезим в заараннее зарезервированную зону
                            {
                                // infoCountData[1] is kept as [2] + [3], capped so that [3] never
                                // takes it past 35. For example, with [2] = 20 and [3] = 8 this
                                // gives [3] = 16 and [1] = 36. [3] is then cut to 15, and [1]
                                // stays 36, so later out-line relays add nothing.
                                infoCountData[3] += 8;
                                infoCountData[1] = infoCountData[2] + infoCountData[3];
                                if (35 < infoCountData[1])
                                    infoCountData[3] = 35 - infoCountData[2];
                            }
                        }
                        else
                        {
                            SetTypeDeviceInputInLineMAG(iSwitch, TypeDeviceInputLineGMMAG.eRelay);
                            ListDataGrid[1].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[4];
                            // Подсчитываем количество
                            int count = 35 - infoCountData[1];
                            infoCountData[7] += 8;
                            if (count < infoCountData[7])
                                infoCountData[7] = count;
                        }

                        // The MAG relay layout is indexed by i, not iSwitch, together with the
                        // line type. So out-line and external-line blocks get separate positions.
                        InitTypeRelayForDevice(i, TypeDeviceInputLineGMMAG.eRelay, typLine);
                    }
                }
                else if (byArray[7] == 10 )			// 10-Блок ключей
                {
                    if ( Typ == TypeDeviceGM.GMV2Grand || Typ == TypeDeviceGM.GMV3Grand )
                    {
                        ListDataGrid[1].Rows[iSwitch].Cells[0].Value = "Блок Ключей";
                        SetTypeDeviceInputLine( iSwitch, TypeDeviceInputLineGMV2.eKeyDevice );
                        // Key blocks set the device type and then a key layout for the same slot.
                        InitTypeKeyForDevice( iSwitch, TypeDeviceInputLineGMV2.eKeyDevice );
                    }
                    else if ( Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU )
                    {
                        ListDataGrid[1].Rows[iSwitch].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[3];
                        SetTypeDeviceInputLinePU( iSwitch, TypeDeviceInputLineGMPU.eKey );
                        InitTypeKeyForDevice( iSwitch, TypeDeviceInputLineGMPU.eKey );
                    }// MAG
                    else if ( Typ == TypeDeviceGM.GMV2Mag || Typ == TypeDeviceGM.GMV3Mag )
                    {
                        if (typLine == TypeMAGLine.eOutLine)
                        {
                            SetTypeDeviceInputOutLineMAG( iSwitch, TypeDeviceInputLineGMMAG.eKey );
                            ListDataGrid[0].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[3];
                        }
                        else
                        {
                            SetTypeDeviceInputInLineMAG( iSwitch, TypeDeviceInputLineGMMAG.eKey );
                            ListDataGrid[1].Rows[iSwitch].Cells[0].Value =  clsDes.NameTypeDeviceMAG[3];
                        }

                        // As with relays, the MAG key layout uses the combined index i and the
                        // line type.
                        InitTypeKeyForDevice( i, TypeDeviceInputLineGMMAG.eKey, typLine );
                    }
                }
                else if ( byArray[7] == 11 )			// 11-ПортДоступа
                {
                    // Access ports are handled with no family check. The Grand setter is used
                    // whatever Typ is.
                    ListDataGrid[1].Rows[iSwitch].Cells[0].Value = "Порт Доступа";
                    SetTypeDeviceInputLine( iSwitch, TypeDeviceInputLineGMV2.ePortAccess );
                    String str = showings( byArray[11] );
                    // Access-port checkboxes go to ListDataGrid[7] from row 8 onwards, in column
                    // iSwitch - 1. Byte 11 fills rows 8 to 15 and byte 14 at most rows 32 to 39.
                    for ( int j = 0; j < 8; j++ ) ListDataGrid[7].Rows[8 + j].Cells[iSwitch - 1].Value = Convert.ToBoolean( Convert.ToInt32( str[(7 - j)].ToString() ) );
                    str = showings( byArray[12] );
                    for ( int j = 8; j < 16; j++ ) ListDataGrid[7].Rows[8 + j].Cells[iSwitch - 1].Value = Convert.ToBoolean( Convert.ToInt32( str[(15 - j)].ToString() ) );
                    str = showings( byArray[13] );
                    for ( int j = 16; j < 24; j++ ) ListDataGrid[7].Rows[8 + j].Cells[iSwitch - 1].Value = Convert.ToBoolean( Convert.ToInt32( str[(23 - j)].ToString() ) );
                    str = showings( byArray[14] );
                    // The row limit excludes the eight leading rows. For example, RowCount 36
                    // gives 28, so j 24 to 27 write rows 32 to 35 and the rest of byte 14 is
                    // skipped.
                    int iRowCount = ListDataGrid[7].RowCount - 8;
                    for ( int j = 24; j < 32; j++ )
                    {
                        if ( iRowCount > j )	// Дополнительная проверка если имеется больше входов
                            ListDataGrid[7].Rows[8 + j].Cells[iSwitch - 1].Value = Convert.ToBoolean( Convert.ToInt32( str[(31 - j)].ToString() ) );
                    }
                }
                else if (byArray[7] == 13)			// 13-Блок Автодозвона
                {
                    if ( Typ == TypeDeviceGM.GMV2Grand || Typ == TypeDeviceGM.GMV3Grand ) 
                    {
                        // Automatic dialling blocks only set the type and name. They have no key,
                        // relay or checkbox data.
                        ListDataGrid[1].Rows[iSwitch].Cells[0].Value = "Блок Автодозвона";
                        SetTypeDeviceInputLine( iSwitch, TypeDeviceInputLineGMV2.eGSMDevice );
                    }
                    else if ( Typ == TypeDeviceGM.GMV2Mag || Typ == TypeDeviceGM.GMV3Mag )
                    {
                        if (typLine == TypeMAGLine.eOutLine)
                        {
                            SetTypeDeviceInputOutLineMAG( iSwitch, TypeDeviceInputLineGMMAG.eGSMModule );
                            ListDataGrid[0].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[5];
                        }
                        else
                        {
                            SetTypeDeviceInputInLineMAG( iSwitch, TypeDeviceInputLineGMMAG.eGSMModule );
                            ListDataGrid[1].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[5];
                        }
                    }
                    else if ( Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU ) 
                    {
                        ListDataGrid[1].Rows[iSwitch].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[5];
                        SetTypeDeviceInputLinePU( iSwitch, TypeDeviceInputLineGMPU.eGSMModule );
                    }
                }
                else if (byArray[7] == 14)			// 14-БУПУ
                {
                    // Code 14 is a PU block type that also sets keys and relays and increments the
                    // same counter as code 1.
                    if ( Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU ) {
                        ListDataGrid[1].Rows[iSwitch].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[2];
                        SetTypeDeviceInputLinePU(iSwitch, TypeDeviceInputLineGMPU.eBUPU);
                        InitTypeKeyForDevice(iSwitch, TypeDeviceInputLineGMPU.eBUPU);
                        InitTypeRelayForDevice(iSwitch, TypeDeviceInputLineGMPU.eBUPU);
                        State.lSaveOldStateAdrressRecord++;
                    }// MAG
                    else if ( Typ == TypeDeviceGM.GMV2Mag )
                    {
                        if (typLine == TypeMAGLine.eOutLine)
                        {
                            SetTypeDeviceInputOutLineMAG( iSwitch, TypeDeviceInputLineGMMAG.eBUPU );
                            ListDataGrid[0].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[2];
                        }
                        else
                        {
                            SetTypeDeviceInputInLineMAG( iSwitch, TypeDeviceInputLineGMMAG.eBUPU );
                            ListDataGrid[1].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[2];
                        }
                        // GMV2Mag code 14 reads byte 19 for this slot the same way codes 0 and 1
                        // do.
                        TypeBreakBeep typBeep = TypeBreakBeep.m_In;
                        TypeBLK typBLK = TypeBLK.m_Fire;
                        GetStateBEEPAndBLK( byArray[19], ref typBeep, ref typBLK );
                        SetTypeBeep( iSwitch, typBeep );
                        SetTypeBLK( iSwitch, typBLK );
                    } else if ( Typ == TypeDeviceGM.GMV3Mag ) 
                    {
                        // GMV3Mag rejects this code with a modal message box, which blocks loading
                        // until it is closed. Nothing is stored for the slot beyond the earlier
                        // reset.
                        MessageBox.Show( "Неверный тип блока для данной версии", "", MessageBoxButtons.OK, MessageBoxIcon.Hand );
                    }
                }
				else if (byArray[7] == 15)			// 15 - CA+LAN
				{
                    // This if is not chained to the next one. Because Typ has a single value, at
                    // most one of the CA+LAN branches runs.
                    if ( Typ == TypeDeviceGM.GMV3_PU ) {
                        ListDataGrid[1].Rows[iSwitch].Cells[0].Value = "CA+LAN";
                        SetTypeDeviceInputLinePU( iSwitch, TypeDeviceInputLineGMPU.eCALAN );
                    }
					// Families other than GMV3_PU, GMV3Grand and GMV3Mag do nothing for code 15.
					if (Typ == TypeDeviceGM.GMV3Grand)
					{
						ListDataGrid[1].Rows[iSwitch].Cells[0].Value = "CA+LAN";
						SetTypeDeviceInputLine(iSwitch, TypeDeviceInputLineGMV2.eCALAN);
					}
					else if (Typ == TypeDeviceGM.GMV3Mag)
					{
						if (typLine == TypeMAGLine.eOutLine)
						{
							SetTypeDeviceInputOutLineMAG(iSwitch, TypeDeviceInputLineGMMAG.eCALAN);
							ListDataGrid[0].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[7];
						}
						else
						{
							SetTypeDeviceInputInLineMAG(iSwitch, TypeDeviceInputLineGMMAG.eCALAN);
							ListDataGrid[1].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[7];
						}
					}
				}
                else if ( byArray[7] == 255 )      // 255 - Не используется
                {
                    if ( Typ == TypeDeviceGM.GMV2Grand || Typ == TypeDeviceGM.GMV3Grand ) {
                        ListDataGrid[1].Rows[iSwitch].Cells[0].Value = "Не используется";
                        SetTypeDeviceInputLine( iSwitch, TypeDeviceInputLineGMV2.eNotUsed );
                    }
                    else if ( Typ == TypeDeviceGM.GMV2_PU || Typ == TypeDeviceGM.GMV3_PU )
                    {
                        // Code 255 writes the last entry of the PU name table, so the "not used"
                        // text has to stay last in that table.
                        ListDataGrid[1].Rows[iSwitch].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[DescriptionTypDevice.NameTypeDevicePU.Length - 1];
                        SetTypeDeviceInputLinePU( iSwitch, TypeDeviceInputLineGMPU.eNotUse );
                    }
                    else if ( Typ == TypeDeviceGM.GMV2Mag || Typ == TypeDeviceGM.GMV3Mag )
                    {
                        if ( typLine == TypeMAGLine.eOutLine )
                        {
                            SetTypeDeviceInputOutLineMAG( iSwitch, TypeDeviceInputLineGMMAG.eNotUse );
                            // The MAG name table likewise ends with its "not used" entry.
                            ListDataGrid[0].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[clsDes.NameTypeDeviceMAG.Length - 1];
                        }
                        else
                        {
                            SetTypeDeviceInputInLineMAG( iSwitch, TypeDeviceInputLineGMMAG.eNotUse );
                            ListDataGrid[1].Rows[iSwitch].Cells[0].Value = clsDes.NameTypeDeviceMAG[clsDes.NameTypeDeviceMAG.Length - 1];
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and the method returns. Setters and grid cells already
                // written for this record are not undone.
                CError.WriteErrorFile(e, true);
            }
        }


	}
}
