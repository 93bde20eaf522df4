/*
 * Moves device configuration between WinForms DataGridView grids, a shared ReadData object and an
 * ini file, and wraps a binary configuration file. SaveIniFileConfigDevice and
 * ReadIniFileConfigDevice branch on TypeDeviceGM and use the grid list by fixed index. Each cell
 * becomes one ini key under a section such as "SH3" or "Relay12", and is read back from it, with
 * numbers clamped along the way; every branch except the Apc one shows a progress dialog. Reading
 * also fills infoData and the ref infoCountData list, and those counts decide which grid rows and
 * columns stay visible. Smaller methods handle SMS settings, window and splitter sizes, version
 * and program-type keys and menu flags, and several of them set values in the static
 * CSettingProgramm. The binary-file methods work on m_BinFile, which OpenBinaryFile creates and
 * CloseBinaryFile releases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PassportEditControl;
using TelefonEditControl;
using HSEditControl;
using WinSystem;

namespace Base
{
    #region Class CReadAndSaveConfig
    /// <summary> 
    /// Класс для чтения и записи конфигурации в файл
    /// </summary> 
    public class CReadAndSaveConfig
    {
        /// <summary>
        /// Объект работы с запись/чтение файлов из  бинарного формата
        /// </summary>
        private CBinaryFiles m_BinFile = null;
        /// <summary>
        /// Объект работы с ini-файлом конфигурации
        /// </summary>
        private CIniFiles ini = new CIniFiles("123.ini");
        /// <summary>
        /// Версия файла конфигурации
        /// </summary>
        private CVersionFileGM VersionFile = new CVersionFileGM("0.0.0.0");
        /// <summary>
        /// Описание названий параметров устройств
        /// </summary>
        private DescriptionTypDevice Dev = new DescriptionTypDevice();

        /// <summary>
        /// Empty: every field gets its value from its initializer. A caller that needs a particular
        /// ini file calls PathIniFile before any read or write, because all methods here go through
        /// the same ini object.
        /// </summary>
        public CReadAndSaveConfig()
        {
        }

        #region Запись/Чтение информации для конфигурации
        /// <summary>
        /// Функция записи в файл установок конфигурации устройств
        /// </summary>
        /// <param name="ListDataGrid">Грид со значениями устройств</param>
        /// <param name="Typ">Тип устройств для формировании файла</param>
        /// <param name="infoData">Доступ к информации для создания устройств</param>
        public void SaveIniFileConfigDevice(List<DataGridView> ListDataGrid, TypeDeviceGM Typ, ref ReadData infoData)
        {
            // Any exception stops the save at the point where it is thrown. Examples are
            // Convert.ToInt32 rejecting non-numeric cell text, or ToString on a cell whose Value
            // is null. Keys written before that point stay in the file, and the catch at the end
            // only logs through CError.WriteErrorFile.
            try
            {
                // Counts finished steps for the progress bar. It only grows, and each branch
                // passes it to UpdateProgressBar as the new bar value.
                long progressTrackBarValue = 0L;
                #region  Запись параметров для Блоков GrandMag и GrandMagV3
                // Grand branch. The grid list is used by position: 0 ModificationDevice, 1
                // Devices, 2 SH sections, 3 Group sections, 4 Relay sections, 5 Key sections, 6
                // KeyTm, 7 KeyTmPortAccess, 8 LimitTehSH0, 9 KeyBoard, 10 and 11 the GSM sections,
                // and 13 externParameterNameSH. Index 12 is not used here.
                if ((Typ == TypeDeviceGM.GMV2Grand) || (Typ == TypeDeviceGM.GMV3Grand))
                {
                    // One SystemInterfice instance updates the bar and the label, and it closes
                    // the dialog at the end of the branch through DialogForm with eClose.
                    WinSystem.SystemInterfice cls_SystemInterfice = new WinSystem.SystemInterfice();         // класс работает с интерфейсом 
                    WinSystem.DlgProgress NewDlgProgress = new WinSystem.DlgProgress();
                    // The ternary binds looser than the addition, so the maximum is 5080 when
                    // IsCheckGSMDevice(Typ) is true and 4479 otherwise. The same test decides
                    // further down whether the GSM sections are written at all.
                    NewDlgProgress.progressBar1.Maximum = infoData.IsCheckGSMDevice(Typ) ? 5080 : 4019 + 460;
                    // Show opens the form without blocking. Update then paints it at once, because
                    // the loops below run straight through on this thread and never give the form
                    // another chance to repaint except through the explicit Update calls.
                    NewDlgProgress.Show();      // Создаём форму для прогрес бара
                    NewDlgProgress.Update();    // Прорисовывем изменения формы

                    // Grid 0 has a single row. Its first three cells become the ModificationDevice
                    // keys, and each key name comes from Dev.SetingDevice at the same index as the
                    // column.
                    DataGridView ListDataGridLocal = ListDataGrid[0];
                    // The outer loop runs once, with index1 = 0; it only supplies the row index
                    // for the cells below.
                    for (int index1 = 0; index1 < 1; index1++)
                    {
                        NewDlgProgress.Update();
                        string strGroupConfig = "ModificationDevice";
                        // index2 selects both the key name and the column, so the key order in
                        // Dev.SetingDevice must follow the column order of grid 0.
                        for (int index2 = 0; index2 < 3; index2++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение конфигурации системного блока");
                            string strItemConfig = Dev.SetingDevice[index2];
                            string strconfig = ListDataGridLocal.Rows[index1].Cells[index2].Value.ToString();
                            // Only items 0 and 2 are validated. Item 1 is written exactly as the
                            // cell shows it, and ReadIniFileConfigDevice later turns that text
                            // (PM4, PM8, PM16 or an older digit code) into a relay count.
                            if (index2 == 0)
                            {
                                // The zone count must be 0..30; for an empty or out-of-range count V2
                                // writes 30 and V3 writes 0, the same defaults the read path uses.
                                if (string.IsNullOrEmpty(strconfig) || (Convert.ToInt32(strconfig, 10) < 0) || (Convert.ToInt32(strconfig, 10) > 30))
                                {
                                    if (Typ == TypeDeviceGM.GMV2Grand)
                                    {
                                        strconfig = "30";
                                    }
                                    else
                                    {
                                        strconfig = "0";
                                    }
                                }
                            }
                            else if (index2 == 2)
                            {
                                // Item 2 must lie in 0..32. An empty cell or a value outside that
                                // range is replaced by 0 before the padding step below.
                                if (string.IsNullOrEmpty(strconfig) || (Convert.ToInt32(strconfig, 10) < 0) || (Convert.ToInt32(strconfig, 10) > 32))
                                {
                                    strconfig = "0";
                                }
                                // A single digit gets a leading zero, so 5 is written as "05" and
                                // 0 as "00". The read path accepts either form because it only
                                // range-checks the text with Convert.ToInt32.
                                if ((Convert.ToInt32(strconfig, 10) < 10) && (strconfig.Length == 1))
                                {
                                    strconfig = "0" + strconfig;
                                }
                            }
                            // Key and section names must match the ones ReadIniFileConfigDevice
                            // builds for the same type, because values are matched back by name
                            // only.
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // Grid 1: rows 0..31 of column 0 become Device0..Device31. On read, each text
                    // decides the device's role in infoData and the counts in infoCountData.
                    ListDataGridLocal = ListDataGrid[1];
                    for (int index3 = 0; index3 < 1; index3++)
                    {
                        NewDlgProgress.Update();
                        string strGroupConfig = "Devices";
                        for (int index4 = 0; index4 < 32; index4++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение устройств");
                            string strItemConfig = string.Format("Device{0}", index4);
                            string strconfig = ListDataGridLocal.Rows[index4].Cells[index3].Value.ToString();
                            // The grid shows "Блок клавиатуры" but the file stores "Клавиатура".
                            // The read path maps it back, so a change to either text has to be
                            // made in both methods.
                            if (strconfig == "Блок клавиатуры")
                            {
                                strconfig = "Клавиатура";
                            }
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // Grid 2 has one column per SH. Each of the 30 columns becomes a section
                    // SH0..SH29 holding 15 items, with key names from Dev.NameSetingSH.
                    ListDataGridLocal = ListDataGrid[2];
                    for (int index5 = 0; index5 < 30; index5++)
                    {
                        NewDlgProgress.Update();
                        string strGroupConfig = "SH" + index5.ToString();
                        // 3 + 12 gives 15 items, indexes 0..14. Items 0 and 11 come from infoData;
                        // the rest come from grid rows.
                        for (int index6 = 0; index6 < (3 + 12); index6++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение параметров ШС");
                            string strItemConfig = Dev.NameSetingSH[index6];
                            // Item 0 defaults to the SH type kept in infoData, not grid text,
                            // because on read the grid shows the type as a set of checkbox rows
                            // (1..4) and infoData holds the chosen value.
                            string strconfig = infoData.GetTypeSH(index5).ToString();
                            // Items 1..10 come from rows 5..14 (4 + index). The read path fills
                            // these rows with Convert.ToBoolean, so they hold True or False text
                            // when saved.
                            if ((index6 > 0) && (index6 < 11))
                            {
                                strconfig = ListDataGridLocal.Rows[4 + index6].Cells[index5].Value.ToString();
                            }
                            else if (index6 == 11)
                            {
                                // Item 11 is the beep type from infoData.GetTypeBeep. The read
                                // path shows it as one checked row among rows 16..18 and stores
                                // the chosen type back into infoData.
                                strconfig = infoData.GetTypeBeep(index5).ToString();
                            }
                            if (index6 > 11)
                            {
                                // Items 12..14 come from rows 19..21 (7 + index). For example,
                                // item 13 of SH4 is read from row 20, column 4.
                                strconfig = ListDataGridLocal.Rows[7 + index6].Cells[index5].Value.ToString();
                                // An empty item is written as 0; items 12 and 13 are capped at 250
                                // and item 14 at 2500.
                                if (string.IsNullOrEmpty(strconfig))
                                {
                                    strconfig = "0";
                                }
                                if ((index6 > 11) && (index6 < 14))
                                {
                                    // For example, 300 is written as 250 and 120 stays 120; only
                                    // the upper bound is applied here.
                                    if (Convert.ToInt32(strconfig, 10) > 250)
                                    {
                                        strconfig = "250";
                                    }
                                }
                                else if ((index6 == 14) && (Convert.ToInt32(strconfig, 10) > 2500))
                                {
                                    strconfig = "2500";
                                }
                            }
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // Grid 3 holds groups. Its four columns become Group0..Group3, each with keys
                    // SH0..SH29 taken from rows 0..29.
                    ListDataGridLocal = ListDataGrid[3];
                    for (int indexGroup = 0; indexGroup < 4; indexGroup++)
                    {
                        NewDlgProgress.Update();
                        string strGroupConfig = "Group" + indexGroup.ToString();
                        for (int indexSH = 0; indexSH < 30; indexSH++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение Разделов");
                            string strItemConfig = "SH" + indexSH.ToString();
                            // The row is the SH and the column is the group, so Group2/SH7 comes
                            // from row 7, column 2.
                            string strconfig = ListDataGridLocal.Rows[indexSH].Cells[indexGroup].Value.ToString();
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // Grid 4 has one column per relay. It gives sections Relay0..Relay34 with 34
                    // items each: four named settings followed by SH0..SH29.
                    ListDataGridLocal = ListDataGrid[4];
                    for (int indexRelay = 0; indexRelay < 35; indexRelay++)
                    {
                        NewDlgProgress.Update();
                        string strGroupConfig = "Relay" + indexRelay.ToString();
                        for (int indexItem = 0; indexItem < 34; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение Параметров реле");
                            string strItemConfig;
                            // Items 0..3 take their key names from Dev.NameSetingRelay. Items
                            // 4..33 are named SH0..SH29, so item 4 is SH0.
                            if (indexItem < 4)
                            {
                                strItemConfig = Dev.NameSetingRelay[indexItem];
                            }
                            else
                            {
                                strItemConfig = "SH" + (indexItem - 4).ToString();
                            }
                            // Item 0 is the relay type from infoData.GetTypeRelay; every later
                            // item replaces this default with grid text.
                            string strconfig = infoData.GetTypeRelay(indexRelay).ToString();
                            if (indexItem > 0)
                            {
                                // Items 1..33 come from rows 8..40 (7 + index). Items 2 and 3 get
                                // empty-to-0 and a 250 cap; item 1 and the SH flags are written as
                                // shown.
                                strconfig = ListDataGridLocal.Rows[7 + indexItem].Cells[indexRelay].Value.ToString();
                                if ((indexItem > 1) && (indexItem < 4))
                                {
                                    if (string.IsNullOrEmpty(strconfig))
                                    {
                                        strconfig = "0";
                                    }
                                    if (Convert.ToInt32(strconfig, 10) > 250)
                                    {
                                        strconfig = "250";
                                    }
                                }
                            }
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // Grid 5 holds keys. There are 36 sections Key0..Key35 with 32 items each: two
                    // named settings, then Item0..Item29.
                    ListDataGridLocal = ListDataGrid[5];
                    for (int indexKey = 0; indexKey < 36; indexKey++)
                    {
                        string strGroupConfig = "Key" + indexKey.ToString();
                        for (int indexItem = 0; indexItem < 32; indexItem++)
                        {
                            NewDlgProgress.Update();
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение Параметров эл. ключей");
                            // Item 0 is the key type from infoData.GetTypeKey. Items 1..31 replace
                            // it with grid text from rows 13..43 (12 + index).
                            string strconfig = infoData.GetTypeKey(indexKey).ToString();
                            string strItemConfig;
                            if (indexItem < 2)
                            {
                                strItemConfig = Dev.NameSetingKey[indexItem];
                            }
                            else
                            {
                                strItemConfig = "Item" + (indexItem - 2).ToString();
                            }
                            if (indexItem > 0)
                            {
                                // For example, key 3 item 2, which is written as Item0, comes from
                                // row 14, column 3.
                                strconfig = ListDataGridLocal.Rows[12 + indexItem].Cells[indexKey].Value.ToString();
                            }
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // Grid 6 has one column per SH. Each column becomes a section KeyTm0..KeyTm29
                    // with keys TM0..TM7 taken from rows 0..7.
                    ListDataGridLocal = ListDataGrid[6];
                    for (int indexSH = 0; indexSH < 30; indexSH++)
                    {
                        NewDlgProgress.Update();
                        string strGroupConfig = "KeyTm" + indexSH.ToString();
                        for (int indexTM = 0; indexTM < 8; indexTM++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение Ключи Touch Memory");
                            string strItemConfig = "TM" + indexTM.ToString();
                            string strconfig = null;
                            // Only a Passport object counts as a value here. Any other cell
                            // content, including null, makes `as` return null, and the key is
                            // written as an empty string.
                            Passport passport = ListDataGridLocal.Rows[indexTM].Cells[indexSH].Value as Passport;
                            if (passport == null)
                            {
                                strconfig = string.Empty;
                            }
                            else
                            {
                                strconfig = passport.Number;
                            }
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // Grid 7 has one column per access port. Each port section has 38 items:
                    // PortAccess0..7 from rows 0..7 as Passport numbers, then SH0..SH29 from rows
                    // 8..37 as text.
                    ListDataGridLocal = ListDataGrid[7];
                    for (int indexPort = 0; indexPort < 30; indexPort++)
                    {
                        NewDlgProgress.Update();
                        string strGroupConfig = "KeyTmPortAccess" + indexPort.ToString();
                        for (int indexItem = 0; indexItem < 38; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение параметров Портов Доступа");
                            string strItemConfig = null;
                            // The key name and the value source both switch at item 8, so row 8 of
                            // port 5 becomes SH0 in section KeyTmPortAccess5.
                            if (indexItem < 8)
                            {
                                strItemConfig = "PortAccess" + indexItem.ToString();
                            }
                            else
                            {
                                strItemConfig = "SH" + (indexItem - 8).ToString();
                            }
                            string strconfig = null;
                            if (indexItem < 8)
                            {
                                Passport passport = ListDataGridLocal.Rows[indexItem].Cells[indexPort].Value as Passport;
                                if (passport == null)
                                {
                                    strconfig = string.Empty;
                                }
                                else
                                {
                                    strconfig = passport.Number;
                                }
                            }
                            else
                            {
                                // SH rows are written with ToString. The read path fills them with
                                // Convert.ToBoolean, so they normally hold True or False.
                                strconfig = ListDataGridLocal.Rows[indexItem].Cells[indexPort].Value.ToString();
                            }
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // Grid 8, row 0, columns 0 and 1 become MIN and MAX of section LimitTehSH0.
                    // The outer loop runs once.
                    ListDataGridLocal = ListDataGrid[8];
                    for (int indexLimit = 0; indexLimit < 1; indexLimit++)
                    {
                        NewDlgProgress.Update();
                        string strGroupConfig = "LimitTehSH" + indexLimit.ToString();
                        for (int indexItem = 0; indexItem < 2; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение Уровней сработки техн. ШС");
                            string strItemConfig = indexItem == 0 ? "MIN" : "MAX";
                            string strconfig;
                            // A null cell or empty text becomes "0". A value above 25000 is
                            // written as 25000, and non-numeric text makes Convert.ToInt32 throw.
                            if (ListDataGridLocal.Rows[0].Cells[indexItem].Value != null)
                            {
                                strconfig = ListDataGridLocal.Rows[0].Cells[indexItem].Value.ToString();
                            }
                            else
                            {
                                strconfig = "0";
                            }
                            if (string.IsNullOrEmpty(strconfig))
                            {
                                strconfig = "0";
                            }
                            if (Convert.ToInt32(strconfig, 10) > 25000)
                            {
                                strconfig = "25000";
                            }
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // Grid 9 has one column per keyboard. The columns become sections
                    // KeyBoard0..KeyBoard4 with SH0..SH29 from rows 0..29.
                    ListDataGridLocal = ListDataGrid[9];
                    for (int indexKeyBoard = 0; indexKeyBoard < 5; indexKeyBoard++)
                    {
                        NewDlgProgress.Update();
                        string strGroupConfig = "KeyBoard" + indexKeyBoard.ToString();
                        for (int indexSH = 0; indexSH < 30; indexSH++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение Параметров Клавиатур");
                            string strItemConfig = "SH" + indexSH.ToString();
                            string strconfig = ListDataGridLocal.Rows[indexSH].Cells[indexKeyBoard].Value.ToString();
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // The GSM grids 10 and 11 are written only when infoData reports a GSM device
                    // for this type. Otherwise their sections are left untouched in the file.
                    if (infoData.IsCheckGSMDevice(Typ))
                    {
                        ListDataGridLocal = ListDataGrid[10];
                        for (int indexTelefon = 0; indexTelefon < 8; indexTelefon++)
                        {
                            string strGroupConfig = "ParameterTelefNumer" + indexTelefon.ToString();
                            NewDlgProgress.Update();
                            // Each phone column gets 72 items. GMV3Grand adds
                            // State.m_nOffsetCountSettingGSMV3, and the read path uses the same
                            // count, so both must stay in step.
                            int countSetting = 72;
                            if (Typ == TypeDeviceGM.GMV3Grand)
                            {
                                countSetting += State.m_nOffsetCountSettingGSMV3;
                            }
                            for (int indexItem = 0; indexItem < countSetting; indexItem++)
                            {
                                progressTrackBarValue++;
                                cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                                cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение Параметров GSM");
                                string strItemConfig = "item" + indexItem.ToString();
                                string strconfig = string.Empty;
                                if (indexItem == 0)
                                {
                                    // Item 0 is the phone number held by a Telefon object. Any
                                    // other cell content leaves the value empty.
                                    Telefon telefon = ListDataGridLocal.Rows[indexItem].Cells[indexTelefon].Value as Telefon;
                                    if (telefon != null)
                                    {
                                        strconfig = telefon.Number;
                                    }
                                }
                                else
                                {
                                    // Items 1 and up are written with ToString, so a null cell in
                                    // this range throws.
                                    strconfig = ListDataGridLocal.Rows[indexItem].Cells[indexTelefon].Value.ToString();
                                }
                                ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                            }
                        }

                        ListDataGridLocal = ListDataGrid[11];
                        // Grid 11, column 0, becomes the single section externParameter with keys
                        // item0 and up.
                        string strGroupExtern = "externParameter";
                        NewDlgProgress.Update();
                        // There are 33 rows, and GMV3Grand adds State.m_nOffsetIndexDeviseGSMV3.
                        // The read loop uses the same count.
                        int countExtern = 33;
                        if (Typ == TypeDeviceGM.GMV3Grand)
                        {
                            countExtern += State.m_nOffsetIndexDeviseGSMV3;
                        }
                        for (int indexItem = 0; indexItem < countExtern; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение расширенных Параметров GSM");
                            string strItemConfig = "item" + indexItem.ToString();
                            string strconfig = string.Empty;
                            // A null cell is written as an empty string instead of throwing.
                            if (ListDataGridLocal.Rows[indexItem].Cells[0].Value != null)
                            {
                                strconfig = ListDataGridLocal.Rows[indexItem].Cells[0].Value.ToString();
                            }
                            // Only trailing whitespace is removed from non-empty text, so "  abc
                            // " is written as "  abc".
                            if (string.IsNullOrEmpty(strconfig))
                            {
                                strconfig = strconfig.Trim();
                            }
                            else
                            {
                                strconfig = strconfig.TrimEnd();
                            }
                            ini.WriteString(strGroupExtern, strItemConfig, strconfig);
                        }
                    }

                    // SH names (grid 13, section externParameterNameSH, items item0..item30) are
                    // written for GMV3Grand regardless of version. The read path loads them only
                    // when the program version is at least 4.0.2.11.
                    if (Typ == TypeDeviceGM.GMV3Grand)
                    {
                        ListDataGridLocal = ListDataGrid[13];
                        string strGroupNameSH = "externParameterNameSH";
                        NewDlgProgress.Update();
                        int countNameSH = 31;
                        for (int indexItem = 0; indexItem < countNameSH; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение Имен ШС");
                            string strItemConfig = "item" + indexItem.ToString();
                            string strconfig = string.Empty;
                            if (ListDataGridLocal.Rows[indexItem].Cells[0].Value != null)
                            {
                                strconfig = ListDataGridLocal.Rows[indexItem].Cells[0].Value.ToString();
                            }
                            if (string.IsNullOrEmpty(strconfig))
                            {
                                strconfig = strconfig.Trim();
                            }
                            else
                            {
                                strconfig = strconfig.TrimEnd();
                            }
                            ini.WriteString(strGroupNameSH, strItemConfig, strconfig);
                        }
                    }
                    // The dialog is closed here, after the last Grand section.
                    cls_SystemInterfice.DialogForm(NewDlgProgress, WinSystem.SystemInterfice.StatusDialog.eClose, "", null, null, null);
                }
                #endregion
                else if ((Typ == TypeDeviceGM.GMApc) || (Typ == TypeDeviceGM.GMApcV2))
                {
                    // Apc branch. No progress dialog is used, and a null first grid ends the
                    // method silently, with nothing written.
                    DataGridView ListDataGridLocal = ListDataGrid[0];
                    if (ListDataGridLocal == null)
                    {
                        return;
                    }
                    // GMApcV2 has 30 SH and GMApc has 24. This count limits the SH, group, relay
                    // and TM loops below.
                    int countSH = Typ == TypeDeviceGM.GMApcV2 ? 30 : 24;
                    for (int indexSH = 0; indexSH < countSH; indexSH++)
                    {
                        string strGroupConfig = "SH" + indexSH.ToString();
                        for (int indexItem = 0; indexItem < 16; indexItem++)
                        {
                            string strItemConfig;
                            // The key naming depends on VersionFile. Build number up to 1 and
                            // edition up to 6 give plain Item0..Item15; otherwise names come from
                            // Dev.NameSetingSHApc. The read path applies the same rule with
                            // VersionFile's GetNumberBuid and GetEdition.
                            if ((VersionFile.GetNumberBuidProgram() <= 1) && (VersionFile.GetEditionProgram() <= 6))
                            {
                                strItemConfig = "Item" + indexItem.ToString();
                            }
                            else
                            {
                                strItemConfig = Dev.NameSetingSHApc[indexItem];
                            }
                            // Rows 0..15 of grid 0 are the 16 items, and each column is one SH.
                            // Empty text becomes "0" before any range check.
                            string strconfig = ListDataGridLocal.Rows[indexItem].Cells[indexSH].Value.ToString();
                            if (string.IsNullOrEmpty(strconfig))
                            {
                                strconfig = "0";
                            }
                            // Only items 10 and 11 are capped, at 250 and 2500. Items 12..14 keep
                            // their text or "0", and item 15 is written as shown.
                            if (indexItem > 8)
                            {
                                if ((indexItem > 9) && (indexItem < 11))
                                {
                                    if (Convert.ToInt32(strconfig, 10) > 250)
                                    {
                                        // The clamped number is also put back into the cell, so
                                        // the grid shows what was saved. For example, 400 in item
                                        // 10 becomes 250 in both places.
                                        ListDataGridLocal.Rows[indexItem].Cells[indexSH].Value = 250;
                                        strconfig = "250";
                                    }
                                }
                                else if (indexItem == 11)
                                {
                                    if (Convert.ToInt32(strconfig, 10) > 2500)
                                    {
                                        ListDataGridLocal.Rows[indexItem].Cells[indexSH].Value = 2500;
                                        strconfig = "2500";
                                    }
                                }
                                else if ((indexItem >= 12) && (indexItem <= 14))
                                {
                                    strconfig = ListDataGridLocal.Rows[indexItem].Cells[indexSH].Value.ToString();
                                    if (string.IsNullOrEmpty(strconfig))
                                    {
                                        strconfig = "0";
                                    }
                                }
                                else if (indexItem == 15)
                                {
                                    strconfig = ListDataGridLocal.Rows[indexItem].Cells[indexSH].Value.ToString();
                                }
                            }
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // Grid 1: groups Group0..Group3, each with keys SH0 up to SH(countSH - 1) from
                    // rows 0..countSH - 1.
                    ListDataGridLocal = ListDataGrid[1];
                    for (int indexGroup = 0; indexGroup < 4; indexGroup++)
                    {
                        string strGroupConfig = "Group" + indexGroup.ToString();
                        for (int indexSH = 0; indexSH < countSH; indexSH++)
                        {
                            string strItemConfig = "SH" + indexSH.ToString();
                            string strconfig = ListDataGridLocal.Rows[indexSH].Cells[indexGroup].Value.ToString();
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // GMApcV2 has three relays and GMApc has two; the key counts below run the
                    // other way, at 3 and 4.
                    int countRelay = Typ == TypeDeviceGM.GMApcV2 ? 3 : 2;
                    ListDataGridLocal = ListDataGrid[2];
                    for (int indexRelay = 0; indexRelay < countRelay; indexRelay++)
                    {
                        string strGroupConfig = "Relay" + indexRelay.ToString();
                        // Each relay has 4 + countSH items. Items 0..2 are Item0..Item2 and item 3
                        // is TypSH0.
                        for (int indexItem = 0; indexItem < 4 + countSH; indexItem++)
                        {
                            string strItemConfig;
                            if (indexItem < 3)
                            {
                                strItemConfig = "Item" + indexItem.ToString();
                            }
                            else if (indexItem == 3)
                            {
                                strItemConfig = "TypSH" + (indexItem - 3).ToString();
                            }
                            else
                            {
                                // The SH keys are numbered from 1 here: item 4 becomes SH1 and the
                                // last item becomes SH<countSH>. The read path uses the same index
                                // - 3 offset.
                                strItemConfig = "SH" + (indexItem - 3).ToString();
                            }
                            // A null cell writes no key at all, so the file keeps whatever value
                            // it already had for that key.
                            if (ListDataGridLocal.Rows[indexItem].Cells[indexRelay].Value != null)
                            {
                                string strconfig = ListDataGridLocal.Rows[indexItem].Cells[indexRelay].Value.ToString();
                                // Items 1 and 2 are delay-like numbers: empty text becomes 0 and
                                // values above 250 are written as 250.
                                if ((indexItem > 0) && (indexItem < 3))
                                {
                                    if (string.IsNullOrEmpty(strconfig))
                                    {
                                        strconfig = "0";
                                    }
                                    if (Convert.ToInt32(strconfig, 10) > 250)
                                    {
                                        strconfig = "250";
                                    }
                                }
                                ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                            }
                        }
                    }

                    // Each key has a single value, Item0, taken from row 0 of its column in grid
                    // 3.
                    int countKey = Typ == TypeDeviceGM.GMApcV2 ? 3 : 4;
                    ListDataGridLocal = ListDataGrid[3];
                    for (int indexKey = 0; indexKey < countKey; indexKey++)
                    {
                        string strGroupConfig = "Key" + indexKey.ToString();
                        string strItemConfig = "Item0";
                        string strconfig = ListDataGridLocal.Rows[0].Cells[indexKey].Value.ToString();
                        ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                    }

                    // Grid 4 holds TM keys: sections KeyTm0..KeyTm(countSH - 1), each with
                    // TM0..TM7 from Passport cells in rows 0..7.
                    ListDataGridLocal = ListDataGrid[4];
                    for (int indexSH = 0; indexSH < countSH; indexSH++)
                    {
                        string strGroupConfig = "KeyTm" + indexSH.ToString();
                        for (int indexTM = 0; indexTM < 8; indexTM++)
                        {
                            string strItemConfig = "TM" + indexTM.ToString();
                            string strconfig = null;
                            Passport passport = ListDataGridLocal.Rows[indexTM].Cells[indexSH].Value as Passport;
                            if (passport == null)
                            {
                                strconfig = string.Empty;
                            }
                            else
                            {
                                strconfig = passport.Number;
                            }
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // Grid 5: same MIN/MAX rules as the Grand branch, with empty or null becoming
                    // 0 and a cap at 25000.
                    ListDataGridLocal = ListDataGrid[5];
                    for (int indexLimit = 0; indexLimit < 1; indexLimit++)
                    {
                        string strGroupConfig = "LimitTehSH" + indexLimit.ToString();
                        for (int indexItem = 0; indexItem < 2; indexItem++)
                        {
                            string strItemConfig = indexItem == 0 ? "MIN" : "MAX";
                            string strconfig;
                            if (ListDataGridLocal.Rows[0].Cells[indexItem].Value != null)
                            {
                                strconfig = ListDataGridLocal.Rows[0].Cells[indexItem].Value.ToString();
                            }
                            else
                            {
                                strconfig = "0";
                            }
                            if (string.IsNullOrEmpty(strconfig))
                            {
                                strconfig = "0";
                            }
                            if (Convert.ToInt32(strconfig, 10) > 25000)
                            {
                                strconfig = "25000";
                            }
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }
                }
                else if (Typ == TypeDeviceGM.GM125)
                {
                    // GM125 branch. Most values come from infoData and its ChecksZoneAndSensor
                    // objects; only the RelayInZone and KeyInZone sections read grid cells.
                    DataGridView ListDataGridLocal = ListDataGrid[0];
                    if (ListDataGridLocal == null)
                    {
                        return;
                    }
                    // Reset for this branch; the bar maximum below is 5845.
                    progressTrackBarValue = 0L;
                    WinSystem.SystemInterfice cls_SystemInterfice = new WinSystem.SystemInterfice();
                    WinSystem.DlgProgress NewDlgProgress = new WinSystem.DlgProgress();
                    NewDlgProgress.progressBar1.Maximum = 5845;
                    NewDlgProgress.Show();
                    NewDlgProgress.Update();

                    // TypeDevice holds Item0..Item29.
                    string strGroupConfig = "TypeDevice";
                    string strItemConfig;
                    for (int indexDevice = 0; indexDevice < 30; indexDevice++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение блоков в системе");
                        strItemConfig = "Item" + indexDevice.ToString();
                        TypeDeviceInputLineGM125 typeDevice = infoData.GetTypeDeviceInputLine125(indexDevice);
                        // Only devices whose type differs from eNotUse get a key. The read path
                        // sets each device to eNotUse first, so a missing key reads back as
                        // unused.
                        if (typeDevice != TypeDeviceInputLineGM125.eNotUse)
                        {
                            string strconfig = typeDevice.ToString();
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // Zone types are written under TypeZone0..TypeZone29.
                    strGroupConfig = "TypeZone";
                    bool bZoneState = false;
                    // Zone types are stored in device 0's ChecksZoneAndSensor object, and the read
                    // path stores them there too. The out flag is not used here.
                    ChecksZoneAndSensor checksZone = infoData.GetChecksZoneSensor(0, out bZoneState);
                    for (int indexZone = 0; indexZone < 30; indexZone++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение типов зон");
                        strItemConfig = "TypeZone" + indexZone.ToString();
                        TypeZoneSecurityOrFireGM125 typeZone = checksZone.GetTypeZone(indexZone);
                        if (typeZone != TypeZoneSecurityOrFireGM125.eNotUse)
                        {
                            string strconfig = typeZone.ToString();
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // Sections SensorInDevice0..SensorInDevice28 hold TypeSensor0..TypeSensor124
                    // for each of the 29 devices; unused sensors are skipped.
                    for (int indexDevice = 0; indexDevice < 29; indexDevice++)
                    {
                        strGroupConfig = "SensorInDevice" + indexDevice.ToString();
                        bool bState = false;
                        ChecksZoneAndSensor checksSensor = infoData.GetChecksZoneSensor(indexDevice, out bState);
                        for (int indexSensor = 0; indexSensor < 125; indexSensor++)
                        {
                            progressTrackBarValue++;
                            NewDlgProgress.Update();
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение датчиков");
                            strItemConfig = "TypeSensor" + indexSensor.ToString();
                            TypeSensorGM125 typeSensor = checksSensor.GetCheckSensor(indexSensor);
                            if (typeSensor != TypeSensorGM125.eNotUse)
                            {
                                string strconfig = typeSensor.ToString();
                                ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                            }
                        }
                    }

                    // Sections ZoneInDevice0..ZoneInDevice28 get NumberZone keys only for zones
                    // whose GetCheckZone value converts to true.
                    for (int indexDevice = 0; indexDevice < 29; indexDevice++)
                    {
                        strGroupConfig = "ZoneInDevice" + indexDevice.ToString();
                        bool bState = false;
                        ChecksZoneAndSensor checksSensor = infoData.GetChecksZoneSensor(indexDevice, out bState);
                        for (int indexZone = 0; indexZone < 30; indexZone++)
                        {
                            progressTrackBarValue++;
                            NewDlgProgress.Update();
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение зон");
                            strItemConfig = "NumberZone" + indexZone.ToString();
                            // The value written is the GetCheckZone result itself, not a fixed
                            // flag. On read, a missing key becomes 0 and the zone counts as off.
                            if (Convert.ToBoolean(checksSensor.GetCheckZone(indexZone)))
                            {
                                ini.WriteString(strGroupConfig, strItemConfig, checksSensor.GetCheckZone(indexZone).ToString());
                            }
                        }
                    }

                    // For every zone that is on for a device, the 125 sensor values are joined
                    // with a comma after each one. The result looks like "0,1,0,...,".
                    for (int indexDevice = 0; indexDevice < 29; indexDevice++)
                    {
                        strGroupConfig = "SensorInZone" + indexDevice.ToString();
                        bool bState = false;
                        ChecksZoneAndSensor checksSensor = infoData.GetChecksZoneSensor(indexDevice, out bState);
                        for (int indexZone = 0; indexZone < 30; indexZone++)
                        {
                            progressTrackBarValue++;
                            NewDlgProgress.Update();
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение датчиков в зонах");
                            if (Convert.ToBoolean(checksSensor.GetCheckZone(indexZone)))
                            {
                                strItemConfig = "NumberSensor" + indexZone.ToString();
                                string strconfig = string.Empty;
                                // The comma after every value, including the last, is what the
                                // read loop relies on: it cuts at each comma and stops when the
                                // text is empty.
                                for (int indexSensor = 0; indexSensor < 125; indexSensor++)
                                {
                                    strconfig = strconfig + checksSensor.GetSensorInZone(indexZone, indexSensor).ToString() + ",";
                                }
                                ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                            }
                        }
                    }

                    // Section Relay holds TypeRelay0..TypeRelay89; a key is written only when the
                    // relay type is not m_Not_used.
                    strGroupConfig = "Relay";
                    for (int indexRelay = 0; indexRelay < 90; indexRelay++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение типы реле");
                        strItemConfig = "TypeRelay" + indexRelay.ToString();
                        if (infoData.GetTypeRelay(indexRelay) != TypeRelayDevice.m_Not_used)
                        {
                            ini.WriteString(strGroupConfig, strItemConfig, infoData.GetTypeRelay(indexRelay).ToString());
                        }
                    }

                    // Grid 5: for each used relay, rows 8 to the end of its column become one list
                    // of 1 and 0 values, each followed by a comma.
                    ListDataGridLocal = ListDataGrid[5];
                    strGroupConfig = "RelayInZone";
                    for (int indexRelay = 0; indexRelay < 90; indexRelay++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение зон назначенных на реле");
                        strItemConfig = "ZoneOnRelay" + indexRelay.ToString();
                        string strconfig = string.Empty;
                        if (infoData.GetTypeRelay(indexRelay) != TypeRelayDevice.m_Not_used)
                        {
                            // The list length follows the grid's RowCount, and the read path
                            // writes the values back into rows 8 + position.
                            for (int indexRow = 8; indexRow < ListDataGridLocal.RowCount; indexRow++)
                            {
                                // Convert.ToBoolean turns a null Value into false, so an empty
                                // cell is written as 0. For example, checked, unchecked and
                                // checked rows give "1,0,1,".
                                strconfig = strconfig + (Convert.ToBoolean(ListDataGridLocal.Rows[indexRow].Cells[indexRelay].Value) ? 1 : 0).ToString() + ",";
                            }
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // Section Key holds TypeKey0..TypeKey119; only keys whose type is not
                    // m_Not_used are written.
                    strGroupConfig = "Key";
                    for (int indexKey = 0; indexKey < 120; indexKey++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение типы ключей");
                        strItemConfig = "TypeKey" + indexKey.ToString();
                        if (infoData.GetTypeKey(indexKey) != TypeKeyDevice.m_Not_used)
                        {
                            ini.WriteString(strGroupConfig, strItemConfig, infoData.GetTypeKey(indexKey).ToString());
                        }
                    }

                    // Same comma list as RelayInZone, but taken from grid 6 starting at row 10,
                    // for each used key.
                    ListDataGridLocal = ListDataGrid[6];
                    strGroupConfig = "KeyInZone";
                    for (int indexKey = 0; indexKey < 120; indexKey++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение зон назначенных на ключи");
                        strItemConfig = "ZoneOnKey" + indexKey.ToString();
                        string strconfig = string.Empty;
                        if (infoData.GetTypeKey(indexKey) != TypeKeyDevice.m_Not_used)
                        {
                            for (int indexRow = 10; indexRow < ListDataGridLocal.RowCount; indexRow++)
                            {
                                strconfig = strconfig + (Convert.ToBoolean(ListDataGridLocal.Rows[indexRow].Cells[indexKey].Value) ? 1 : 0).ToString() + ",";
                            }
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }
                    // Closing goes through DialogForm with eClose, as in the other branches.
                    cls_SystemInterfice.DialogForm(NewDlgProgress, WinSystem.SystemInterfice.StatusDialog.eClose, "", null, null, null);
                }
                else if ((Typ == TypeDeviceGM.GMV2_PU) || (Typ == TypeDeviceGM.GMV3_PU))
                {
                    // PU branch (GMV2_PU and GMV3_PU). A null first grid ends the method before
                    // the dialog is created.
                    DataGridView ListDataGridLocal = ListDataGrid[0];
                    if (ListDataGridLocal == null)
                    {
                        return;
                    }
                    progressTrackBarValue = 0L;
                    WinSystem.SystemInterfice cls_SystemInterfice = new WinSystem.SystemInterfice();
                    WinSystem.DlgProgress NewDlgProgress = new WinSystem.DlgProgress();
                    // The bar maximum is 171 for both PU types.
                    NewDlgProgress.progressBar1.Maximum = 171;
                    NewDlgProgress.Show();
                    NewDlgProgress.Update();

                    // The unit number comes from grid 0, row 0, cell 0, and empty text is written
                    // as 0. The read path refuses a file without this key and resets values
                    // outside 0..31 to 0.
                    string strGroupConfig = "AddressDevice";
                    progressTrackBarValue++;
                    NewDlgProgress.Update();
                    cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                    cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение номера блока");
                    string strItemConfig = "Number";
                    string strNumber = ListDataGridLocal.Rows[0].Cells[0].Value.ToString();
                    if (string.IsNullOrEmpty(strNumber))
                    {
                        strNumber = "0";
                    }
                    ini.WriteString(strGroupConfig, strItemConfig, strNumber);

                    // Unlike GM125, every one of the 32 device types is written, eNotUse included.
                    strGroupConfig = "TypeDevice";
                    for (int indexDevice = 0; indexDevice < 32; indexDevice++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение блоков в системе");
                        strItemConfig = "Item" + indexDevice.ToString();
                        TypeDeviceInputLineGMPU typeDevice = infoData.GetTypeDeviceInputLinePU(indexDevice);
                        string strconfig = typeDevice.ToString();
                        ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                    }

                    // Grid 2: rows 0..7 of column 0 become TypePM Item0..Item7. On read, each text
                    // is matched against DescriptionTypDevice.NameRelayModule.
                    strGroupConfig = "TypePM";
                    ListDataGridLocal = ListDataGrid[2];
                    for (int indexModule = 0; indexModule < 8; indexModule++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение типов реле");
                        strItemConfig = "Item" + indexModule.ToString();
                        string strconfig = ListDataGridLocal.Rows[indexModule].Cells[0].Value.ToString();
                        ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                    }

                    // Grid 3: a single KeyTm section with TM0..TM7 from Passport cells in rows
                    // 0..7 of column 0.
                    ListDataGridLocal = ListDataGrid[3];
                    NewDlgProgress.Update();
                    strGroupConfig = "KeyTm";
                    for (int indexTM = 0; indexTM < 8; indexTM++)
                    {
                        progressTrackBarValue++;
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение Ключи Touch Memory");
                        strItemConfig = "TM" + indexTM.ToString();
                        string strconfig = null;
                        Passport passport = ListDataGridLocal.Rows[indexTM].Cells[0].Value as Passport;
                        if (passport == null)
                        {
                            strconfig = string.Empty;
                        }
                        else
                        {
                            strconfig = passport.Number;
                        }
                        ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                    }

                    NewDlgProgress.Update();
                    // Section Relay holds TypeRelay0..TypeRelay34 from infoData, one key per
                    // relay.
                    strGroupConfig = "Relay";
                    for (int indexRelay = 0; indexRelay < 35; indexRelay++)
                    {
                        progressTrackBarValue++;
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение типов реле");
                        strItemConfig = "TypeRelay" + indexRelay.ToString();
                        string strconfig = infoData.GetTypeRelay(indexRelay).ToString();
                        ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                    }

                    // Grid 4: each relay column gets a section SettingRelay0..SettingRelay34 with
                    // UpCommand, Delay0, Delay1 and StateZoneRelay0..7.
                    ListDataGridLocal = ListDataGrid[4];
                    NewDlgProgress.Update();
                    for (int indexRelay = 0; indexRelay < 35; indexRelay++)
                    {
                        // The bar is moved once per relay, before the delay and zone steps raise
                        // the counter.
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение настроек для реле");
                        strGroupConfig = "SettingRelay" + indexRelay.ToString();
                        // UpCommand comes from row 7, and Delay0/Delay1 from rows 8 and 9.
                        string strconfig = ListDataGridLocal.Rows[7].Cells[indexRelay].Value.ToString();
                        strItemConfig = "UpCommand";
                        ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        for (int indexDelay = 0; indexDelay < 2; indexDelay++)
                        {
                            progressTrackBarValue++;
                            strconfig = ListDataGridLocal.Rows[8 + indexDelay].Cells[indexRelay].Value.ToString();
                            strItemConfig = "Delay" + indexDelay.ToString();
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                        // Counts the used devices among infoData slots 1..8 (indexDevice + 1),
                        // i.e. those whose type is not eNotUse.
                        int countUsedDevice = 0;
                        for (int indexDevice = 0; indexDevice < 8; indexDevice++)
                        {
                            countUsedDevice += infoData.GetTypeDeviceInputLinePU(indexDevice + 1) == TypeDeviceInputLineGMPU.eNotUse ? 0 : 1;
                        }
                        // The cast to bool requires each of the eight zone cells to hold a bool;
                        // null or other content throws and ends the save.
                        int countCheckedZone = 0;
                        for (int indexZone = 0; indexZone < 8; indexZone++)
                        {
                            if ((bool)ListDataGridLocal.Rows[State.usOffsetForShReleayPU + indexZone].Cells[indexRelay].Value)
                            {
                                countCheckedZone++;
                            }
                        }
                        // When the number of checked zone rows equals the number of used devices,
                        // every zone row past that count is written as True. For example, with 3
                        // used devices and 3 checked rows, zones 3..7 are saved as True; with only
                        // 2 checked rows, all eight are saved as shown.
                        bool bAllChecked = countUsedDevice == countCheckedZone;
                        for (int indexZone = 0; indexZone < 8; indexZone++)
                        {
                            progressTrackBarValue++;
                            strconfig = ListDataGridLocal.Rows[State.usOffsetForShReleayPU + indexZone].Cells[indexRelay].Value.ToString();
                            if (bAllChecked && (indexZone > countUsedDevice - 1))
                            {
                                strconfig = "True";
                            }
                            strItemConfig = "StateZoneRelay" + indexZone.ToString();
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    NewDlgProgress.Update();
                    // Section Key holds TypeKey0..TypeKey35 from infoData.
                    strGroupConfig = "Key";
                    for (int indexKey = 0; indexKey < 36; indexKey++)
                    {
                        progressTrackBarValue++;
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение типов ключей");
                        strItemConfig = "TypeKey" + indexKey.ToString();
                        string strconfig = infoData.GetTypeKey(indexKey).ToString();
                        ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                    }

                    // Grid 5: sections SettingKey0..SettingKey35 with UpCommand from row 16 and
                    // StateZoneKey0..7 from rows State.usOffsetForShKeyPU + 0..7.
                    ListDataGridLocal = ListDataGrid[5];
                    NewDlgProgress.Update();
                    for (int indexKey = 0; indexKey < 36; indexKey++)
                    {
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение настроек для ключей");
                        strGroupConfig = "SettingKey" + indexKey.ToString();
                        string strconfig = ListDataGridLocal.Rows[16].Cells[indexKey].Value.ToString();
                        strItemConfig = "UpCommand";
                        ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        // Same used-device count and all-checked rule as for relays. For example,
                        // 2 used devices with 2 checked rows write zones 2..7 as True.
                        int countUsedDevice = 0;
                        for (int indexDevice = 0; indexDevice < 8; indexDevice++)
                        {
                            countUsedDevice += infoData.GetTypeDeviceInputLinePU(indexDevice + 1) == TypeDeviceInputLineGMPU.eNotUse ? 0 : 1;
                        }
                        int countCheckedZone = 0;
                        for (int indexZone = 0; indexZone < 8; indexZone++)
                        {
                            if ((bool)ListDataGridLocal.Rows[State.usOffsetForShKeyPU + indexZone].Cells[indexKey].Value)
                            {
                                countCheckedZone++;
                            }
                        }
                        bool bAllChecked = countUsedDevice == countCheckedZone;
                        for (int indexZone = 0; indexZone < 8; indexZone++)
                        {
                            progressTrackBarValue++;
                            strconfig = ListDataGridLocal.Rows[State.usOffsetForShKeyPU + indexZone].Cells[indexKey].Value.ToString();
                            if (bAllChecked && (indexZone > countUsedDevice - 1))
                            {
                                strconfig = "True";
                            }
                            strItemConfig = "StateZoneKey" + indexZone.ToString();
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // The PU GSM sections use grids 7 and 8. There are 28 items per phone and 11
                    // externParameter items.
                    if (infoData.IsCheckGSMDevice(Typ))
                    {
                        ListDataGridLocal = ListDataGrid[7];
                        for (int indexTelefon = 0; indexTelefon < 8; indexTelefon++)
                        {
                            strGroupConfig = "ParameterTelefNumer" + indexTelefon.ToString();
                            NewDlgProgress.Update();
                            // Item 0 is the Telefon number or empty; items 1..27 are written as
                            // cell text.
                            for (int indexItem = 0; indexItem < 28; indexItem++)
                            {
                                progressTrackBarValue++;
                                cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                                cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение Параметров GSM");
                                strItemConfig = "item" + indexItem.ToString();
                                string strconfig = string.Empty;
                                if (indexItem == 0)
                                {
                                    Telefon telefon = ListDataGridLocal.Rows[indexItem].Cells[indexTelefon].Value as Telefon;
                                    if (telefon != null)
                                    {
                                        strconfig = telefon.Number;
                                    }
                                }
                                else
                                {
                                    strconfig = ListDataGridLocal.Rows[indexItem].Cells[indexTelefon].Value.ToString();
                                }
                                ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                            }
                        }

                        // externParameter here holds 11 items. The read path reads 33, so items
                        // 11..32 keep whatever the file held before.
                        ListDataGridLocal = ListDataGrid[8];
                        strGroupConfig = "externParameter";
                        NewDlgProgress.Update();
                        for (int indexItem = 0; indexItem < 11; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение расширенных Параметров GSM");
                            strItemConfig = "item" + indexItem.ToString();
                            string strconfig = infoData.GetExternTextPUForGSM(indexItem);
                            // Items 0..2, and later items whose zone is visible, come from the grid
                            // when the cell holds a value; otherwise infoData supplies the text.
                            if ((indexItem < 3) && (ListDataGridLocal.Rows[indexItem].Cells[0].Value != null))
                            {
                                strconfig = ListDataGridLocal.Rows[indexItem].Cells[0].Value.ToString();
                            }
                            else if ((indexItem > 2) && infoData.IsVisibleExternZonePU(indexItem - 3) && (ListDataGridLocal.Rows[indexItem].Cells[0].Value != null))
                            {
                                // For items 3 and up, index - 3 is the zone given to
                                // IsVisibleExternZonePU, so item 3 checks zone 0. Their grid text
                                // loses trailing whitespace, while items 0..2 are written
                                // untrimmed.
                                strconfig = ListDataGridLocal.Rows[indexItem].Cells[0].Value.ToString().TrimEnd();
                            }
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // GMV3_PU only: grid 9 gives Group0..Group3 with DV0..DV7, and grid 10 gives
                    // the NeuelistDV names.
                    if (Typ == TypeDeviceGM.GMV3_PU)
                    {
                        ListDataGridLocal = ListDataGrid[9];
                        for (int indexGroup = 0; indexGroup < 4; indexGroup++)
                        {
                            NewDlgProgress.Update();
                            strGroupConfig = "Group" + indexGroup.ToString();
                            for (int indexDevice = 0; indexDevice < 8; indexDevice++)
                            {
                                progressTrackBarValue++;
                                cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                                cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение Разделов");
                                strItemConfig = "DV" + indexDevice.ToString();
                                string strconfig = ListDataGridLocal.Rows[indexDevice].Cells[indexGroup].Value.ToString();
                                ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                            }
                        }

                        ListDataGridLocal = ListDataGrid[10];
                        NewDlgProgress.Update();
                        strGroupConfig = "NeuelistDV";
                        for (int indexRow = 0; indexRow < ListDataGridLocal.RowCount; indexRow++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение Имен Устройств");
                            strItemConfig = "DVSH" + indexRow.ToString();
                            string strconfig = ListDataGridLocal.Rows[indexRow].Cells[0].Value.ToString();
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }
                    cls_SystemInterfice.DialogForm(NewDlgProgress, WinSystem.SystemInterfice.StatusDialog.eClose, "", null, null, null);
                }
                else if ((Typ == TypeDeviceGM.GMV2Mag) || (Typ == TypeDeviceGM.GMV3Mag))
                {
                    // Mag branch (GMV2Mag and GMV3Mag). The device lines, beep, BLK, relay and key
                    // data all come from infoData; grids are used only for TM keys, groups, names
                    // and GSM.
                    DataGridView ListDataGridLocal = ListDataGrid[0];
                    if (ListDataGridLocal == null)
                    {
                        return;
                    }
                    progressTrackBarValue = 0L;
                    WinSystem.SystemInterfice cls_SystemInterfice = new WinSystem.SystemInterfice();
                    WinSystem.DlgProgress NewDlgProgress = new WinSystem.DlgProgress();
                    // The bar maximum is 171, the same value the PU branch uses.
                    NewDlgProgress.progressBar1.Maximum = 171;
                    NewDlgProgress.Show();
                    NewDlgProgress.Update();

                    // TypeDeviceInLine holds Item0..Item29 and TypeDeviceOutLine holds
                    // Item0..Item31. Each key is the enum name, which the read path compares as
                    // text.
                    string strGroupConfig = "TypeDeviceInLine";
                    string strItemConfig;
                    for (int indexDevice = 0; indexDevice < 30; indexDevice++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение блоков внешней линии");
                        strItemConfig = "Item" + indexDevice.ToString();
                        TypeDeviceInputLineGMMAG typeDevice = infoData.GetTypeDeviceInputInLineMAG(indexDevice);
                        string strconfig = typeDevice.ToString();
                        ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                    }

                    strGroupConfig = "TypeDeviceOutLine";
                    for (int indexDevice = 0; indexDevice < 32; indexDevice++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение блоков внутрений линии");
                        strItemConfig = "Item" + indexDevice.ToString();
                        TypeDeviceInputLineGMMAG typeDevice = infoData.GetTypeDeviceInputOutLineMAG(indexDevice);
                        string strconfig = typeDevice.ToString();
                        ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                    }

                    // ParametrBeepDevice and ParametrBLKDevice hold one enum name per item, 0..29.
                    // On read, unknown text becomes m_In and m_Fire respectively.
                    strGroupConfig = "ParametrBeepDevice";
                    for (int indexItem = 0; indexItem < 30; indexItem++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение параметров устройств");
                        strItemConfig = "Item" + indexItem.ToString();
                        TypeBreakBeep typeBeep = infoData.GetTypeBeep(indexItem);
                        string strconfig = typeBeep.ToString();
                        ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                    }

                    strGroupConfig = "ParametrBLKDevice";
                    for (int indexItem = 0; indexItem < 30; indexItem++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение параметров устройств");
                        strItemConfig = "Item" + indexItem.ToString();
                        TypeBLK typeBLK = infoData.GetTypeBLK(indexItem);
                        string strconfig = typeBLK.ToString();
                        ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                    }

                    NewDlgProgress.Update();
                    // Section Relay holds TypeRelay0..TypeRelay34; the read path converts these
                    // names back through infoData.GetTypeRelayFromText.
                    strGroupConfig = "Relay";
                    for (int indexRelay = 0; indexRelay < 35; indexRelay++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение типов реле");
                        strItemConfig = "TypeRelay" + indexRelay.ToString();
                        string strconfig = infoData.GetTypeRelay(indexRelay).ToString();
                        ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                    }

                    // Walks 62 device slots; on read, slots 32..61 belong to the in-line devices
                    // and 0..31 to the out-line devices. Each slot's relay list from infoData is
                    // saved only if it is not empty.
                    CInfoAboutRelay infoRelay = null;
                    for (int indexDevice = 0; indexDevice < 62; indexDevice++)
                    {
                        NewDlgProgress.Update();
                        infoRelay = infoData.GetTypeRelayForDevice(indexDevice);
                        if (infoRelay.Count() != 0)
                        {
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение настроек для реле");
                            for (int indexRelay = 0; indexRelay < infoRelay.Count(); indexRelay++)
                            {
                                // The section name joins the device and relay numbers with no
                                // separator, so device 3, relay 5 becomes SettingRelay35. The read
                                // path builds the same name, so the two must change together.
                                strGroupConfig = "SettingRelay" + indexDevice.ToString() + indexRelay.ToString();
                                string strconfig = null;
                                ParameterRelay parameterRelay = infoRelay.Get(indexRelay);
                                // The counter rises per value written, but the bar itself is only
                                // moved once per device that has relays.
                                progressTrackBarValue++;
                                strconfig = parameterRelay.Relay.ToString();
                                strItemConfig = "TypeRelay";
                                ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                                progressTrackBarValue++;
                                strconfig = parameterRelay.uDelay.ToString();
                                strItemConfig = "Delay";
                                ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                                progressTrackBarValue++;
                                strconfig = parameterRelay.uValue.ToString();
                                strItemConfig = "Value";
                                ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                                // Each relay stores its 30 zone states as CheckZone values. On
                                // read they are parsed with Convert.ToInt32.
                                for (int indexZone = 0; indexZone < 30; indexZone++)
                                {
                                    progressTrackBarValue++;
                                    NewDlgProgress.Update();
                                    strconfig = parameterRelay.CheckZone[indexZone].ToString();
                                    strItemConfig = "StateZoneRelay" + indexZone.ToString();
                                    ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                                }
                            }
                        }
                    }

                    // Section Key holds TypeKey0..TypeKey35; the read path converts them through
                    // GetTypeKeyForText's counterpart, infoData.GetTypeKeyFromText.
                    strGroupConfig = "Key";
                    for (int indexKey = 0; indexKey < 36; indexKey++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение типов ключей");
                        strItemConfig = "TypeKey" + indexKey.ToString();
                        string strconfig = infoData.GetTypeKey(indexKey).ToString();
                        ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                    }

                    // Same walk for keys: sections SettingKey<device><key> with TypeKey and
                    // StateZoneKey0..29.
                    CInfoAboutKey infoKey = null;
                    for (int indexDevice = 0; indexDevice < 62; indexDevice++)
                    {
                        NewDlgProgress.Update();
                        infoKey = infoData.GetTypeKeyForDevice(indexDevice);
                        if (infoKey.Count() != 0)
                        {
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение настроек для реле");
                            for (int indexKey = 0; indexKey < infoKey.Count(); indexKey++)
                            {
                                strGroupConfig = "SettingKey" + indexDevice.ToString() + indexKey.ToString();
                                string strconfig = null;
                                ParameterKey parameterKey = infoKey.Get(indexKey);
                                progressTrackBarValue++;
                                strconfig = parameterKey.Key.ToString();
                                strItemConfig = "TypeKey";
                                ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                                for (int indexZone = 0; indexZone < 30; indexZone++)
                                {
                                    progressTrackBarValue++;
                                    NewDlgProgress.Update();
                                    strconfig = parameterKey.CheckZone[indexZone].ToString();
                                    strItemConfig = "StateZoneKey" + indexZone.ToString();
                                    ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                                }
                            }
                        }
                    }

                    // All TM keys go into one KeyTm section. Each key name is TM followed by the
                    // TM number and then the SH number, so TM 3 of SH 12 becomes TM312.
                    ListDataGridLocal = ListDataGrid[5];
                    strGroupConfig = "KeyTm";
                    for (int indexSH = 0; indexSH < 30; indexSH++)
                    {
                        for (int indexTM = 0; indexTM < 8; indexTM++)
                        {
                            progressTrackBarValue++;
                            NewDlgProgress.Update();
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение Ключи Touch Memory");
                            // The read path composes the same name, so the digit order matters.
                            strItemConfig = "TM" + indexTM.ToString() + indexSH.ToString();
                            string strconfig = null;
                            Passport passport = ListDataGridLocal.Rows[indexTM].Cells[indexSH].Value as Passport;
                            if (passport == null)
                            {
                                strconfig = string.Empty;
                            }
                            else
                            {
                                strconfig = passport.Number;
                            }
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // GMV3Mag only: grid 10 gives Group0..Group3 with DV<row> for every row, and
                    // grid 11 gives the NeuelistDV names.
                    if (Typ == TypeDeviceGM.GMV3Mag)
                    {
                        ListDataGridLocal = ListDataGrid[10];
                        for (int indexGroup = 0; indexGroup < 4; indexGroup++)
                        {
                            NewDlgProgress.Update();
                            strGroupConfig = "Group" + indexGroup.ToString();
                            // The save uses RowCount, while the read fills rows 0..29 of this
                            // grid.
                            for (int indexRow = 0; indexRow < ListDataGridLocal.RowCount; indexRow++)
                            {
                                progressTrackBarValue++;
                                cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                                cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение Разделов");
                                strItemConfig = "DV" + indexRow.ToString();
                                string strconfig = ListDataGridLocal.Rows[indexRow].Cells[indexGroup].Value.ToString();
                                ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                            }
                        }

                        ListDataGridLocal = ListDataGrid[11];
                        strGroupConfig = "NeuelistDV";
                        for (int indexRow = 0; indexRow < ListDataGridLocal.RowCount; indexRow++)
                        {
                            NewDlgProgress.Update();
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение Имен Устройств");
                            string strconfig = null;
                            strItemConfig = "DVSH" + indexRow.ToString();
                            strconfig = ListDataGridLocal.Rows[indexRow].Cells[0].Value.ToString();
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }

                    // The test is made with TypeDeviceGM.GMV2Mag whichever Mag type is being
                    // saved.
                    if (infoData.IsCheckGSMDevice(TypeDeviceGM.GMV2Mag))
                    {
                        ListDataGridLocal = ListDataGrid[7];
                        for (int indexTelefon = 0; indexTelefon < 8; indexTelefon++)
                        {
                            strGroupConfig = "ParameterTelefNumer" + indexTelefon.ToString();
                            NewDlgProgress.Update();
                            // 41 items per phone, shared by both Mag types. The read path also
                            // uses 41.
                            for (int indexItem = 0; indexItem < 41; indexItem++)
                            {
                                progressTrackBarValue++;
                                cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                                cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение Параметров GSM");
                                strItemConfig = "item" + indexItem.ToString();
                                string strconfig = string.Empty;
                                if (indexItem == 0)
                                {
                                    Telefon telefon = ListDataGridLocal.Rows[indexItem].Cells[indexTelefon].Value as Telefon;
                                    if (telefon != null)
                                    {
                                        strconfig = telefon.Number;
                                    }
                                }
                                else
                                {
                                    strconfig = ListDataGridLocal.Rows[indexItem].Cells[indexTelefon].Value.ToString();
                                }
                                ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                            }
                        }

                        ListDataGridLocal = ListDataGrid[8];
                        strGroupConfig = "externParameter";
                        NewDlgProgress.Update();
                        // Unlike the Grand branch, the 33 externParameter values are written
                        // without trimming.
                        for (int indexItem = 0; indexItem < 33; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение расширенных Параметров GSM");
                            strItemConfig = "item" + indexItem.ToString();
                            string strconfig = string.Empty;
                            if (ListDataGridLocal.Rows[indexItem].Cells[0].Value != null)
                            {
                                strconfig = ListDataGridLocal.Rows[indexItem].Cells[0].Value.ToString();
                            }
                            ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                        }
                    }
                    cls_SystemInterfice.DialogForm(NewDlgProgress, WinSystem.SystemInterfice.StatusDialog.eClose, "", null, null, null);
                }
                else
                {
                    // Any other type writes nothing and only shows a message box.
                    MessageBox.Show("Неизвестный тип программы", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            catch (Exception exp)
            {
                // Logs the exception through CError; whatever was written before the failure stays
                // in the file.
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Функция чтения из файла установок конфигурации устройств
        /// </summary>
        /// <param name="ListDataGrid">Гриды для заполнения значениями устройств</param>
        /// <param name="Typ">Тип устройств</param>
        /// <param name="infoData">Доступ к информации для создания устройств</param>
        /// <param name="infoCountData">Количество элементов конфигурации</param>
        public void ReadIniFileConfigDevice(List<DataGridView> ListDataGrid, TypeDeviceGM Typ, ref ReadData infoData, ref List<int> infoCountData)
        {
            // Declared outside the try, so the counter's lifetime covers every branch of the read.
            long progressTrackBarValue = 0L;
            // As in the save, any exception ends the read where it happens. Grids and infoData
            // keep whatever had been filled so far, and the catch only logs.
            try
            {
                // Grand read. It fills grid cells and infoData, and sets infoCountData: [0] zones,
                // [1] relay columns, [2] main relay count, [3] relay-device relays, [4] key
                // columns, [5] keyboards, [6] access ports.
                if ((Typ == TypeDeviceGM.GMV2Grand) || (Typ == TypeDeviceGM.GMV3Grand))
                {
                    WinSystem.SystemInterfice cls_SystemInterfice = new WinSystem.SystemInterfice();
                    WinSystem.DlgProgress NewDlgProgress = new WinSystem.DlgProgress();
                    // The maximum is 5080 here even without GSM; that case moves the bar straight
                    // to 5080 at the end.
                    NewDlgProgress.progressBar1.Maximum = 5080;
                    NewDlgProgress.Show();
                    NewDlgProgress.Update();

                    DataGridView ListDataGridLocal = ListDataGrid[0];
                    string strGroupConfig;
                    string strItemConfig;
                    // The single pass with indexSection = 0 picks row 0 of grid 0.
                    for (int indexSection = 0; indexSection < 1; indexSection++)
                    {
                        NewDlgProgress.Update();
                        strGroupConfig = "ModificationDevice";
                        for (int indexItem = 0; indexItem < 3; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение конфигурации системного блока");
                            string strDefault = null;
                            strItemConfig = Dev.SetingDevice[indexItem];
                            // A null default is passed, and every use below deals with a null or
                            // empty result itself.
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            if (indexItem == 0)
                            {
                                // An empty or out-of-range zone count falls back to 30 for V2 and
                                // 0 for V3. infoCountData[0] then decides how many SH columns and
                                // rows stay visible in every later grid.
                                if (string.IsNullOrEmpty(strconfig) || (Convert.ToInt32(strconfig, 10) < 0) || (Convert.ToInt32(strconfig, 10) > 30))
                                {
                                    if (Typ == TypeDeviceGM.GMV2Grand)
                                    {
                                        ListDataGridLocal.Rows[indexSection].Cells[indexItem].Value = "30";
                                        infoCountData[0] = 30;
                                    }
                                    else
                                    {
                                        ListDataGridLocal.Rows[indexSection].Cells[indexItem].Value = "0";
                                        infoCountData[0] = 0;
                                    }
                                }
                                else
                                {
                                    ListDataGridLocal.Rows[indexSection].Cells[indexItem].Value = strconfig;
                                    // For example, "12" shows 12 in the cell, and later only SH
                                    // columns 0..11 stay visible.
                                    infoCountData[0] = Convert.ToInt32(strconfig, 10);
                                }
                            }
                            else if (indexItem == 1)
                            {
                                // Item 1 is the relay module. Empty text, "Не используется" or "0"
                                // all mean none, and the relay count is set to 0.
                                if (string.IsNullOrEmpty(strconfig) || (strconfig == "Не используется") || (strconfig == "0"))
                                {
                                    ListDataGridLocal.Rows[indexSection].Cells[indexItem].Value = "Не используется";
                                    infoCountData[2] = 0;
                                }
                                else
                                {
                                    // Files whose main build number is below 2 store digits
                                    // instead of names: 1 becomes PM4, 2 becomes PM8, 3 shows a
                                    // message and becomes PM8, and 4 becomes PM16.
                                    if (VersionFile.GetMainNumberBuid() < 2)
                                    {
                                        if (strconfig == "1")
                                        {
                                            strconfig = "PM4";
                                        }
                                        else if (strconfig == "2")
                                        {
                                            strconfig = "PM8";
                                        }
                                        else if (strconfig == "3")
                                        {
                                            if (Typ == TypeDeviceGM.GMV2Grand)
                                            {
                                                MessageBox.Show("Для ГМ v2.2 не подерживается 12 реле.");
                                            }
                                            else
                                            {
                                                MessageBox.Show("Для ГМ v3.0 не подерживается 12 реле.");
                                            }
                                            strconfig = "PM8";
                                        }
                                        else if (strconfig == "4")
                                        {
                                            strconfig = "PM16";
                                        }
                                    }
                                    // The cell gets the module name, and then the name is turned
                                    // into its relay count for infoCountData[2].
                                    ListDataGridLocal.Rows[indexSection].Cells[indexItem].Value = strconfig;
                                    if (strconfig == "PM4")
                                    {
                                        strconfig = "4";
                                    }
                                    else if (strconfig == "PM8")
                                    {
                                        strconfig = "8";
                                    }
                                    else if (strconfig == "PM16")
                                    {
                                        strconfig = "16";
                                    }
                                    // Text other than PM4, PM8, PM16 or a plain number makes
                                    // Convert.ToInt32 throw and ends the read.
                                    infoCountData[2] = Convert.ToInt32(strconfig, 10);
                                }
                            }
                            else if (indexItem == 2)
                            {
                                // Item 2 follows the same 0..32 rule as the save; a value outside
                                // it shows as "0".
                                if (string.IsNullOrEmpty(strconfig) || (Convert.ToInt32(strconfig, 10) < 0) || (Convert.ToInt32(strconfig, 10) > 32))
                                {
                                    ListDataGridLocal.Rows[indexSection].Cells[indexItem].Value = "0";
                                }
                                else
                                {
                                    ListDataGridLocal.Rows[indexSection].Cells[indexItem].Value = strconfig;
                                }
                            }
                        }
                    }

                    // These counts, together with infoCountData[5] and [6], come from the Devices
                    // names below and size the relay, key, keyboard and port grids.
                    int countKeyDevice = 0;
                    int countRelayDevice = 0;
                    ListDataGridLocal = ListDataGrid[1];
                    for (int indexSection = 0; indexSection < 1; indexSection++)
                    {
                        NewDlgProgress.Update();
                        strGroupConfig = "Devices";
                        for (int indexItem = 0; indexItem < 32; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение устройств");
                            string strDefault = null;
                            strItemConfig = "Device" + indexItem.ToString();
                            // The Device<n> text is used both as the cell value and as the role
                            // selector.
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            // This maps the stored "Клавиатура" back to the text the grid shows,
                            // undoing the save's mapping.
                            if (strconfig == "Клавиатура")
                            {
                                strconfig = "Блок клавиатуры";
                            }
                            ListDataGridLocal.Rows[indexItem].Cells[indexSection].Value = strconfig;
                            // Each slot is cleared to eNotUsed before its name is matched, so an
                            // unknown or missing name leaves the device unused.
                            infoData.SetTypeDeviceInputLine(indexItem, TypeDeviceInputLineGMV2.eNotUsed);
                            // Each pass also clears the relay list of slot indexItem + 1, so slot
                            // i has already been cleared when item i may claim it. Slot 0 is left
                            // for the main block set up after the loop.
                            if (indexItem + 1 < 32)
                            {
                                infoData.InitTypeRelayForDevice(indexItem + 1, TypeDeviceInputLineGMV2.eNotUsed);
                            }
                            // A matched name sets the device type and, for key and relay devices,
                            // creates that slot's parameter list, which the Relay and Key walks
                            // below fill.
                            if ((strconfig == "Клавиатура") || (strconfig == "Блок клавиатуры"))
                            {
                                // Keyboards and access ports are counted into infoCountData[5] and
                                // [6]; these counts later decide how many KeyBoard and port
                                // columns are visible.
                                infoCountData[5] = infoCountData[5] + 1;
                                infoData.SetTypeDeviceInputLine(indexItem, TypeDeviceInputLineGMV2.eKeyBoard);
                            }
                            else if (strconfig == "Порт Доступа")
                            {
                                infoCountData[6] = infoCountData[6] + 1;
                                infoData.SetTypeDeviceInputLine(indexItem, TypeDeviceInputLineGMV2.ePortAccess);
                            }
                            else if (strconfig == "Блок Ключей")
                            {
                                countKeyDevice++;
                                infoData.SetTypeDeviceInputLine(indexItem, TypeDeviceInputLineGMV2.eKeyDevice);
                                infoData.InitTypeKeyForDevice(indexItem, TypeDeviceInputLineGMV2.eKeyDevice);
                            }
                            else if (strconfig == "Блок Реле")
                            {
                                countRelayDevice++;
                                infoData.SetTypeDeviceInputLine(indexItem, TypeDeviceInputLineGMV2.eRelayDevice);
                                infoData.InitTypeRelayForDevice(indexItem, TypeDeviceInputLineGMV2.eRelayDevice);
                            }
                            else if (strconfig == "Блок Автодозвона")
                            {
                                infoData.SetTypeDeviceInputLine(indexItem, TypeDeviceInputLineGMV2.eGSMDevice);
                            }
                            else if (strconfig == "СА+LAN")
                            {
                                infoData.SetTypeDeviceInputLine(indexItem, TypeDeviceInputLineGMV2.eCALAN);
                            }
                        }
                    }

                    // The main block type follows the relay count from item 1: 0 gives eBUPURIP,
                    // and 4, 8 and 16 give the RM, RM8 and RM16 variants.
                    TypeDeviceInputLineGMV2 typeMainDevice = TypeDeviceInputLineGMV2.eBUPURIP;
                    if (infoCountData[2] == 4)
                    {
                        typeMainDevice = TypeDeviceInputLineGMV2.eBUPURIPRM;
                    }
                    else if (infoCountData[2] == 8)
                    {
                        typeMainDevice = TypeDeviceInputLineGMV2.eBUPURIPRM8;
                    }
                    else if (infoCountData[2] == 16)
                    {
                        typeMainDevice = TypeDeviceInputLineGMV2.eBUPURIPRM16;
                    }
                    // The main block is stored in slot 32 of the device line, and its relay and
                    // key lists in slot 0, which the walks below read first.
                    infoData.SetTypeDeviceInputLine(32, typeMainDevice);
                    infoData.InitTypeRelayForDevice(0, typeMainDevice);
                    infoData.InitTypeKeyForDevice(0, typeMainDevice);
                    // [3] is 8 per relay device, [2] gains 3 for the main block, [1] is their sum,
                    // and [4] is 4 plus 8 per key device. For example, PM8, two relay devices and
                    // one key device give [2] = 11, [3] = 16, [1] = 27 and [4] = 12.
                    infoCountData[3] = countRelayDevice * 8;
                    infoCountData[2] += 3;
                    infoCountData[1] = infoCountData[2] + infoCountData[3];
                    infoCountData[4] = 4 + countKeyDevice * 8;

                    // Grid 2: for each SH, item 0 picks one of rows 1..4, items 1..10 fill rows
                    // 5..14, item 11 picks one of rows 16..18, and items 12..14 fill rows 19..21.
                    ListDataGridLocal = ListDataGrid[2];
                    for (int indexSH = 0; indexSH < 30; indexSH++)
                    {
                        NewDlgProgress.Update();
                        strGroupConfig = "SH" + indexSH.ToString();
                        for (int indexItem = 0; indexItem < 15; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение параметров ШС");
                            string strDefault = null;
                            strItemConfig = Dev.NameSetingSH[indexItem];
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            if (indexItem == 0)
                            {
                                // Unknown or missing type text means m_Not_used, shown in row 4
                                // with colour index 3.
                                TypeShDevice typeSH = TypeShDevice.m_Not_used;
                                int indexRow = 4;
                                int indexColor = 3;
                                // Rows 1..4 act as one radio group: all four are cleared before
                                // exactly one is set.
                                for (int indexClear = 1; indexClear < 5; indexClear++)
                                {
                                    ListDataGridLocal.Rows[indexClear].Cells[indexSH].Value = false;
                                }
                                // For example, "m_Firefighter" checks row 2 and colours row 0's
                                // cell with GetColorSH(1).
                                if (strconfig == "m_Protective")
                                {
                                    indexRow = 1;
                                    indexColor = 0;
                                    typeSH = TypeShDevice.m_Protective;
                                }
                                else if (strconfig == "m_Firefighter")
                                {
                                    indexRow = 2;
                                    indexColor = 1;
                                    typeSH = TypeShDevice.m_Firefighter;
                                }
                                else if (strconfig == "m_Technological")
                                {
                                    indexRow = 3;
                                    indexColor = 2;
                                    typeSH = TypeShDevice.m_Technological;
                                }
                                // infoData keeps the parsed type, and the save writes it back from
                                // there as item 0.
                                infoData.SetTypeSH(indexSH, typeSH);
                                ListDataGridLocal.Rows[indexRow].Cells[indexSH].Value = true;
                                ListDataGridLocal.Rows[indexItem].Cells[indexSH].Style.BackColor = infoData.GetColorSH(indexColor);
                            }
                            else if ((indexItem > 0) && (indexItem < 11))
                            {
                                // Convert.ToBoolean turns null into false and parses True/False in
                                // any letter case; other text throws.
                                ListDataGridLocal.Rows[4 + indexItem].Cells[indexSH].Value = Convert.ToBoolean(strconfig);
                            }
                            else if (indexItem == 11)
                            {
                                // Beep rows 16..18 are one radio group. m_Yes checks row 18, m_No
                                // row 17, and anything else row 16 with m_In.
                                TypeBreakBeep typeBeep = TypeBreakBeep.m_In;
                                int indexRow = 16;
                                for (int indexClear = indexRow; indexClear < indexRow + 3; indexClear++)
                                {
                                    ListDataGridLocal.Rows[indexClear].Cells[indexSH].Value = false;
                                }
                                if (strconfig == "m_Yes")
                                {
                                    typeBeep = TypeBreakBeep.m_Yes;
                                    indexRow = 18;
                                }
                                else if (strconfig == "m_No")
                                {
                                    typeBeep = TypeBreakBeep.m_No;
                                    indexRow = 17;
                                }
                                // The beep type is kept in infoData, which the save reads as item
                                // 11.
                                infoData.SetTypeBeep(indexSH, typeBeep);
                                ListDataGridLocal.Rows[indexRow].Cells[indexSH].Value = true;
                            }
                            if (indexItem > 11)
                            {
                                // An empty item reads as 0; items 12 and 13 are capped at 250 and
                                // item 14 at 2500, the same limits the save path applies.
                                if (string.IsNullOrEmpty(strconfig))
                                {
                                    strconfig = "0";
                                }
                                if ((indexItem > 11) && (indexItem < 14))
                                {
                                    if (Convert.ToInt32(strconfig, 10) > 250)
                                    {
                                        // The cell gets the cap as text. For example, a stored 400
                                        // shows as "250", while 100 shows unchanged.
                                        ListDataGridLocal.Rows[7 + indexItem].Cells[indexSH].Value = "250";
                                    }
                                    else
                                    {
                                        ListDataGridLocal.Rows[7 + indexItem].Cells[indexSH].Value = strconfig;
                                    }
                                }
                                else if (indexItem == 14)
                                {
                                    if (Convert.ToInt32(strconfig, 10) > 2500)
                                    {
                                        ListDataGridLocal.Rows[7 + indexItem].Cells[indexSH].Value = "2500";
                                    }
                                    else
                                    {
                                        ListDataGridLocal.Rows[7 + indexItem].Cells[indexSH].Value = strconfig;
                                    }
                                }
                            }
                        }
                    }
                    // Only the first infoCountData[0] SH columns stay visible; the others are
                    // hidden but keep their values.
                    for (int indexColumn = 0; indexColumn < 30; indexColumn++)
                    {
                        ListDataGridLocal.Columns[indexColumn].Visible = indexColumn < infoCountData[0];
                    }

                    // Grid 3: group membership flags. Row is the SH, column the group, and missing
                    // keys read as false.
                    ListDataGridLocal = ListDataGrid[3];
                    for (int indexGroup = 0; indexGroup < 4; indexGroup++)
                    {
                        NewDlgProgress.Update();
                        strGroupConfig = "Group" + indexGroup.ToString();
                        for (int indexSH = 0; indexSH < 30; indexSH++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение Разделов");
                            string strDefault = null;
                            strItemConfig = "SH" + indexSH.ToString();
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            ListDataGridLocal.Rows[indexSH].Cells[indexGroup].Value = Convert.ToBoolean(strconfig);
                        }
                    }
                    // Rows past the zone count are hidden.
                    for (int indexRow = 0; indexRow < 30; indexRow++)
                    {
                        ListDataGridLocal.Rows[indexRow].Visible = indexRow < infoCountData[0];
                    }
                    for (int indexRow = 0; indexRow < 30; indexRow++)
                    {
                        // Row headers are 1-based and carry the SH type text, so row 0 reads "ШС1"
                        // followed by infoData.GetTypeSHText(0).
                        ListDataGridLocal.Rows[indexRow].HeaderCell.Value = "ШС" + Convert.ToString(indexRow + 1) + " " + infoData.GetTypeSHText(indexRow);
                    }

                    // These three variables pair the 35 relay columns with per-device relay lists
                    // in infoData. Columns are taken in order: first all relays of device 0, then
                    // those of the next device with a non-empty list, and so on.
                    int indexDevice = 0;
                    int lastRelayIndex = 0;
                    int currentRelay = 0;
                    CInfoAboutRelay infoRelay = null;
                    ListDataGridLocal = ListDataGrid[4];
                    for (int indexRelay = 0; indexRelay < 35; indexRelay++)
                    {
                        // When currentRelay passes the current device's last index, the loop moves
                        // to the next device with a non-empty list. For example, if device 0 has
                        // relays 0..10, column 11 goes to the first relay of the next such device.
                        if (currentRelay > lastRelayIndex)
                        {
                            currentRelay = 0;
                            do
                            {
                                indexDevice++;
                                // Past slot 31 no device is left. lastRelayIndex = -1 then marks
                                // that the remaining columns go only to the grid and
                                // infoData.SetTypeRelay.
                                if (32 <= indexDevice)
                                {
                                    lastRelayIndex = -1;
                                    break;
                                }
                                infoRelay = infoData.GetTypeRelayForDevice(indexDevice);
                                lastRelayIndex = infoRelay.Count() - 1;
                            } while (lastRelayIndex == -1);
                        }
                        else
                        {
                            // While still inside one device, its list is fetched again. An empty
                            // list also gives -1, so the guarded Get calls below are skipped.
                            infoRelay = infoData.GetTypeRelayForDevice(indexDevice);
                            lastRelayIndex = infoRelay.Count() - 1;
                        }
                        NewDlgProgress.Update();
                        strGroupConfig = "Relay" + indexRelay.ToString();
                        // Items 0..3 use Dev.NameSetingRelay names and items 4..33 use SH0..SH29,
                        // as in the save.
                        for (int indexItem = 0; indexItem < 34; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение Параметров реле");
                            if (indexItem < 4)
                            {
                                strItemConfig = Dev.NameSetingRelay[indexItem];
                            }
                            else
                            {
                                strItemConfig = "SH" + (indexItem - 4).ToString();
                            }
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            if (indexItem == 0)
                            {
                                // Rows 1..7 form the relay-type radio group; all are cleared and
                                // then one is checked.
                                for (int indexClear = 1; indexClear < 8; indexClear++)
                                {
                                    ListDataGridLocal.Rows[indexClear].Cells[indexRelay].Value = false;
                                }
                                // Unknown text selects row 1 as m_Not_used. Both "m_Firefighter"
                                // and "m_Fire" map to m_Firefighter in row 4.
                                TypeRelayDevice typeRelay = TypeRelayDevice.m_Not_used;
                                int indexRow = 1;
                                if (strconfig == "m_Protective")
                                {
                                    indexRow = 2;
                                    typeRelay = TypeRelayDevice.m_Protective;
                                }
                                else if (strconfig == "m_ProtectiveAlarm")
                                {
                                    indexRow = 3;
                                    typeRelay = TypeRelayDevice.m_ProtectiveAlarm;
                                }
                                else if ((strconfig == "m_Firefighter") || (strconfig == "m_Fire"))
                                {
                                    indexRow = 4;
                                    typeRelay = TypeRelayDevice.m_Firefighter;
                                }
                                else if (strconfig == "m_Attention")
                                {
                                    indexRow = 5;
                                    typeRelay = TypeRelayDevice.m_Attention;
                                }
                                else if (strconfig == "m_Technological")
                                {
                                    indexRow = 6;
                                    typeRelay = TypeRelayDevice.m_Technological;
                                }
                                else if (strconfig == "m_Fault")
                                {
                                    indexRow = 7;
                                    typeRelay = TypeRelayDevice.m_Fault;
                                }
                                // The per-device parameter is updated only when the column has a
                                // target device, i.e. lastRelayIndex is not -1.
                                if (lastRelayIndex != -1)
                                {
                                    infoRelay.Get(currentRelay).Relay = typeRelay;
                                }
                                infoData.SetTypeRelay(indexRelay, typeRelay);
                                ListDataGridLocal.Rows[indexRow].Cells[indexRelay].Value = true;
                            }
                            else if (indexItem == 1)
                            {
                                // Item 1 fills row 8 and the parameter's bUpLevel.
                                ListDataGridLocal.Rows[7 + indexItem].Cells[indexRelay].Value = Convert.ToBoolean(strconfig);
                                if (lastRelayIndex != -1)
                                {
                                    infoRelay.Get(currentRelay).bUpLevel = Convert.ToBoolean(strconfig);
                                }
                            }
                            else if ((indexItem > 1) && (indexItem < 4))
                            {
                                // Items 2 and 3 fill rows 9 and 10. Empty text becomes "0" and
                                // values above 250 become "250".
                                if (string.IsNullOrEmpty(strconfig))
                                {
                                    ListDataGridLocal.Rows[7 + indexItem].Cells[indexRelay].Value = "0";
                                }
                                else if (Convert.ToInt32(strconfig, 10) > 250)
                                {
                                    ListDataGridLocal.Rows[7 + indexItem].Cells[indexRelay].Value = "250";
                                }
                                else
                                {
                                    ListDataGridLocal.Rows[7 + indexItem].Cells[indexRelay].Value = strconfig;
                                }
                                // The parameter is fed from the cell after clamping, so a stored
                                // 300 sets uDelay or uValue to 250.
                                strconfig = ListDataGridLocal.Rows[7 + indexItem].Cells[indexRelay].Value.ToString();
                                if (lastRelayIndex != -1)
                                {
                                    ParameterRelay parameterRelay = infoRelay.Get(currentRelay);
                                    if (indexItem == 2)
                                    {
                                        parameterRelay.uDelay = (uint)Convert.ToInt32(strconfig);
                                    }
                                    else if (indexItem == 3)
                                    {
                                        parameterRelay.uValue = (uint)Convert.ToInt32(strconfig);
                                    }
                                }
                            }
                            else
                            {
                                // Items 4..33 fill rows 11..40 and CheckZone[0..29] as 1 or 0.
                                ListDataGridLocal.Rows[7 + indexItem].Cells[indexRelay].Value = Convert.ToBoolean(strconfig);
                                if (lastRelayIndex != -1)
                                {
                                    infoRelay.Get(currentRelay).CheckZone[indexItem - 4] = Convert.ToInt32(Convert.ToBoolean(strconfig));
                                }
                            }
                        }
                        // Advancing here is what drives the device-switch test at the top of the
                        // next column.
                        currentRelay++;
                    }
                    // Only the first infoCountData[1] relay columns stay visible.
                    for (int indexColumn = 0; indexColumn < 35; indexColumn++)
                    {
                        ListDataGridLocal.Columns[indexColumn].Visible = indexColumn < infoCountData[1];
                    }
                    // SH rows start at State.usOffsetForShReleayGM and are hidden past the zone
                    // count, with the same 1-based headers as grid 3.
                    for (int indexRow = 0; indexRow < 30; indexRow++)
                    {
                        ListDataGridLocal.Rows[State.usOffsetForShReleayGM + indexRow].Visible = indexRow < infoCountData[0];
                    }
                    for (int indexRow = 0; indexRow < 30; indexRow++)
                    {
                        ListDataGridLocal.Rows[indexRow + State.usOffsetForShReleayGM].HeaderCell.Value = "ШС" + Convert.ToString(indexRow + 1) + " " + infoData.GetTypeSHText(indexRow);
                    }

                    // The key walk uses the same scheme as the relay walk, over 36 key columns and
                    // the infoData key lists. It restarts at device 0.
                    indexDevice = 0;
                    int lastKeyIndex = 0;
                    int currentKey = 0;
                    CInfoAboutKey infoKey = null;
                    ListDataGridLocal = ListDataGrid[5];
                    for (int indexKey = 0; indexKey < 36; indexKey++)
                    {
                        // When currentKey passes the current device's last key index, the walk
                        // advances to the next device slot with keys, or sets -1 past slot 31.
                        if (currentKey > lastKeyIndex)
                        {
                            currentKey = 0;
                            do
                            {
                                indexDevice++;
                                if (32 <= indexDevice)
                                {
                                    lastKeyIndex = -1;
                                    break;
                                }
                                infoKey = infoData.GetTypeKeyForDevice(indexDevice);
                                lastKeyIndex = infoKey.Count() - 1;
                            } while (lastKeyIndex == -1);
                        }
                        else
                        {
                            infoKey = infoData.GetTypeKeyForDevice(indexDevice);
                            lastKeyIndex = infoKey.Count() - 1;
                        }
                        NewDlgProgress.Update();
                        strGroupConfig = "Key" + indexKey.ToString();
                        for (int indexItem = 0; indexItem < 32; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение Параметров эл. ключей");
                            if (indexItem < 2)
                            {
                                strItemConfig = Dev.NameSetingKey[indexItem];
                            }
                            else
                            {
                                strItemConfig = "Item" + (indexItem - 2).ToString();
                            }
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            if (indexItem == 0)
                            {
                                // Rows 1..12 are cleared as the key type radio group.
                                for (int indexClear = 1; indexClear < 13; indexClear++)
                                {
                                    ListDataGridLocal.Rows[indexClear].Cells[indexKey].Value = false;
                                }
                                // Unknown type text selects row 1 as m_Not_used. The eleven known
                                // names map to rows 2..12 in the order tested.
                                TypeKeyDevice typeKey = TypeKeyDevice.m_Not_used;
                                int indexRow = 1;
                                if (strconfig == "m_LightAlarm")
                                {
                                    indexRow = 2;
                                    typeKey = TypeKeyDevice.m_LightAlarm;
                                }
                                else if (strconfig == "m_Siren_5m")
                                {
                                    indexRow = 3;
                                    typeKey = TypeKeyDevice.m_Siren_5m;
                                }
                                else if (strconfig == "m_Siren_Const")
                                {
                                    indexRow = 4;
                                    typeKey = TypeKeyDevice.m_Siren_Const;
                                }
                                else if (strconfig == "m_Exit_var1")
                                {
                                    indexRow = 5;
                                    typeKey = TypeKeyDevice.m_Exit_var1;
                                }
                                else if (strconfig == "m_Exit_var2")
                                {
                                    indexRow = 6;
                                    typeKey = TypeKeyDevice.m_Exit_var2;
                                }
                                else if (strconfig == "m_Voice_Messaging")
                                {
                                    indexRow = 7;
                                    typeKey = TypeKeyDevice.m_Voice_Messaging;
                                }
                                else if (strconfig == "m_Voice_Messaging_5m")
                                {
                                    indexRow = 8;
                                    typeKey = TypeKeyDevice.m_Voice_Messaging_5m;
                                }
                                else if (strconfig == "m_Technological")
                                {
                                    indexRow = 9;
                                    typeKey = TypeKeyDevice.m_Technological;
                                }
                                else if (strconfig == "m_Fire")
                                {
                                    indexRow = 10;
                                    typeKey = TypeKeyDevice.m_Fire;
                                }
                                else if (strconfig == "m_Attention")
                                {
                                    indexRow = 11;
                                    typeKey = TypeKeyDevice.m_Attention;
                                }
                                else if (strconfig == "m_Fault")
                                {
                                    indexRow = 12;
                                    typeKey = TypeKeyDevice.m_Fault;
                                }
                                // The per-device key is updated only when the column has a target
                                // list.
                                if (lastKeyIndex != -1)
                                {
                                    infoKey.Get(currentKey).Key = typeKey;
                                }
                                infoData.SetTypeKey(indexKey, typeKey);
                                ListDataGridLocal.Rows[indexRow].Cells[indexKey].Value = true;
                            }
                            else
                            {
                                // Items 1..31: item 1 is bUpLevel, and items 2..31 go to
                                // CheckZone[0..29] as 1 or 0.
                                if (lastKeyIndex != -1)
                                {
                                    ParameterKey parameterKey = infoKey.Get(currentKey);
                                    if (parameterKey == null)
                                    {
                                        // A null parameter ends the whole read method here, so no
                                        // later section is read.
                                        return;
                                    }
                                    if (1 == indexItem)
                                    {
                                        parameterKey.bUpLevel = Convert.ToBoolean(strconfig);
                                    }
                                    else
                                    {
                                        parameterKey.CheckZone[indexItem - 2] = Convert.ToInt32(Convert.ToBoolean(strconfig));
                                    }
                                }
                                // Rows start at State.usOffsetForShKeyGM - 2 + item. Empty or
                                // missing text shows as false instead of throwing.
                                ListDataGridLocal.Rows[State.usOffsetForShKeyGM - 2 + indexItem].Cells[indexKey].Value = !string.IsNullOrEmpty(strconfig) && Convert.ToBoolean(strconfig);
                            }
                        }
                        currentKey++;
                    }
                    // Key columns past infoCountData[4] are hidden. SH rows start at row 14 and
                    // are hidden past the zone count.
                    for (int indexColumn = 0; indexColumn < 36; indexColumn++)
                    {
                        ListDataGridLocal.Columns[indexColumn].Visible = indexColumn < infoCountData[4];
                    }
                    for (int indexRow = 0; indexRow < 30; indexRow++)
                    {
                        ListDataGridLocal.Rows[14 + indexRow].Visible = indexRow < infoCountData[0];
                    }
                    for (int indexRow = 0; indexRow < 30; indexRow++)
                    {
                        ListDataGridLocal.Rows[indexRow + 14].HeaderCell.Value = "ШС" + Convert.ToString(indexRow + 1) + " " + infoData.GetTypeSHText(indexRow);
                    }

                    // Grid 6: KeyTm0..KeyTm29 sections. An empty TM value leaves the cell as it
                    // was.
                    ListDataGridLocal = ListDataGrid[6];
                    for (int indexSH = 0; indexSH < 30; indexSH++)
                    {
                        NewDlgProgress.Update();
                        strGroupConfig = "KeyTm" + indexSH.ToString();
                        for (int indexTM = 0; indexTM < 8; indexTM++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение Ключи Touch Memory");
                            strItemConfig = "TM" + indexTM.ToString();
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            if (!string.IsNullOrEmpty(strconfig))
                            {
                                // The grid's current editing control is reused when it is a
                                // PassportEdit; otherwise a new one formats the value.
                                PassportEdit passportEdit = ListDataGridLocal.EditingControl as PassportEdit;
                                if (passportEdit == null)
                                {
                                    passportEdit = new PassportEdit();
                                }
                                // An existing Passport in the cell is reused; a new Passport is
                                // built from the file text only when the cell holds none.
                                Passport passport = ListDataGridLocal.Rows[indexTM].Cells[indexSH].Value as Passport;
                                if (passport == null)
                                {
                                    passport = new Passport(strconfig);
                                }
                                // The Passport goes through the edit control, and the text it
                                // returns becomes the Number stored in the cell.
                                passportEdit.SetupControls(passport);
                                passport.Number = passportEdit.GetUpdateText();
                                ListDataGridLocal.Rows[indexTM].Cells[indexSH].Value = passport;
                                // UpdateCellValue takes the column first, so (indexSH, indexTM)
                                // refreshes row indexTM of column indexSH.
                                ListDataGridLocal.UpdateCellValue(indexSH, indexTM);
                            }
                        }
                    }
                    // TM columns past the zone count are hidden.
                    for (int indexColumn = 0; indexColumn < 30; indexColumn++)
                    {
                        ListDataGridLocal.Columns[indexColumn].Visible = indexColumn < infoCountData[0];
                    }

                    // Grid 7: rows 0..7 hold Passport numbers and rows 8..37 hold SH flags, one
                    // column per access port.
                    ListDataGridLocal = ListDataGrid[7];
                    for (int indexPort = 0; indexPort < 30; indexPort++)
                    {
                        NewDlgProgress.Update();
                        strGroupConfig = "KeyTmPortAccess" + indexPort.ToString();
                        for (int indexItem = 0; indexItem < 38; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение параметров Портов Доступа");
                            if (indexItem < 8)
                            {
                                strItemConfig = "PortAccess" + indexItem.ToString();
                            }
                            else
                            {
                                strItemConfig = "SH" + (indexItem - 8).ToString();
                            }
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            if (indexItem < 8)
                            {
                                if (!string.IsNullOrEmpty(strconfig))
                                {
                                    PassportEdit passportEdit = ListDataGridLocal.EditingControl as PassportEdit;
                                    if (passportEdit == null)
                                    {
                                        passportEdit = new PassportEdit();
                                    }
                                    Passport passport = ListDataGridLocal.Rows[indexItem].Cells[indexPort].Value as Passport;
                                    if (passport == null)
                                    {
                                        passport = new Passport(strconfig);
                                    }
                                    passportEdit.SetupControls(passport);
                                    passport.Number = passportEdit.GetUpdateText();
                                    ListDataGridLocal.Rows[indexItem].Cells[indexPort].Value = passport;
                                    ListDataGridLocal.UpdateCellValue(indexPort, indexItem);
                                }
                            }
                            else
                            {
                                // Missing SH flags read as false through Convert.ToBoolean(null).
                                ListDataGridLocal.Rows[indexItem].Cells[indexPort].Value = Convert.ToBoolean(strconfig);
                            }
                        }
                    }
                    for (int indexRow = 0; indexRow < 30; indexRow++)
                    {
                        ListDataGridLocal.Rows[8 + indexRow].Visible = indexRow < infoCountData[0];
                    }
                    // The loop runs 1..30 and uses indexColumn - 1, so columns 0..29 are shown
                    // only below the port count infoCountData[6].
                    for (int indexColumn = 1; indexColumn < 31; indexColumn++)
                    {
                        ListDataGridLocal.Columns[indexColumn - 1].Visible = indexColumn - 1 < infoCountData[6];
                    }
                    for (int indexRow = 0; indexRow < 30; indexRow++)
                    {
                        ListDataGridLocal.Rows[indexRow + 8].HeaderCell.Value = "ШС" + Convert.ToString(indexRow + 1) + " " + infoData.GetTypeSHText(indexRow);
                    }

                    // Grid 8: MIN and MAX go to row 0, columns 0 and 1.
                    ListDataGridLocal = ListDataGrid[8];
                    for (int indexLimit = 0; indexLimit < 1; indexLimit++)
                    {
                        NewDlgProgress.Update();
                        strGroupConfig = "LimitTehSH" + indexLimit.ToString();
                        for (int indexItem = 0; indexItem < 2; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение Уровней сработки техн. ШС");
                            strItemConfig = indexItem == 0 ? "MIN" : "MAX";
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            // Empty or missing text becomes "0" before Convert.ToInt32.
                            if (string.IsNullOrEmpty(strconfig))
                            {
                                strconfig = "0";
                            }
                            ListDataGridLocal.Rows[0].Cells[indexItem].Value = strconfig;
                            // A value above 25000 is replaced by the number 25000; smaller values
                            // stay as text.
                            if (Convert.ToInt32(strconfig, 10) > 25000)
                            {
                                ListDataGridLocal.Rows[0].Cells[indexItem].Value = 25000;
                            }
                        }
                    }

                    // Grid 9: KeyBoard0..KeyBoard4 flags for SH0..SH29. Missing keys read as
                    // false.
                    ListDataGridLocal = ListDataGrid[9];
                    for (int indexKeyBoard = 0; indexKeyBoard < 5; indexKeyBoard++)
                    {
                        NewDlgProgress.Update();
                        strGroupConfig = "KeyBoard" + indexKeyBoard.ToString();
                        for (int indexSH = 0; indexSH < 30; indexSH++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение Параметров Клавиатур");
                            strItemConfig = "SH" + indexSH.ToString();
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            ListDataGridLocal.Rows[indexSH].Cells[indexKeyBoard].Value = Convert.ToBoolean(strconfig);
                        }
                    }
                    for (int indexRow = 0; indexRow < 30; indexRow++)
                    {
                        ListDataGridLocal.Rows[indexRow].Visible = indexRow < infoCountData[0];
                    }
                    // Keyboard columns past infoCountData[5] are hidden; SH rows past the zone
                    // count are hidden and labelled as in grid 3.
                    for (int indexColumn = 0; indexColumn < 31; indexColumn++)
                    {
                        ListDataGridLocal.Columns[indexColumn].Visible = indexColumn < infoCountData[5];
                    }
                    for (int indexRow = 0; indexRow < 30; indexRow++)
                    {
                        ListDataGridLocal.Rows[indexRow].HeaderCell.Value = "ШС" + Convert.ToString(indexRow + 1) + " " + infoData.GetTypeSHText(indexRow);
                    }

                    // Without a GSM device, grids 10 and 11 are not touched and the bar jumps to
                    // its end.
                    if (infoData.IsCheckGSMDevice(Typ))
                    {
                        ListDataGridLocal = ListDataGrid[10];
                        for (int indexTelefon = 0; indexTelefon < 8; indexTelefon++)
                        {
                            // The per-phone management flag starts false and turns true below when
                            // a qualifying item is set.
                            State.bAllowManagementThroughGSM[indexTelefon] = false;
                            NewDlgProgress.Update();
                            strGroupConfig = "ParameterTelefNumer" + indexTelefon.ToString();
                            // The item count matches the save: 72, plus
                            // State.m_nOffsetCountSettingGSMV3 for GMV3Grand.
                            int countSetting = 72;
                            if (Typ == TypeDeviceGM.GMV3Grand)
                            {
                                countSetting += State.m_nOffsetCountSettingGSMV3;
                            }
                            for (int indexItem = 0; indexItem < countSetting; indexItem++)
                            {
                                progressTrackBarValue++;
                                cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                                cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение Параметров GSM");
                                strItemConfig = "item" + indexItem.ToString();
                                string strDefault = null;
                                string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                                // A non-empty item 0 becomes a Telefon built or reused the same
                                // way as Passport cells, through a TelefontEdit.
                                if ((indexItem == 0) && !string.IsNullOrEmpty(strconfig))
                                {
                                    TelefontEdit telefonEdit = ListDataGridLocal.EditingControl as TelefontEdit;
                                    if (telefonEdit == null)
                                    {
                                        telefonEdit = new TelefontEdit();
                                    }
                                    Telefon telefon = ListDataGridLocal.Rows[0].Cells[indexTelefon].Value as Telefon;
                                    if (telefon == null)
                                    {
                                        telefon = new Telefon(strconfig);
                                    }
                                    telefonEdit.SetupControls(telefon);
                                    telefon.Number = telefonEdit.GetUpdateText();
                                    ListDataGridLocal.Rows[0].Cells[indexTelefon].Value = telefon;
                                    ListDataGridLocal.UpdateCellValue(indexTelefon, indexItem);
                                }
                                else if ((indexItem >= 0) && (indexItem < 4))
                                {
                                    // Items 0..3 that are not a phone number are channel names.
                                    // The text is matched against every entry of
                                    // NameKanalDeviceAutamaticCall except the last, and no match
                                    // picks that last entry.
                                    string strKanal = DescriptionTypDevice.NameKanalDeviceAutamaticCall[DescriptionTypDevice.NameKanalDeviceAutamaticCall.Length - 1];
                                    for (int indexKanal = 0; indexKanal < DescriptionTypDevice.NameKanalDeviceAutamaticCall.Length - 1; indexKanal++)
                                    {
                                        if (strconfig == DescriptionTypDevice.NameKanalDeviceAutamaticCall[indexKanal])
                                        {
                                            strKanal = DescriptionTypDevice.NameKanalDeviceAutamaticCall[indexKanal];
                                            break;
                                        }
                                    }
                                    ListDataGridLocal.Rows[indexItem].Cells[indexTelefon].Value = strKanal;
                                }
                                else
                                {
                                    // The remaining items are flags. Empty or missing text is
                                    // false, and other text must parse as a bool.
                                    ListDataGridLocal.Rows[indexItem].Cells[indexTelefon].Value = !string.IsNullOrEmpty(strconfig) && Convert.ToBoolean(strconfig);
                                    // Any true item above index 40 +
                                    // State.m_nOffsetCountSettingGSMV3 sets the phone's
                                    // State.bAllowManagementThroughGSM entry.
                                    if ((indexItem > 40 + State.m_nOffsetCountSettingGSMV3) && !State.bAllowManagementThroughGSM[indexTelefon] && (bool)ListDataGridLocal.Rows[indexItem].Cells[indexTelefon].Value)
                                    {
                                        State.bAllowManagementThroughGSM[indexTelefon] = true;
                                    }
                                }
                            }
                        }

                        // Grid 11: only non-empty values overwrite the cell, so cells without a
                        // key keep their current text.
                        ListDataGridLocal = ListDataGrid[11];
                        NewDlgProgress.Update();
                        strGroupConfig = "externParameter";
                        int countExtern = 33;
                        if (Typ == TypeDeviceGM.GMV3Grand)
                        {
                            countExtern += State.m_nOffsetIndexDeviseGSMV3;
                        }
                        for (int indexItem = 0; indexItem < countExtern; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение расширенных Параметров GSM");
                            strItemConfig = "item" + indexItem.ToString();
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            if (!string.IsNullOrEmpty(strconfig))
                            {
                                ListDataGridLocal.Rows[indexItem].Cells[0].Value = strconfig;
                            }
                        }
                    }
                    else
                    {
                        // Without GSM the bar is set to its 5080 maximum directly.
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, 5080);
                    }

                    // The program version comes from CSettingProgramm, which ReadIniFileVersion
                    // fills from Version/Number. Calling that method first makes this check follow
                    // the file.
                    CCompareVersion versionProgramm = new CCompareVersion(CSettingProgramm.GetVersionProgramm());
                    CCompareVersion versionNameSH = new CCompareVersion("4.0.2.11");
                    if ((Typ == TypeDeviceGM.GMV3Grand) && (versionProgramm >= versionNameSH))
                    {
                        ListDataGridLocal = ListDataGrid[13];
                        NewDlgProgress.Update();
                        strGroupConfig = "externParameterNameSH";
                        int countNameSH = 31;
                        for (int indexItem = 0; indexItem < countNameSH; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение Имен ШС");
                            strItemConfig = "item" + indexItem.ToString();
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            if (!string.IsNullOrEmpty(strconfig))
                            {
                                ListDataGridLocal.Rows[indexItem].Cells[0].Value = strconfig;
                            }
                        }
                    }
                    cls_SystemInterfice.DialogForm(NewDlgProgress, WinSystem.SystemInterfice.StatusDialog.eClose, "", null, null, null);
                }
                else if ((Typ == TypeDeviceGM.GMApc) || (Typ == TypeDeviceGM.GMApcV2))
                {
                    // Apc read. There is no progress dialog, and a null first grid ends the method
                    // before any key is read.
                    int countSH = 0;
                    DataGridView ListDataGridLocal = ListDataGrid[0];
                    if (ListDataGridLocal == null)
                    {
                        return;
                    }
                    // Files with main build up to 1, build up to 1 and edition below 14 hold only
                    // 8 SH. Newer files hold 30 for GMApcV2 and 24 for GMApc, and this count
                    // limits every SH loop below.
                    if ((VersionFile.GetMainNumberBuid() <= 1) && (VersionFile.GetNumberBuid() <= 1) && (VersionFile.GetEdition() < 14))
                    {
                        countSH = 8;
                    }
                    else
                    {
                        countSH = Typ == TypeDeviceGM.GMApcV2 ? 30 : 24;
                    }
                    string strGroupConfig;
                    string strItemConfig;
                    for (int indexSH = 0; indexSH < countSH; indexSH++)
                    {
                        strGroupConfig = "SH" + indexSH.ToString();
                        for (int indexItem = 0; indexItem < 16; indexItem++)
                        {
                            // Same naming rule as the save: plain Item<n> keys for build up to 1
                            // and edition up to 6, otherwise Dev.NameSetingSHApc names.
                            if ((VersionFile.GetNumberBuid() <= 1) && (VersionFile.GetEdition() <= 6))
                            {
                                strItemConfig = "Item" + indexItem.ToString();
                            }
                            else
                            {
                                strItemConfig = Dev.NameSetingSHApc[indexItem];
                            }
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            // A missing type reads as "Охранный".
                            if (indexItem == 0)
                            {
                                if (string.IsNullOrEmpty(strconfig))
                                {
                                    strconfig = "Охранный";
                                }
                                ListDataGridLocal.Rows[indexItem].Cells[indexSH].Value = strconfig;
                            }
                            else if ((indexItem > 0) && (indexItem < 9))
                            {
                                // Items 1..8 are flags, and a missing key reads as false.
                                if (!string.IsNullOrEmpty(strconfig))
                                {
                                    ListDataGridLocal.Rows[indexItem].Cells[indexSH].Value = Convert.ToBoolean(strconfig);
                                }
                                else
                                {
                                    ListDataGridLocal.Rows[indexItem].Cells[indexSH].Value = false;
                                }
                            }
                            else if ((indexItem > 8) && (indexItem < 12))
                            {
                                // Items 9..11 are numbers, with empty text read as 0.
                                if (string.IsNullOrEmpty(strconfig))
                                {
                                    strconfig = "0";
                                }
                                ListDataGridLocal.Rows[indexItem].Cells[indexSH].Value = Convert.ToInt32(strconfig);
                                // Item 10 above 250 and item 11 above 2500 are replaced by the
                                // text "250" or "2500", while other values are stored as int.
                                if ((indexItem > 9) && (indexItem < 11))
                                {
                                    if (Convert.ToInt32(strconfig, 10) > 250)
                                    {
                                        ListDataGridLocal.Rows[indexItem].Cells[indexSH].Value = "250";
                                    }
                                }
                                else if ((indexItem == 11) && (Convert.ToInt32(strconfig, 10) > 2500))
                                {
                                    ListDataGridLocal.Rows[indexItem].Cells[indexSH].Value = "2500";
                                }
                            }
                            else if ((indexItem >= 12) && (indexItem <= 14))
                            {
                                // Items 12..14 are flags; item 15 is shown exactly as stored.
                                if (!string.IsNullOrEmpty(strconfig))
                                {
                                    ListDataGridLocal.Rows[indexItem].Cells[indexSH].Value = Convert.ToBoolean(strconfig);
                                }
                                else
                                {
                                    ListDataGridLocal.Rows[indexItem].Cells[indexSH].Value = false;
                                }
                            }
                            else if (indexItem == 15)
                            {
                                ListDataGridLocal.Rows[indexItem].Cells[indexSH].Value = strconfig;
                            }
                        }
                    }

                    // Grid 1: group flags for countSH SH, missing keys read as false.
                    ListDataGridLocal = ListDataGrid[1];
                    for (int indexGroup = 0; indexGroup < 4; indexGroup++)
                    {
                        strGroupConfig = "Group" + indexGroup.ToString();
                        for (int indexSH = 0; indexSH < countSH; indexSH++)
                        {
                            strItemConfig = "SH" + indexSH.ToString();
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            if (!string.IsNullOrEmpty(strconfig))
                            {
                                ListDataGridLocal.Rows[indexSH].Cells[indexGroup].Value = Convert.ToBoolean(strconfig);
                            }
                            else
                            {
                                ListDataGridLocal.Rows[indexSH].Cells[indexGroup].Value = false;
                            }
                        }
                    }

                    // Grid 2: three relays for GMApcV2 and two for GMApc, with the same
                    // Item/TypSH/SH key names as the save.
                    ListDataGridLocal = ListDataGrid[2];
                    int countRelay = Typ == TypeDeviceGM.GMApcV2 ? 3 : 2;
                    for (int indexRelay = 0; indexRelay < countRelay; indexRelay++)
                    {
                        strGroupConfig = "Relay" + indexRelay.ToString();
                        for (int indexItem = 0; indexItem < 4 + countSH; indexItem++)
                        {
                            if (indexItem < 3)
                            {
                                strItemConfig = "Item" + indexItem.ToString();
                            }
                            else if (indexItem == 3)
                            {
                                strItemConfig = "TypSH" + (indexItem - 3).ToString();
                            }
                            else
                            {
                                // As in the save, the SH keys are numbered from 1, so item 4 reads
                                // SH1.
                                strItemConfig = "SH" + (indexItem - 3).ToString();
                            }
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            // Items 1 and 2 are numbers: empty text becomes 0 and values above 250
                            // show as 250.
                            if ((indexItem > 0) && (indexItem < 3))
                            {
                                if (string.IsNullOrEmpty(strconfig))
                                {
                                    strconfig = "0";
                                }
                                ListDataGridLocal.Rows[indexItem].Cells[indexRelay].Value = Convert.ToInt32(strconfig);
                                if (Convert.ToInt32(strconfig) > 250)
                                {
                                    ListDataGridLocal.Rows[indexItem].Cells[indexRelay].Value = 250;
                                }
                            }
                            else if ((indexItem == 0) || (indexItem == 3))
                            {
                                // In items 0 and 3 a stored "0" is shown as an empty cell.
                                if (strconfig == "0")
                                {
                                    strconfig = "";
                                }
                                ListDataGridLocal.Rows[indexItem].Cells[indexRelay].Value = strconfig;
                                // The cell becomes read-only when TypSH0 is empty or any of these
                                // items is missing. For example, TypSH0 stored as "0" shows empty
                                // and locked, while Item0 stored as "0" stays editable.
                                if (((indexItem == 3) && (strconfig == "")) || (strconfig == null))
                                {
                                    ListDataGridLocal.Rows[indexItem].Cells[indexRelay].ReadOnly = true;
                                }
                            }
                            else if (!string.IsNullOrEmpty(strconfig))
                            {
                                ListDataGridLocal.Rows[indexItem].Cells[indexRelay].Value = Convert.ToBoolean(strconfig);
                            }
                            else
                            {
                                ListDataGridLocal.Rows[indexItem].Cells[indexRelay].Value = false;
                            }
                        }
                    }

                    // Grid 3: four keys for GMApc and three for GMApcV2, each with one Item0 value
                    // in row 0.
                    ListDataGridLocal = ListDataGrid[3];
                    int countKey = Typ == TypeDeviceGM.GMApcV2 ? 3 : 4;
                    for (int indexKey = 0; indexKey < countKey; indexKey++)
                    {
                        strGroupConfig = "Key" + indexKey.ToString();
                        strItemConfig = "Item0";
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        // Old key names are replaced by the entry at the same index in
                        // Dev.NameKey; the first match among eight wins.
                        for (int indexName = 0; indexName < 8; indexName++)
                        {
                            if (Dev.OldNameKey[indexName] == strconfig)
                            {
                                strconfig = Dev.NameKey[indexName];
                                break;
                            }
                        }
                        ListDataGridLocal.Rows[0].Cells[indexKey].Value = strconfig;
                    }

                    // Grid 4: TM keys for countSH columns, built through PassportEdit as in the
                    // Grand read.
                    ListDataGridLocal = ListDataGrid[4];
                    for (int indexSH = 0; indexSH < countSH; indexSH++)
                    {
                        strGroupConfig = "KeyTm" + indexSH.ToString();
                        for (int indexTM = 0; indexTM < 8; indexTM++)
                        {
                            strItemConfig = "TM" + indexTM.ToString();
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            if (!string.IsNullOrEmpty(strconfig))
                            {
                                PassportEdit passportEdit = ListDataGridLocal.EditingControl as PassportEdit;
                                if (passportEdit == null)
                                {
                                    passportEdit = new PassportEdit();
                                }
                                Passport passport = ListDataGridLocal.Rows[indexTM].Cells[indexSH].Value as Passport;
                                if (passport == null)
                                {
                                    passport = new Passport(strconfig);
                                }
                                passportEdit.SetupControls(passport);
                                passport.Number = passportEdit.GetUpdateText();
                                ListDataGridLocal.Rows[indexTM].Cells[indexSH].Value = passport;
                                ListDataGridLocal.UpdateCellValue(indexSH, indexTM);
                            }
                        }
                    }

                    // Grid 5: MIN and MAX of LimitTehSH0.
                    ListDataGridLocal = ListDataGrid[5];
                    for (int indexLimit = 0; indexLimit < 1; indexLimit++)
                    {
                        strGroupConfig = "LimitTehSH" + indexLimit.ToString();
                        for (int indexItem = 0; indexItem < 2; indexItem++)
                        {
                            strItemConfig = indexItem == 0 ? "MIN" : "MAX";
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            // Only an empty string is replaced by "0". A missing key leaves null
                            // in the cell, and Convert.ToInt32 turns that null into 0 for the cap
                            // test.
                            if (strconfig == "")
                            {
                                strconfig = "0";
                            }
                            ListDataGridLocal.Rows[0].Cells[indexItem].Value = strconfig;
                            if (Convert.ToInt32(strconfig, 10) > 25000)
                            {
                                ListDataGridLocal.Rows[0].Cells[indexItem].Value = 25000;
                            }
                        }
                    }
                }
                else if (Typ == TypeDeviceGM.GM125)
                {
                    // GM125 read. Every device, zone, sensor, relay and key is first reset to its
                    // not-used value, and only recognised names change it.
                    DataGridView ListDataGridLocal = ListDataGrid[0];
                    if (ListDataGridLocal == null)
                    {
                        return;
                    }
                    progressTrackBarValue = 0L;
                    WinSystem.SystemInterfice cls_SystemInterfice = new WinSystem.SystemInterfice();
                    WinSystem.DlgProgress NewDlgProgress = new WinSystem.DlgProgress();
                    // The read maximum is 5635; the save uses 5845.
                    NewDlgProgress.progressBar1.Maximum = 5635;
                    NewDlgProgress.Show();
                    NewDlgProgress.Update();

                    string strGroupConfig = "TypeDevice";
                    string strItemConfig;
                    for (int indexDevice = 0; indexDevice < 30; indexDevice++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение блоков в системе");
                        strItemConfig = "Item" + indexDevice.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        // Each slot starts as eNotUse and shows "Не используется" before its name
                        // is checked.
                        infoData.SetTypeDeviceInputLine125(indexDevice, TypeDeviceInputLineGM125.eNotUse);
                        ListDataGridLocal.Rows[indexDevice].Cells[0].Value = "Не используется";
                        // Only eKeyBoard and eAPS are recognised; any other name leaves the device
                        // unused.
                        if (strconfig == "eKeyBoard")
                        {
                            ListDataGridLocal.Rows[indexDevice].Cells[0].Value = "Клавиатура";
                            infoData.SetTypeDeviceInputLine125(indexDevice, TypeDeviceInputLineGM125.eKeyBoard);
                        }
                        else if (strconfig == "eAPS")
                        {
                            ListDataGridLocal.Rows[indexDevice].Cells[0].Value = "Блок Контролера";
                            infoData.SetTypeDeviceInputLine125(indexDevice, TypeDeviceInputLineGM125.eAPS);
                        }
                    }

                    strGroupConfig = "TypeZone";
                    bool bZoneState = false;
                    // Zone types go into device 0's ChecksZoneAndSensor object, matching where the
                    // save reads them from.
                    ChecksZoneAndSensor checksZone = infoData.GetChecksZoneSensor(0, out bZoneState);
                    for (int indexZone = 0; indexZone < 30; indexZone++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение типов зон");
                        strItemConfig = "TypeZone" + indexZone.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        // Each zone is reset to eNotUse; only eSecurity and eFire are recognised.
                        checksZone.SetTypeZone(indexZone, TypeZoneSecurityOrFireGM125.eNotUse);
                        if (strconfig == "eSecurity")
                        {
                            checksZone.SetTypeZone(indexZone, TypeZoneSecurityOrFireGM125.eSecurity);
                        }
                        else if (strconfig == "eFire")
                        {
                            checksZone.SetTypeZone(indexZone, TypeZoneSecurityOrFireGM125.eFire);
                        }
                    }

                    // Grid 1: one column per device (29) and one row per sensor (125), showing
                    // description.NameSensor texts.
                    DescriptionTypDevice description = new DescriptionTypDevice();
                    ListDataGridLocal = ListDataGrid[1];
                    for (int indexDevice = 0; indexDevice < 29; indexDevice++)
                    {
                        strGroupConfig = "SensorInDevice" + indexDevice.ToString();
                        NewDlgProgress.Update();
                        bool bState = false;
                        ChecksZoneAndSensor checksSensor = infoData.GetChecksZoneSensor(indexDevice, out bState);
                        for (int indexSensor = 0; indexSensor < 125; indexSensor++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение датчиков");
                            strItemConfig = "TypeSensor" + indexSensor.ToString();
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            checksSensor.SetCheckSenser(indexSensor, TypeSensorGM125.eNotUse);
                            // Entry 6 of NameSensor is the unused default. The recognised names
                            // use entries 0..5, and the order of the tests below differs from the
                            // index order.
                            ListDataGridLocal.Rows[indexSensor].Cells[indexDevice].Value = description.NameSensor[6];
                            if (strconfig == "eSmoky")
                            {
                                checksSensor.SetCheckSenser(indexSensor, TypeSensorGM125.eSmoky);
                                ListDataGridLocal.Rows[indexSensor].Cells[indexDevice].Value = description.NameSensor[0];
                            }
                            else if (strconfig == "eThermic")
                            {
                                checksSensor.SetCheckSenser(indexSensor, TypeSensorGM125.eThermic);
                                ListDataGridLocal.Rows[indexSensor].Cells[indexDevice].Value = description.NameSensor[2];
                            }
                            else if (strconfig == "eManual")
                            {
                                checksSensor.SetCheckSenser(indexSensor, TypeSensorGM125.eManual);
                                ListDataGridLocal.Rows[indexSensor].Cells[indexDevice].Value = description.NameSensor[1];
                            }
                            else if (strconfig == "eSMK")
                            {
                                checksSensor.SetCheckSenser(indexSensor, TypeSensorGM125.eSMK);
                                ListDataGridLocal.Rows[indexSensor].Cells[indexDevice].Value = description.NameSensor[3];
                            }
                            else if (strconfig == "eSecurity_Information")
                            {
                                checksSensor.SetCheckSenser(indexSensor, TypeSensorGM125.eSecurity_Information);
                                ListDataGridLocal.Rows[indexSensor].Cells[indexDevice].Value = description.NameSensor[4];
                            }
                            else if (strconfig == "eSecurity_Sound")
                            {
                                checksSensor.SetCheckSenser(indexSensor, TypeSensorGM125.eSecurity_Sound);
                                ListDataGridLocal.Rows[indexSensor].Cells[indexDevice].Value = description.NameSensor[5];
                            }
                        }
                    }

                    // ZoneInDevice must be read before SensorInZone, because the next loop reads
                    // sensor lists only for zones that are on.
                    for (int indexDevice = 0; indexDevice < 29; indexDevice++)
                    {
                        strGroupConfig = "ZoneInDevice" + indexDevice.ToString();
                        NewDlgProgress.Update();
                        bool bState = false;
                        ChecksZoneAndSensor checksSensor = infoData.GetChecksZoneSensor(indexDevice, out bState);
                        for (int indexZone = 0; indexZone < 30; indexZone++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение зон");
                            strItemConfig = "NumberZone" + indexZone.ToString();
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            // A missing zone value becomes 0, which turns the zone off.
                            // SetCheckZone receives false as its last argument.
                            if (string.IsNullOrEmpty(strconfig))
                            {
                                strconfig = "0";
                            }
                            checksSensor.SetCheckZone(indexZone, Convert.ToInt32(strconfig), false);
                        }
                    }

                    // Each list is parsed by cutting at each comma. For example, "1,0,1," gives
                    // sensors 0..2 the values 1, 0 and 1, and the loop stops when the text is used
                    // up.
                    for (int indexDevice = 0; indexDevice < 29; indexDevice++)
                    {
                        strGroupConfig = "SensorInZone" + indexDevice.ToString();
                        NewDlgProgress.Update();
                        bool bState = false;
                        ChecksZoneAndSensor checksSensor = infoData.GetChecksZoneSensor(indexDevice, out bState);
                        for (int indexZone = 0; indexZone < 30; indexZone++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Датчиков назначенных на зоны");
                            if (Convert.ToBoolean(checksSensor.GetCheckZone(indexZone)))
                            {
                                strItemConfig = "NumberSensor" + indexZone.ToString();
                                string strDefault = null;
                                string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                                int indexSensor = 0;
                                do
                                {
                                    // A missing key, or a list without a comma, makes IndexOf or
                                    // Substring throw, and the catch ends the read.
                                    int position = strconfig.IndexOf(",");
                                    checksSensor.SetSensorInZone(indexZone, indexSensor, Convert.ToInt32(strconfig.Substring(0, position)));
                                    // The value and its comma are removed from the front, so the
                                    // next pass starts at the next value.
                                    strconfig = strconfig.Remove(0, position + 1);
                                    indexSensor++;
                                } while (!string.IsNullOrEmpty(strconfig));
                            }
                        }
                    }

                    // Relay types are reset to m_Not_used. Only m_Fault, m_Technological,
                    // m_Firefighter, m_ProtectiveAlarm and m_Protective are recognised.
                    strGroupConfig = "Relay";
                    for (int indexRelay = 0; indexRelay < 90; indexRelay++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение типов реле");
                        strItemConfig = "TypeRelay" + indexRelay.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        infoData.SetTypeRelay(indexRelay, TypeRelayDevice.m_Not_used);
                        if (strconfig == "m_Fault")
                        {
                            infoData.SetTypeRelay(indexRelay, TypeRelayDevice.m_Fault);
                        }
                        else if (strconfig == "m_Technological")
                        {
                            infoData.SetTypeRelay(indexRelay, TypeRelayDevice.m_Technological);
                        }
                        else if (strconfig == "m_Firefighter")
                        {
                            infoData.SetTypeRelay(indexRelay, TypeRelayDevice.m_Firefighter);
                        }
                        else if (strconfig == "m_ProtectiveAlarm")
                        {
                            infoData.SetTypeRelay(indexRelay, TypeRelayDevice.m_ProtectiveAlarm);
                        }
                        else if (strconfig == "m_Protective")
                        {
                            infoData.SetTypeRelay(indexRelay, TypeRelayDevice.m_Protective);
                        }
                    }

                    // RelayInZone has to follow the relay types, because rows 8 and up are filled
                    // only for relays whose type was just set.
                    ListDataGridLocal = ListDataGrid[5];
                    strGroupConfig = "RelayInZone";
                    for (int indexRelay = 0; indexRelay < 90; indexRelay++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение зон назначенных на реле");
                        strItemConfig = "ZoneOnRelay" + indexRelay.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        int indexZone = 0;
                        do
                        {
                            // The empty check comes first, so a relay without a list reads nothing
                            // and its cells stay as they are.
                            if (string.IsNullOrEmpty(strconfig))
                            {
                                break;
                            }
                            int position = strconfig.IndexOf(",");
                            if (infoData.GetTypeRelay(indexRelay) != TypeRelayDevice.m_Not_used)
                            {
                                // A value of 1 checks row 8 + position and anything else clears
                                // it. For example, "1,0," sets row 8 to true and row 9 to false.
                                ListDataGridLocal.Rows[8 + indexZone].Cells[indexRelay].Value = Convert.ToInt32(strconfig.Substring(0, position)) == 1;
                            }
                            strconfig = strconfig.Remove(0, position + 1);
                            indexZone++;
                        } while (!string.IsNullOrEmpty(strconfig));
                    }

                    // Key types are reset to m_Not_used, and nine names are recognised.
                    strGroupConfig = "Key";
                    for (int indexKey = 0; indexKey < 120; indexKey++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение типов ключей");
                        strItemConfig = "TypeKey" + indexKey.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        infoData.SetTypeKey(indexKey, TypeKeyDevice.m_Not_used);
                        if (strconfig == "m_Fault")
                        {
                            infoData.SetTypeKey(indexKey, TypeKeyDevice.m_Fault);
                        }
                        else if (strconfig == "m_Technological")
                        {
                            infoData.SetTypeKey(indexKey, TypeKeyDevice.m_Technological);
                        }
                        else if (strconfig == "m_LightAlarm")
                        {
                            infoData.SetTypeKey(indexKey, TypeKeyDevice.m_LightAlarm);
                        }
                        else if (strconfig == "m_Siren_5m")
                        {
                            infoData.SetTypeKey(indexKey, TypeKeyDevice.m_Siren_5m);
                        }
                        else if (strconfig == "m_Siren_Const")
                        {
                            infoData.SetTypeKey(indexKey, TypeKeyDevice.m_Siren_Const);
                        }
                        else if (strconfig == "m_Exit_var1")
                        {
                            infoData.SetTypeKey(indexKey, TypeKeyDevice.m_Exit_var1);
                        }
                        else if (strconfig == "m_Exit_var2")
                        {
                            infoData.SetTypeKey(indexKey, TypeKeyDevice.m_Exit_var2);
                        }
                        else if (strconfig == "m_Voice_Messaging")
                        {
                            infoData.SetTypeKey(indexKey, TypeKeyDevice.m_Voice_Messaging);
                        }
                        else if (strconfig == "m_Voice_Messaging_5m")
                        {
                            infoData.SetTypeKey(indexKey, TypeKeyDevice.m_Voice_Messaging_5m);
                        }
                    }

                    // KeyInZone uses the same parsing as RelayInZone, into rows 10 and up of grid
                    // 6, and only for keys whose type is set.
                    ListDataGridLocal = ListDataGrid[6];
                    strGroupConfig = "KeyInZone";
                    for (int indexKey = 0; indexKey < 120; indexKey++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение зон назначенных на ключи");
                        strItemConfig = "ZoneOnKey" + indexKey.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        int indexZone = 0;
                        do
                        {
                            if (string.IsNullOrEmpty(strconfig))
                            {
                                break;
                            }
                            int position = strconfig.IndexOf(",");
                            if (infoData.GetTypeKey(indexKey) != TypeKeyDevice.m_Not_used)
                            {
                                ListDataGridLocal.Rows[10 + indexZone].Cells[indexKey].Value = Convert.ToInt32(strconfig.Substring(0, position)) == 1;
                            }
                            strconfig = strconfig.Remove(0, position + 1);
                            indexZone++;
                        } while (!string.IsNullOrEmpty(strconfig));
                    }
                    cls_SystemInterfice.DialogForm(NewDlgProgress, WinSystem.SystemInterfice.StatusDialog.eClose, "", null, null, null);
                }
                else if ((Typ == TypeDeviceGM.GMV2_PU) || (Typ == TypeDeviceGM.GMV3_PU))
                {
                    // PU read. It starts from the unit number, and a file without one is rejected
                    // before any grid is changed.
                    DataGridView ListDataGridLocal = ListDataGrid[0];
                    if (ListDataGridLocal == null)
                    {
                        return;
                    }
                    progressTrackBarValue = 0L;
                    WinSystem.SystemInterfice cls_SystemInterfice = new WinSystem.SystemInterfice();
                    WinSystem.DlgProgress NewDlgProgress = new WinSystem.DlgProgress();
                    NewDlgProgress.progressBar1.Maximum = 171;
                    NewDlgProgress.Show();
                    NewDlgProgress.Update();

                    string strGroupConfig = "AddressDevice";
                    progressTrackBarValue++;
                    NewDlgProgress.Update();
                    cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                    cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение номера блока");
                    string strItemConfig = "Number";
                    string strNumberDefault = null;
                    string strNumber = ini.ReadString(strGroupConfig, strItemConfig, strNumberDefault);
                    // An empty or missing number shows a message, closes the dialog and returns,
                    // so nothing else is read.
                    if (string.IsNullOrEmpty(strNumber))
                    {
                        MessageBox.Show("Файл пустой или поврежден", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        cls_SystemInterfice.DialogForm(NewDlgProgress, WinSystem.SystemInterfice.StatusDialog.eClose, "", null, null, null);
                        return;
                    }
                    // Numbers outside 0..31 show as 0; non-numeric text throws.
                    if ((Convert.ToInt32(strNumber) < 0) || (Convert.ToInt32(strNumber) > 31))
                    {
                        strNumber = "0";
                    }
                    ListDataGridLocal.Rows[0].Cells[0].Value = strNumber;

                    // These counts come from the TypeDevice names and size the relay and key
                    // columns through infoCountData.
                    int countBUPU = 0;
                    int countBUPURIP = 0;
                    int countRelay = 0;
                    int countKey = 0;
                    ListDataGridLocal = ListDataGrid[1];
                    strGroupConfig = "TypeDevice";
                    for (int indexDevice = 0; indexDevice < 32; indexDevice++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение блоков в системе");
                        strItemConfig = "Item" + indexDevice.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        TypeDeviceInputLineGMPU typeDevice = TypeDeviceInputLineGMPU.eNotUse;
                        // Unrecognised names use the last entry of NameTypeDevicePU and stay
                        // eNotUse.
                        int indexName = DescriptionTypDevice.NameTypeDevicePU.Length - 1;
                        if (strconfig == "eKeyBoard")
                        {
                            typeDevice = TypeDeviceInputLineGMPU.eKeyBoard;
                            indexName = 0;
                        }
                        else if (strconfig == "eBUPURIP")
                        {
                            typeDevice = TypeDeviceInputLineGMPU.eBUPURIP;
                            // Main-block types create both key and relay lists for the slot, eKey
                            // only a key list, and eRelay only a relay list.
                            infoData.InitTypeKeyForDevice(indexDevice, typeDevice);
                            infoData.InitTypeRelayForDevice(indexDevice, typeDevice);
                            indexName = 1;
                            countBUPURIP++;
                        }
                        else if (strconfig == "eBUPURIPRM")
                        {
                            typeDevice = TypeDeviceInputLineGMPU.eBUPURIPRM;
                            infoData.InitTypeKeyForDevice(indexDevice, typeDevice);
                            infoData.InitTypeRelayForDevice(indexDevice, typeDevice);
                            indexName = 1;
                            countBUPURIP++;
                        }
                        else if (strconfig == "eBUPURIPRM8")
                        {
                            typeDevice = TypeDeviceInputLineGMPU.eBUPURIPRM8;
                            infoData.InitTypeKeyForDevice(indexDevice, typeDevice);
                            infoData.InitTypeRelayForDevice(indexDevice, typeDevice);
                            indexName = 1;
                            countBUPURIP++;
                        }
                        else if (strconfig == "eBUPURIPRM16")
                        {
                            typeDevice = TypeDeviceInputLineGMPU.eBUPURIPRM16;
                            infoData.InitTypeKeyForDevice(indexDevice, typeDevice);
                            infoData.InitTypeRelayForDevice(indexDevice, typeDevice);
                            indexName = 1;
                            countBUPURIP++;
                        }
                        else if (strconfig == "eBUPU")
                        {
                            typeDevice = TypeDeviceInputLineGMPU.eBUPU;
                            infoData.InitTypeKeyForDevice(indexDevice, typeDevice);
                            infoData.InitTypeRelayForDevice(indexDevice, typeDevice);
                            indexName = 2;
                            countBUPU++;
                        }
                        else if (strconfig == "eKey")
                        {
                            typeDevice = TypeDeviceInputLineGMPU.eKey;
                            infoData.InitTypeKeyForDevice(indexDevice, typeDevice);
                            indexName = 3;
                            countKey++;
                        }
                        else if (strconfig == "eRelay")
                        {
                            typeDevice = TypeDeviceInputLineGMPU.eRelay;
                            infoData.InitTypeRelayForDevice(indexDevice, typeDevice);
                            indexName = 4;
                            countRelay++;
                        }
                        else if (strconfig == "eGSMModule")
                        {
                            typeDevice = TypeDeviceInputLineGMPU.eGSMModule;
                            indexName = 5;
                        }
                        else if (strconfig == "eCALAN")
                        {
                            typeDevice = TypeDeviceInputLineGMPU.eCALAN;
                            indexName = 6;
                        }
                        // The type is stored even when it is eNotUse, replacing whatever the slot
                        // held.
                        infoData.SetTypeDeviceInputLinePU(indexDevice, typeDevice);
                        ListDataGridLocal.Rows[indexDevice].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[indexName];
                    }
                    // [2] is 1 per BUPU plus 3 per BUPURIP variant, [4] is 4 per such block plus 8
                    // per key device, and [3] is 8 per relay device.
                    infoCountData[2] = countBUPU + countBUPURIP * 3;
                    infoCountData[4] = (countBUPU + countBUPURIP) * 4;
                    infoCountData[3] = countRelay * 8;
                    infoCountData[4] += countKey * 8;

                    // Grid 2: each module name is matched against NameRelayModule entries 0..2;
                    // anything else shows entry 3.
                    int countModule4 = 0;
                    int countModule8 = 0;
                    int countModule16 = 0;
                    strGroupConfig = "TypePM";
                    ListDataGridLocal = ListDataGrid[2];
                    for (int indexModule = 0; indexModule < 8; indexModule++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение типов реле");
                        strItemConfig = "Item" + indexModule.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        if (strconfig == DescriptionTypDevice.NameRelayModule[0])
                        {
                            strconfig = DescriptionTypDevice.NameRelayModule[0];
                            countModule4++;
                        }
                        else if (strconfig == DescriptionTypDevice.NameRelayModule[1])
                        {
                            strconfig = DescriptionTypDevice.NameRelayModule[1];
                            countModule8++;
                        }
                        else if (strconfig == DescriptionTypDevice.NameRelayModule[2])
                        {
                            strconfig = DescriptionTypDevice.NameRelayModule[2];
                            countModule16++;
                        }
                        else
                        {
                            strconfig = DescriptionTypDevice.NameRelayModule[3];
                        }
                        ListDataGridLocal.Rows[indexModule].Cells[0].Value = strconfig;
                    }
                    // Modules add 4, 8 or 16 relays. For example, one BUPURIP, one 8-relay module
                    // and one relay device give [2] = 11, [3] = 8 and [1] = 19.
                    infoCountData[2] += countModule4 * 4 + countModule8 * 8 + countModule16 * 16;
                    infoCountData[1] = infoCountData[2] + infoCountData[3];
                    // The relay total is capped at 35 and the key total at 36, the column counts
                    // of the relay and key grids.
                    if (infoCountData[1] > 35)
                    {
                        infoCountData[1] = 35;
                    }
                    if (infoCountData[4] > 36)
                    {
                        infoCountData[4] = 36;
                    }

                    // Grid 3: eight TM values in column 0, built through PassportEdit. The cells
                    // here are not refreshed with UpdateCellValue.
                    ListDataGridLocal = ListDataGrid[3];
                    NewDlgProgress.Update();
                    strGroupConfig = "KeyTm";
                    for (int indexTM = 0; indexTM < 8; indexTM++)
                    {
                        progressTrackBarValue++;
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение Ключей Touch Memory");
                        strItemConfig = "TM" + indexTM.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        if (!string.IsNullOrEmpty(strconfig))
                        {
                            PassportEdit passportEdit = ListDataGridLocal.EditingControl as PassportEdit;
                            if (passportEdit == null)
                            {
                                passportEdit = new PassportEdit();
                            }
                            Passport passport = ListDataGridLocal.Rows[indexTM].Cells[0].Value as Passport;
                            if (passport == null)
                            {
                                passport = new Passport(strconfig);
                            }
                            passportEdit.SetupControls(passport);
                            passport.Number = passportEdit.GetUpdateText();
                            ListDataGridLocal.Rows[indexTM].Cells[0].Value = passport;
                        }
                    }

                    // The PU relay walk starts at device slot 1. Otherwise it works like the Grand
                    // walk: the first column uses slot 1's list, and later columns move to the
                    // next slot with relays.
                    int indexDeviceRelay = 1;
                    int lastRelayIndex = 0;
                    int currentRelay = 0;
                    CInfoAboutRelay infoRelay = null;
                    NewDlgProgress.Update();
                    strGroupConfig = "Relay";
                    for (int indexRelay = 0; indexRelay < 35; indexRelay++)
                    {
                        // Past slot 31 the walk sets -1, and the remaining relay types go only to
                        // infoData.SetTypeRelay.
                        if (currentRelay > lastRelayIndex)
                        {
                            currentRelay = 0;
                            do
                            {
                                indexDeviceRelay++;
                                if (32 <= indexDeviceRelay)
                                {
                                    lastRelayIndex = -1;
                                    break;
                                }
                                infoRelay = infoData.GetTypeRelayForDevice(indexDeviceRelay);
                                lastRelayIndex = infoRelay.Count() - 1;
                            } while (lastRelayIndex == -1);
                        }
                        else
                        {
                            infoRelay = infoData.GetTypeRelayForDevice(indexDeviceRelay);
                            lastRelayIndex = infoRelay.Count() - 1;
                        }
                        progressTrackBarValue++;
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение типов реле");
                        strItemConfig = "TypeRelay" + indexRelay.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        // Unrecognised names are m_Not_used; five names are known.
                        TypeRelayDevice typeRelay = TypeRelayDevice.m_Not_used;
                        if (strconfig == "m_Attention")
                        {
                            typeRelay = TypeRelayDevice.m_Attention;
                        }
                        else if (strconfig == "m_Fire")
                        {
                            typeRelay = TypeRelayDevice.m_Fire;
                        }
                        else if (strconfig == "m_Start")
                        {
                            typeRelay = TypeRelayDevice.m_Start;
                        }
                        else if (strconfig == "m_Starting")
                        {
                            typeRelay = TypeRelayDevice.m_Starting;
                        }
                        else if (strconfig == "m_Fault")
                        {
                            typeRelay = TypeRelayDevice.m_Fault;
                        }
                        if (lastRelayIndex != -1)
                        {
                            infoRelay.Get(currentRelay).Relay = typeRelay;
                        }
                        infoData.SetTypeRelay(indexRelay, typeRelay);
                        currentRelay++;
                    }

                    // The settings pass repeats the walk from slot 1, so each SettingRelay<n>
                    // lands on the same parameter object as TypeRelay<n> above.
                    ListDataGridLocal = ListDataGrid[4];
                    indexDeviceRelay = 1;
                    lastRelayIndex = 0;
                    currentRelay = 0;
                    NewDlgProgress.Update();
                    for (int indexRelay = 0; indexRelay < 35; indexRelay++)
                    {
                        if (currentRelay > lastRelayIndex)
                        {
                            currentRelay = 0;
                            do
                            {
                                indexDeviceRelay++;
                                if (32 <= indexDeviceRelay)
                                {
                                    lastRelayIndex = -1;
                                    break;
                                }
                                infoRelay = infoData.GetTypeRelayForDevice(indexDeviceRelay);
                                lastRelayIndex = infoRelay.Count() - 1;
                            } while (lastRelayIndex == -1);
                        }
                        else
                        {
                            infoRelay = infoData.GetTypeRelayForDevice(indexDeviceRelay);
                            lastRelayIndex = infoRelay.Count() - 1;
                        }
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение настроек для реле");
                        strGroupConfig = "SettingRelay" + indexRelay.ToString();
                        strItemConfig = "UpCommand";
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        // UpCommand fills row 7 and the parameter's bUpLevel; a missing key reads
                        // as false.
                        ListDataGridLocal.Rows[7].Cells[indexRelay].Value = Convert.ToBoolean(strconfig);
                        if (lastRelayIndex != -1)
                        {
                            infoRelay.Get(currentRelay).bUpLevel = Convert.ToBoolean(strconfig);
                        }
                        for (int indexDelay = 0; indexDelay < 2; indexDelay++)
                        {
                            progressTrackBarValue++;
                            strItemConfig = "Delay" + indexDelay.ToString();
                            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            // Delays default to 0 when missing. Delay0 sets uDelay and Delay1 sets
                            // uValue.
                            if (string.IsNullOrEmpty(strconfig))
                            {
                                strconfig = "0";
                            }
                            ListDataGridLocal.Rows[8 + indexDelay].Cells[indexRelay].Value = Convert.ToInt32(strconfig);
                            if (lastRelayIndex != -1)
                            {
                                ParameterRelay parameterRelay = infoRelay.Get(currentRelay);
                                if (indexDelay == 0)
                                {
                                    parameterRelay.uDelay = (uint)Convert.ToInt32(strconfig);
                                }
                                else if (indexDelay == 1)
                                {
                                    parameterRelay.uValue = (uint)Convert.ToInt32(strconfig);
                                }
                            }
                        }
                        // StateZoneRelay0..7 fill rows State.usOffsetForShReleayPU + 0..7 and
                        // CheckZone[0..7].
                        for (int indexZone = 0; indexZone < 8; indexZone++)
                        {
                            progressTrackBarValue++;
                            strItemConfig = "StateZoneRelay" + indexZone.ToString();
                            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            ListDataGridLocal.Rows[State.usOffsetForShReleayPU + indexZone].Cells[indexRelay].Value = Convert.ToBoolean(strconfig);
                            if (lastRelayIndex != -1)
                            {
                                infoRelay.Get(currentRelay).CheckZone[indexZone] = Convert.ToInt32(Convert.ToBoolean(strconfig));
                            }
                        }
                        currentRelay++;
                    }

                    // The key walk for PU also starts at slot 1 and matches fourteen type names;
                    // the settings pass below repeats it.
                    CInfoAboutKey infoKey = null;
                    int indexDeviceKey = 1;
                    int lastKeyIndex = 0;
                    int currentKey = 0;
                    NewDlgProgress.Update();
                    strGroupConfig = "Key";
                    for (int indexKey = 0; indexKey < 36; indexKey++)
                    {
                        if (currentKey > lastKeyIndex)
                        {
                            currentKey = 0;
                            do
                            {
                                indexDeviceKey++;
                                if (32 <= indexDeviceKey)
                                {
                                    lastKeyIndex = -1;
                                    break;
                                }
                                infoKey = infoData.GetTypeKeyForDevice(indexDeviceKey);
                                lastKeyIndex = infoKey.Count() - 1;
                            } while (lastKeyIndex == -1);
                        }
                        else
                        {
                            infoKey = infoData.GetTypeKeyForDevice(indexDeviceKey);
                            lastKeyIndex = infoKey.Count() - 1;
                        }
                        progressTrackBarValue++;
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение типов ключей");
                        strItemConfig = "TypeKey" + indexKey.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        TypeKeyDevice typeKey = TypeKeyDevice.m_Not_used;
                        if (strconfig == "m_Siren_Const")
                        {
                            typeKey = TypeKeyDevice.m_Siren_Const;
                        }
                        else if (strconfig == "m_Siren_5m")
                        {
                            typeKey = TypeKeyDevice.m_Siren_5m;
                        }
                        else if (strconfig == "m_Voice_Messaging")
                        {
                            typeKey = TypeKeyDevice.m_Voice_Messaging;
                        }
                        else if (strconfig == "m_Voice_Messaging_5m")
                        {
                            typeKey = TypeKeyDevice.m_Voice_Messaging_5m;
                        }
                        else if (strconfig == "m_Attention")
                        {
                            typeKey = TypeKeyDevice.m_Attention;
                        }
                        else if (strconfig == "m_Fire")
                        {
                            typeKey = TypeKeyDevice.m_Fire;
                        }
                        else if (strconfig == "m_Start")
                        {
                            typeKey = TypeKeyDevice.m_Start;
                        }
                        else if (strconfig == "m_Starting")
                        {
                            typeKey = TypeKeyDevice.m_Starting;
                        }
                        else if (strconfig == "m_AutomationOff")
                        {
                            typeKey = TypeKeyDevice.m_AutomationOff;
                        }
                        else if (strconfig == "m_GoAway")
                        {
                            typeKey = TypeKeyDevice.m_GoAway;
                        }
                        else if (strconfig == "m_NoCome")
                        {
                            typeKey = TypeKeyDevice.m_NoCome;
                        }
                        else if (strconfig == "m_Exit_var1")
                        {
                            typeKey = TypeKeyDevice.m_Exit_var1;
                        }
                        else if (strconfig == "m_Exit_var2")
                        {
                            typeKey = TypeKeyDevice.m_Exit_var2;
                        }
                        else if (strconfig == "m_Fault")
                        {
                            typeKey = TypeKeyDevice.m_Fault;
                        }
                        if (lastKeyIndex != -1)
                        {
                            infoKey.Get(currentKey).Key = typeKey;
                        }
                        infoData.SetTypeKey(indexKey, typeKey);
                        currentKey++;
                    }

                    // Grid 5: UpCommand into row 16 and StateZoneKey0..7 into rows
                    // State.usOffsetForShKeyPU + 0..7, plus the parameter object when one is
                    // assigned.
                    ListDataGridLocal = ListDataGrid[5];
                    indexDeviceKey = 1;
                    lastKeyIndex = 0;
                    currentKey = 0;
                    NewDlgProgress.Update();
                    for (int indexKey = 0; indexKey < 36; indexKey++)
                    {
                        if (currentKey > lastKeyIndex)
                        {
                            currentKey = 0;
                            do
                            {
                                indexDeviceKey++;
                                if (32 <= indexDeviceKey)
                                {
                                    lastKeyIndex = -1;
                                    break;
                                }
                                infoKey = infoData.GetTypeKeyForDevice(indexDeviceKey);
                                lastKeyIndex = infoKey.Count() - 1;
                            } while (lastKeyIndex == -1);
                        }
                        else
                        {
                            infoKey = infoData.GetTypeKeyForDevice(indexDeviceKey);
                            lastKeyIndex = infoKey.Count() - 1;
                        }
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Сохранение настроек для ключей");
                        strGroupConfig = "SettingKey" + indexKey.ToString();
                        strItemConfig = "UpCommand";
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        ListDataGridLocal.Rows[16].Cells[indexKey].Value = Convert.ToBoolean(strconfig);
                        if (lastKeyIndex != -1)
                        {
                            infoKey.Get(currentKey).bUpLevel = Convert.ToBoolean(strconfig);
                        }
                        for (int indexZone = 0; indexZone < 8; indexZone++)
                        {
                            progressTrackBarValue++;
                            strItemConfig = "StateZoneKey" + indexZone.ToString();
                            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            ListDataGridLocal.Rows[State.usOffsetForShKeyPU + indexZone].Cells[indexKey].Value = Convert.ToBoolean(strconfig);
                            if (lastKeyIndex != -1)
                            {
                                infoKey.Get(currentKey).CheckZone[indexZone] = Convert.ToInt32(Convert.ToBoolean(strconfig));
                            }
                        }
                        currentKey++;
                    }

                    // GMV3_PU only: grid 9 holds group flags DV0..DV7, and grid 10 holds device
                    // names when the program version is at least 1.1.1.10.
                    if (Typ == TypeDeviceGM.GMV3_PU)
                    {
                        ListDataGridLocal = ListDataGrid[9];
                        for (int indexGroup = 0; indexGroup < 4; indexGroup++)
                        {
                            NewDlgProgress.Update();
                            strGroupConfig = "Group" + indexGroup.ToString();
                            for (int indexDevice = 0; indexDevice < 8; indexDevice++)
                            {
                                progressTrackBarValue++;
                                cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                                cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение Разделов");
                                string strDefault = null;
                                strItemConfig = "DV" + indexDevice.ToString();
                                string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                                ListDataGridLocal.Rows[indexDevice].Cells[indexGroup].Value = Convert.ToBoolean(strconfig);
                            }
                        }
                        CCompareVersion versionProgramm = new CCompareVersion(CSettingProgramm.GetVersionProgramm());
                        CCompareVersion versionNameDevice = new CCompareVersion("1.1.1.10");
                        if (versionProgramm >= versionNameDevice)
                        {
                            ListDataGridLocal = ListDataGrid[10];
                            strGroupConfig = "NeuelistDV";
                            for (int indexRow = 0; indexRow < ListDataGridLocal.RowCount; indexRow++)
                            {
                                NewDlgProgress.Update();
                                progressTrackBarValue++;
                                cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                                cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение Имен Устройств");
                                string strDefault = null;
                                strItemConfig = "DVSH" + indexRow.ToString();
                                string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                                // A missing name shows as an empty cell rather than null.
                                ListDataGridLocal.Rows[indexRow].Cells[0].Value = string.IsNullOrEmpty(strconfig) ? "" : strconfig;
                            }
                        }
                    }

                    // PU GSM: 28 items per phone in grid 7 and 33 externParameter items in grid 8,
                    // read like the Grand GSM sections.
                    if (infoData.IsCheckGSMDevice(Typ))
                    {
                        ListDataGridLocal = ListDataGrid[7];
                        for (int indexTelefon = 0; indexTelefon < 8; indexTelefon++)
                        {
                            State.bAllowManagementThroughGSM[indexTelefon] = false;
                            NewDlgProgress.Update();
                            strGroupConfig = "ParameterTelefNumer" + indexTelefon.ToString();
                            for (int indexItem = 0; indexItem < 28; indexItem++)
                            {
                                progressTrackBarValue++;
                                cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                                cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение Параметров GSM");
                                strItemConfig = "item" + indexItem.ToString();
                                string strDefault = null;
                                string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                                if ((indexItem == 0) && !string.IsNullOrEmpty(strconfig))
                                {
                                    TelefontEdit telefonEdit = ListDataGridLocal.EditingControl as TelefontEdit;
                                    if (telefonEdit == null)
                                    {
                                        telefonEdit = new TelefontEdit();
                                    }
                                    Telefon telefon = ListDataGridLocal.Rows[0].Cells[indexTelefon].Value as Telefon;
                                    if (telefon == null)
                                    {
                                        telefon = new Telefon(strconfig);
                                    }
                                    telefonEdit.SetupControls(telefon);
                                    telefon.Number = telefonEdit.GetUpdateText();
                                    ListDataGridLocal.Rows[0].Cells[indexTelefon].Value = telefon;
                                    ListDataGridLocal.UpdateCellValue(indexTelefon, indexItem);
                                }
                                else if ((indexItem >= 0) && (indexItem < 4))
                                {
                                    string strKanal = DescriptionTypDevice.NameKanalDeviceAutamaticCall[DescriptionTypDevice.NameKanalDeviceAutamaticCall.Length - 1];
                                    for (int indexKanal = 0; indexKanal < DescriptionTypDevice.NameKanalDeviceAutamaticCall.Length - 1; indexKanal++)
                                    {
                                        if (strconfig == DescriptionTypDevice.NameKanalDeviceAutamaticCall[indexKanal])
                                        {
                                            strKanal = DescriptionTypDevice.NameKanalDeviceAutamaticCall[indexKanal];
                                            break;
                                        }
                                    }
                                    ListDataGridLocal.Rows[indexItem].Cells[indexTelefon].Value = strKanal;
                                }
                                else
                                {
                                    ListDataGridLocal.Rows[indexItem].Cells[indexTelefon].Value = !string.IsNullOrEmpty(strconfig) && Convert.ToBoolean(strconfig);
                                    // For PU, any true flag above item 18 sets the phone's
                                    // management flag.
                                    if ((indexItem > 18) && !State.bAllowManagementThroughGSM[indexTelefon] && (bool)ListDataGridLocal.Rows[indexItem].Cells[indexTelefon].Value)
                                    {
                                        State.bAllowManagementThroughGSM[indexTelefon] = true;
                                    }
                                }
                            }
                        }

                        ListDataGridLocal = ListDataGrid[8];
                        NewDlgProgress.Update();
                        strGroupConfig = "externParameter";
                        for (int indexItem = 0; indexItem < 33; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение расширенных Параметров GSM");
                            strItemConfig = "item" + indexItem.ToString();
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            if (!string.IsNullOrEmpty(strconfig))
                            {
                                ListDataGridLocal.Rows[indexItem].Cells[0].Value = strconfig;
                            }
                        }
                    }
                    else
                    {
                        // Without GSM the bar is set to 5080 directly.
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, 5080);
                    }
                    cls_SystemInterfice.DialogForm(NewDlgProgress, WinSystem.SystemInterfice.StatusDialog.eClose, "", null, null, null);
                }
                else if ((Typ == TypeDeviceGM.GMV2Mag) || (Typ == TypeDeviceGM.GMV3Mag))
                {
                    // Mag read. Grid 1 holds the in-line devices and grid 0 the out-line devices,
                    // and grid 1 is the one checked for null.
                    DescriptionTypDevice description = new DescriptionTypDevice();
                    DataGridView ListDataGridLocal = ListDataGrid[1];
                    if (ListDataGridLocal == null)
                    {
                        return;
                    }
                    progressTrackBarValue = 0L;
                    WinSystem.SystemInterfice cls_SystemInterfice = new WinSystem.SystemInterfice();
                    WinSystem.DlgProgress NewDlgProgress = new WinSystem.DlgProgress();
                    NewDlgProgress.progressBar1.Maximum = 171;
                    NewDlgProgress.Show();
                    NewDlgProgress.Update();

                    // Reused for both lines. The in-line counts are added to infoCountData[7] and
                    // [8], then reset before the out-line loop.
                    int countKey = 0;
                    int countRelay = 0;
                    string strGroupConfig = "TypeDeviceInLine";
                    string strItemConfig;
                    for (int indexDevice = 0; indexDevice < 30; indexDevice++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение блоков в системе");
                        strItemConfig = "Item" + indexDevice.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        TypeDeviceInputLineGMMAG typeDevice = TypeDeviceInputLineGMMAG.eNotUse;
                        TypeMAGLine typeLine = TypeMAGLine.eUndefined;
                        // Unrecognised names show the last NameTypeDeviceMAG entry and stay
                        // eNotUse.
                        int indexName = description.NameTypeDeviceMAG.Length - 1;
                        if (strconfig == "eBUPURIP")
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.eBUPURIP;
                            indexName = 1;
                        }
                        else if (strconfig == "eBUPU")
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.eBUPU;
                            indexName = 2;
                        }
                        else if (strconfig == "eKey")
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.eKey;
                            typeLine = TypeMAGLine.eExternalLine;
                            // In-line key and relay devices use slots 32 + index with
                            // eExternalLine, which puts them in slots 32..61 of the per-device
                            // walks.
                            infoData.InitTypeKeyForDevice(32 + indexDevice, typeDevice, typeLine);
                            indexName = 3;
                            countKey++;
                        }
                        else if (strconfig == "eRelay")
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.eRelay;
                            typeLine = TypeMAGLine.eExternalLine;
                            infoData.InitTypeRelayForDevice(32 + indexDevice, typeDevice, typeLine);
                            indexName = 4;
                            countRelay++;
                        }
                        else if (strconfig == "eGSMModule")
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.eGSMModule;
                            indexName = 5;
                        }
                        else if (strconfig == "eGrandMag")
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.eGrandMag;
                            indexName = 6;
                        }
                        else if ((strconfig == "eCALAN") && (Typ == TypeDeviceGM.GMV3Mag))
                        {
                            // eCALAN, ePU and the two keyboard names are accepted only for
                            // GMV3Mag; for GMV2Mag they stay unused.
                            typeDevice = TypeDeviceInputLineGMMAG.eCALAN;
                            indexName = 7;
                        }
                        else if ((strconfig == "ePU") && (Typ == TypeDeviceGM.GMV3Mag))
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.ePU;
                            indexName = 8;
                        }
                        else if ((strconfig == "eKeyBoardGM") && (Typ == TypeDeviceGM.GMV3Mag))
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.eKeyBoardGM;
                            indexName = 9;
                        }
                        else if ((strconfig == "eKeyBoardPU") && (Typ == TypeDeviceGM.GMV3Mag))
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.eKeyBoardPU;
                            indexName = 10;
                        }
                        infoData.SetTypeDeviceInputInLineMAG(indexDevice, typeDevice);
                        ListDataGridLocal.Rows[indexDevice].Cells[0].Value = description.NameTypeDeviceMAG[indexName];
                    }
                    // The in-line relay and key counts are added to whatever values the caller put
                    // into [7] and [8].
                    infoCountData[7] += countRelay * 8;
                    infoCountData[8] += countKey * 8;
                    countKey = countRelay = 0;

                    // Out-line devices use slots 0..31 with eOutLine.
                    ListDataGridLocal = ListDataGrid[0];
                    strGroupConfig = "TypeDeviceOutLine";
                    for (int indexDevice = 0; indexDevice < 32; indexDevice++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение блоков в системе");
                        strItemConfig = "Item" + indexDevice.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        TypeDeviceInputLineGMMAG typeDevice = TypeDeviceInputLineGMMAG.eNotUse;
                        TypeMAGLine typeLine = TypeMAGLine.eUndefined;
                        int indexName = description.NameTypeDeviceMAG.Length - 1;
                        // eMag is the main block. It sets up the lists of slot 0 whatever its
                        // position, and warns when it is not in position 0.
                        if (strconfig == "eMag")
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.eMag;
                            infoData.InitTypeRelayForDevice(0, typeDevice, typeLine);
                            infoData.InitTypeKeyForDevice(0, typeDevice, typeLine);
                            if (indexDevice != 0)
                            {
                                MessageBox.Show("Не верный индекс");
                            }
                            // The eMag name entry depends on the type: 11 for GMV3Mag and 0 for
                            // GMV2Mag.
                            if (Typ == TypeDeviceGM.GMV3Mag)
                            {
                                indexName = 11;
                            }
                            else
                            {
                                indexName = 0;
                            }
                        }
                        else if (strconfig == "eKeyBoard")
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.eKeyBoard;
                            indexName = 0;
                        }
                        else if (strconfig == "eKey")
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.eKey;
                            typeLine = TypeMAGLine.eOutLine;
                            infoData.InitTypeKeyForDevice(indexDevice, typeDevice, typeLine);
                            indexName = 3;
                            countKey++;
                        }
                        else if (strconfig == "eRelay")
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.eRelay;
                            typeLine = TypeMAGLine.eOutLine;
                            infoData.InitTypeRelayForDevice(indexDevice, typeDevice, typeLine);
                            indexName = 4;
                            countRelay++;
                        }
                        else if (strconfig == "eGSMModule")
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.eGSMModule;
                            indexName = 5;
                        }
                        else if ((strconfig == "eCALAN") && (Typ == TypeDeviceGM.GMV3Mag))
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.eCALAN;
                            indexName = 7;
                        }
                        else if ((strconfig == "eKeyBoardGM") && (Typ == TypeDeviceGM.GMV3Mag))
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.eKeyBoardGM;
                            indexName = 9;
                        }
                        else if ((strconfig == "eKeyBoardPU") && (Typ == TypeDeviceGM.GMV3Mag))
                        {
                            typeDevice = TypeDeviceInputLineGMMAG.eKeyBoardPU;
                            indexName = 10;
                        }
                        infoData.SetTypeDeviceInputOutLineMAG(indexDevice, typeDevice);
                        ListDataGridLocal.Rows[indexDevice].Cells[0].Value = description.NameTypeDeviceMAG[indexName];
                    }
                    // There are no zones ([0] = 0) and the main block counts as 3 relays and 4
                    // keys. Relay devices add 8 to [3] on top of the caller's value, and [1] = [2]
                    // + [3].
                    infoCountData[0] = 0;
                    infoCountData[2] = 3;
                    infoCountData[4] = 4;
                    infoCountData[3] += countRelay * 8;
                    infoCountData[4] += countKey * 8;
                    infoCountData[1] = infoCountData[2] + infoCountData[3];

                    strGroupConfig = "ParametrBeepDevice";
                    for (int indexItem = 0; indexItem < 30; indexItem++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение параметров");
                        strItemConfig = "Item" + indexItem.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        // Missing or unknown beep text reads as m_In.
                        TypeBreakBeep typeBeep = TypeBreakBeep.m_In;
                        if (strconfig == "m_No")
                        {
                            typeBeep = TypeBreakBeep.m_No;
                        }
                        else if (strconfig == "m_Yes")
                        {
                            typeBeep = TypeBreakBeep.m_Yes;
                        }
                        infoData.SetTypeBeep(indexItem, typeBeep);
                    }

                    strGroupConfig = "ParametrBLKDevice";
                    for (int indexItem = 0; indexItem < 30; indexItem++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение параметров");
                        strItemConfig = "Item" + indexItem.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        // Missing or unknown BLK text reads as m_Fire.
                        TypeBLK typeBLK = TypeBLK.m_Fire;
                        if (strconfig == "m_No")
                        {
                            typeBLK = TypeBLK.m_No;
                        }
                        else if (strconfig == "m_Yes")
                        {
                            typeBLK = TypeBLK.m_Yes;
                        }
                        infoData.SetTypeBLK(indexItem, typeBLK);
                    }

                    strGroupConfig = "Relay";
                    for (int indexRelay = 0; indexRelay < 35; indexRelay++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение параметров реле");
                        strItemConfig = "TypeRelay" + indexRelay.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        // Relay types are parsed by infoData.GetTypeRelayFromText.
                        infoData.SetTypeRelay(indexRelay, infoData.GetTypeRelayFromText(strconfig));
                    }

                    // Per-device relay settings are read for slots 0..61. Only slots with a list,
                    // created above, are visited, and section names are built as in the save.
                    CInfoAboutRelay infoRelay = null;
                    for (int indexDevice = 0; indexDevice < 62; indexDevice++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение параметров реле");
                        infoRelay = infoData.GetTypeRelayForDevice(indexDevice);
                        if (infoRelay.Count() != 0)
                        {
                            for (int indexRelay = 0; indexRelay < infoRelay.Count(); indexRelay++)
                            {
                                ParameterRelay parameterRelay = infoRelay.Get(indexRelay);
                                strGroupConfig = "SettingRelay" + indexDevice.ToString() + indexRelay.ToString();
                                string strDefault = null;
                                progressTrackBarValue++;
                                strItemConfig = "TypeRelay";
                                string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                                parameterRelay.Relay = infoData.GetTypeRelayFromText(strconfig);
                                progressTrackBarValue++;
                                strItemConfig = "Delay";
                                strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                                // A missing Delay or Value leaves the parameter's previous number
                                // in place.
                                if (!string.IsNullOrEmpty(strconfig))
                                {
                                    parameterRelay.uDelay = Convert.ToUInt32(strconfig);
                                }
                                progressTrackBarValue++;
                                strItemConfig = "Value";
                                strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                                if (!string.IsNullOrEmpty(strconfig))
                                {
                                    parameterRelay.uValue = Convert.ToUInt32(strconfig);
                                }
                                for (int indexZone = 0; indexZone < 30; indexZone++)
                                {
                                    progressTrackBarValue++;
                                    NewDlgProgress.Update();
                                    strItemConfig = "StateZoneRelay" + indexZone.ToString();
                                    strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                                    // Zone states are parsed as int; a missing key gives 0 and
                                    // non-numeric text throws.
                                    parameterRelay.CheckZone[indexZone] = Convert.ToInt32(strconfig);
                                }
                            }
                        }
                    }

                    // Key types are parsed by infoData.GetTypeKeyFromText.
                    strGroupConfig = "Key";
                    for (int indexKey = 0; indexKey < 36; indexKey++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение параметров ключей");
                        strItemConfig = "TypeKey" + indexKey.ToString();
                        string strDefault = null;
                        string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        infoData.SetTypeKey(indexKey, infoData.GetTypeKeyFromText(strconfig));
                    }

                    // Per-device key settings work the same way; missing zone states leave the
                    // previous value.
                    CInfoAboutKey infoKey = null;
                    for (int indexDevice = 0; indexDevice < 62; indexDevice++)
                    {
                        progressTrackBarValue++;
                        NewDlgProgress.Update();
                        cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                        cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение параметров ключей");
                        infoKey = infoData.GetTypeKeyForDevice(indexDevice);
                        if (infoKey.Count() != 0)
                        {
                            for (int indexKey = 0; indexKey < infoKey.Count(); indexKey++)
                            {
                                ParameterKey parameterKey = infoKey.Get(indexKey);
                                strGroupConfig = "SettingKey" + indexDevice.ToString() + indexKey.ToString();
                                string strDefault = null;
                                progressTrackBarValue++;
                                strItemConfig = "TypeKey";
                                string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                                parameterKey.Key = infoData.GetTypeKeyFromText(strconfig);
                                for (int indexZone = 0; indexZone < 30; indexZone++)
                                {
                                    progressTrackBarValue++;
                                    NewDlgProgress.Update();
                                    strItemConfig = "StateZoneKey" + indexZone.ToString();
                                    strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                                    if (!string.IsNullOrEmpty(strconfig))
                                    {
                                        parameterKey.CheckZone[indexZone] = Convert.ToInt32(strconfig);
                                    }
                                }
                            }
                        }
                    }

                    // Grid 5: TM keys named TM<tm><sh>, as in the save, so TM 3 of SH 12 is read
                    // from TM312.
                    ListDataGridLocal = ListDataGrid[5];
                    NewDlgProgress.Update();
                    strGroupConfig = "KeyTm";
                    for (int indexSH = 0; indexSH < 30; indexSH++)
                    {
                        for (int indexTM = 0; indexTM < 8; indexTM++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение Ключей Touch Memory");
                            strItemConfig = "TM" + indexTM.ToString() + indexSH.ToString();
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            if (!string.IsNullOrEmpty(strconfig))
                            {
                                PassportEdit passportEdit = ListDataGridLocal.EditingControl as PassportEdit;
                                if (passportEdit == null)
                                {
                                    passportEdit = new PassportEdit();
                                }
                                Passport passport = ListDataGridLocal.Rows[indexTM].Cells[indexSH].Value as Passport;
                                if (passport == null)
                                {
                                    passport = new Passport(strconfig);
                                }
                                passportEdit.SetupControls(passport);
                                passport.Number = passportEdit.GetUpdateText();
                                ListDataGridLocal.Rows[indexTM].Cells[indexSH].Value = passport;
                            }
                        }
                    }

                    // GMV3Mag only: grid 10 holds group flags DV0..DV29, and grid 11 holds names
                    // when the version is at least 1.1.2.8.
                    if (Typ == TypeDeviceGM.GMV3Mag)
                    {
                        ListDataGridLocal = ListDataGrid[10];
                        for (int indexGroup = 0; indexGroup < 4; indexGroup++)
                        {
                            NewDlgProgress.Update();
                            strGroupConfig = "Group" + indexGroup.ToString();
                            for (int indexDevice = 0; indexDevice < 30; indexDevice++)
                            {
                                progressTrackBarValue++;
                                cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                                cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение Разделов");
                                string strDefault = null;
                                strItemConfig = "DV" + indexDevice.ToString();
                                string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                                ListDataGridLocal.Rows[indexDevice].Cells[indexGroup].Value = Convert.ToBoolean(strconfig);
                            }
                        }
                        CCompareVersion versionProgramm = new CCompareVersion(CSettingProgramm.GetVersionProgramm());
                        CCompareVersion versionNameDevice = new CCompareVersion("1.1.2.8");
                        if (versionProgramm >= versionNameDevice)
                        {
                            ListDataGridLocal = ListDataGrid[11];
                            strGroupConfig = "NeuelistDV";
                            for (int indexRow = 0; indexRow < ListDataGridLocal.RowCount; indexRow++)
                            {
                                NewDlgProgress.Update();
                                progressTrackBarValue++;
                                cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                                cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение Имен Устройств");
                                string strDefault = null;
                                strItemConfig = "DVSH" + indexRow.ToString();
                                string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                                ListDataGridLocal.Rows[indexRow].Cells[0].Value = string.IsNullOrEmpty(strconfig) ? "" : strconfig;
                            }
                        }
                    }

                    // Mag GSM uses 41 items per phone in grid 7 and 33 externParameter items in
                    // grid 8.
                    if (infoData.IsCheckGSMDevice(Typ))
                    {
                        ListDataGridLocal = ListDataGrid[7];
                        for (int indexTelefon = 0; indexTelefon < 8; indexTelefon++)
                        {
                            State.bAllowManagementThroughGSM[indexTelefon] = false;
                            NewDlgProgress.Update();
                            strGroupConfig = "ParameterTelefNumer" + indexTelefon.ToString();
                            for (int indexItem = 0; indexItem < 41; indexItem++)
                            {
                                progressTrackBarValue++;
                                cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                                cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение Параметров GSM");
                                strItemConfig = "item" + indexItem.ToString();
                                string strDefault = null;
                                string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                                if ((indexItem == 0) && !string.IsNullOrEmpty(strconfig))
                                {
                                    TelefontEdit telefonEdit = ListDataGridLocal.EditingControl as TelefontEdit;
                                    if (telefonEdit == null)
                                    {
                                        telefonEdit = new TelefontEdit();
                                    }
                                    Telefon telefon = ListDataGridLocal.Rows[0].Cells[indexTelefon].Value as Telefon;
                                    if (telefon == null)
                                    {
                                        telefon = new Telefon(strconfig);
                                    }
                                    telefonEdit.SetupControls(telefon);
                                    telefon.Number = telefonEdit.GetUpdateText();
                                    ListDataGridLocal.Rows[0].Cells[indexTelefon].Value = telefon;
                                    ListDataGridLocal.UpdateCellValue(indexTelefon, indexItem);
                                }
                                else if ((indexItem >= 0) && (indexItem < 4))
                                {
                                    string strKanal = DescriptionTypDevice.NameKanalDeviceAutamaticCall[DescriptionTypDevice.NameKanalDeviceAutamaticCall.Length - 1];
                                    for (int indexKanal = 0; indexKanal < DescriptionTypDevice.NameKanalDeviceAutamaticCall.Length - 1; indexKanal++)
                                    {
                                        if (strconfig == DescriptionTypDevice.NameKanalDeviceAutamaticCall[indexKanal])
                                        {
                                            strKanal = DescriptionTypDevice.NameKanalDeviceAutamaticCall[indexKanal];
                                            break;
                                        }
                                    }
                                    ListDataGridLocal.Rows[indexItem].Cells[indexTelefon].Value = strKanal;
                                }
                                else
                                {
                                    ListDataGridLocal.Rows[indexItem].Cells[indexTelefon].Value = !string.IsNullOrEmpty(strconfig) && Convert.ToBoolean(strconfig);
                                    // As for PU, any true flag above item 18 sets the phone's
                                    // management flag.
                                    if ((indexItem > 18) && !State.bAllowManagementThroughGSM[indexTelefon] && (bool)ListDataGridLocal.Rows[indexItem].Cells[indexTelefon].Value)
                                    {
                                        State.bAllowManagementThroughGSM[indexTelefon] = true;
                                    }
                                }
                            }
                        }

                        ListDataGridLocal = ListDataGrid[8];
                        NewDlgProgress.Update();
                        strGroupConfig = "externParameter";
                        for (int indexItem = 0; indexItem < 33; indexItem++)
                        {
                            progressTrackBarValue++;
                            cls_SystemInterfice.UpdateProgressBar(NewDlgProgress.progressBar1, progressTrackBarValue);
                            cls_SystemInterfice.UpdateText(NewDlgProgress.label1, "Чтение расширенных Параметров GSM");
                            strItemConfig = "item" + indexItem.ToString();
                            string strDefault = null;
                            string strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            if (!string.IsNullOrEmpty(strconfig))
                            {
                                ListDataGridLocal.Rows[indexItem].Cells[0].Value = strconfig;
                            }
                        }
                    }
                    cls_SystemInterfice.DialogForm(NewDlgProgress, WinSystem.SystemInterfice.StatusDialog.eClose, "", null, null, null);
                }
                else
                {
                    // Any other type reads nothing and shows a message box.
                    MessageBox.Show("Неизвестный тип программы", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            catch (Exception exp)
            {
                // Logs the exception; cells and infoData keep whatever the read had set before it.
                CError.WriteErrorFile(exp, true);
            }
        }
        #endregion

        /// <summary>
        /// Функция чтения настроек SMS из файла
        /// </summary>
        public void ReadIniFileConfigSMS(DataGridView ListDataGrid, ref CCoodeStateDevice Code, ref ToolStripTextBox TextBox)
        {
            // Reads eight phone sections Tel0..Tel7 with items ItemPriz0..ItemPriz10. Item 3 is
            // stored as 30 separate ItemHSPriz keys, and the RGS codes and the limit follow.
            string strItemConfig;
            string strGroupConfig;
            for (int indexTelefon = 0; indexTelefon < 8; indexTelefon++)
            {
                strGroupConfig = "Tel" + indexTelefon.ToString();
                for (int indexItem = 0; indexItem < 11; indexItem++)
                {
                    strItemConfig = "ItemPriz" + indexItem.ToString();
                    string strconfig = null;
                    string strDefault = null;
                    // Item 0 is the phone number, handled through TelefontEdit as in the device
                    // read; an empty value leaves the cell unchanged.
                    if (indexItem == 0)
                    {
                        strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        if (!string.IsNullOrEmpty(strconfig))
                        {
                            TelefontEdit telefonEdit = ListDataGrid.EditingControl as TelefontEdit;
                            if (telefonEdit == null)
                            {
                                telefonEdit = new TelefontEdit();
                            }
                            Telefon telefon = ListDataGrid.Rows[indexItem].Cells[indexTelefon].Value as Telefon;
                            if (telefon == null)
                            {
                                telefon = new Telefon(strconfig);
                            }
                            telefonEdit.SetupControls(telefon);
                            telefon.Number = telefonEdit.GetUpdateText();
                            ListDataGrid.Rows[indexTelefon].Cells[indexItem].Value = telefon;
                            ListDataGrid.UpdateCellValue(indexTelefon, indexItem);
                        }
                    }
                    else if (indexItem == 1)
                    {
                        // Item 1 is shown as plain text, null included.
                        strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        ListDataGrid.Rows[indexTelefon].Cells[indexItem].Value = strconfig;
                        ListDataGrid.UpdateCellValue(indexTelefon, indexItem);
                    }
                    else if ((indexItem > 0) && (indexItem != 3))
                    {
                        // Items 2 and 4..10 are flags. A missing key reads as false and other text
                        // must parse as a bool.
                        strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                        ListDataGrid.Rows[indexTelefon].Cells[indexItem].Value = Convert.ToBoolean(strconfig);
                    }
                    else if (indexItem == 3)
                    {
                        // Состояния 30 ШС для номера телефона
                        string[] statesSH = new string[30];
                        // The 30 SH states of item 3 are read first, and the cell is changed only
                        // if at least one is not "false".
                        bool bAnyChecked = false;
                        for (int indexSH = 0; indexSH < 30; indexSH++)
                        {
                            // The "00" format gives two-digit names, ItemHSPriz00..ItemHSPriz29,
                            // the same names SaveIniFileConfigSMS writes.
                            strItemConfig = "ItemHSPriz" + indexSH.ToString("00");
                            statesSH[indexSH] = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                            if (string.IsNullOrEmpty(statesSH[indexSH]))
                            {
                                statesSH[indexSH] = "false";
                            }
                            // The comparison ignores case, so "False" and "false" both count as
                            // unset, and any other text, "0" included, counts as set.
                            if (statesSH[indexSH].ToLower() != "false")
                            {
                                bAnyChecked = true;
                            }
                        }
                        HsEdit hsEdit = ListDataGrid.EditingControl as HsEdit;
                        if (hsEdit == null)
                        {
                            hsEdit = new HsEdit();
                        }
                        // When no state is set, the existing HS in the cell is left untouched.
                        HS hs = ListDataGrid.Rows[indexTelefon].Cells[indexItem].Value as HS;
                        if (bAnyChecked)
                        {
                            // With no HS in the cell, a new one is built from the 30 lowercased
                            // texts.
                            if (hs == null)
                            {
                                hs = new HS(statesSH[0].ToLower(), statesSH[1].ToLower(), statesSH[2].ToLower(), statesSH[3].ToLower(), statesSH[4].ToLower(),
                                    statesSH[5].ToLower(), statesSH[6].ToLower(), statesSH[7].ToLower(), statesSH[8].ToLower(), statesSH[9].ToLower(),
                                    statesSH[10].ToLower(), statesSH[11].ToLower(), statesSH[12].ToLower(), statesSH[13].ToLower(), statesSH[14].ToLower(),
                                    statesSH[15].ToLower(), statesSH[16].ToLower(), statesSH[17].ToLower(), statesSH[18].ToLower(), statesSH[19].ToLower(),
                                    statesSH[20].ToLower(), statesSH[21].ToLower(), statesSH[22].ToLower(), statesSH[23].ToLower(), statesSH[24].ToLower(),
                                    statesSH[25].ToLower(), statesSH[26].ToLower(), statesSH[27].ToLower(), statesSH[28].ToLower(), statesSH[29].ToLower());
                            }
                            else
                            {
                                // An existing HS gets the texts as read, without lowercasing, and
                                // IsChanged is set.
                                hs.Number = statesSH[0];
                                hs.Number1 = statesSH[1];
                                hs.Number2 = statesSH[2];
                                hs.Number3 = statesSH[3];
                                hs.Number4 = statesSH[4];
                                hs.Number5 = statesSH[5];
                                hs.Number6 = statesSH[6];
                                hs.Number7 = statesSH[7];
                                hs.Number8 = statesSH[8];
                                hs.Number9 = statesSH[9];
                                hs.Number10 = statesSH[10];
                                hs.Number11 = statesSH[11];
                                hs.Number12 = statesSH[12];
                                hs.Number13 = statesSH[13];
                                hs.Number14 = statesSH[14];
                                hs.Number15 = statesSH[15];
                                hs.Number16 = statesSH[16];
                                hs.Number17 = statesSH[17];
                                hs.Number18 = statesSH[18];
                                hs.Number19 = statesSH[19];
                                hs.Number20 = statesSH[20];
                                hs.Number21 = statesSH[21];
                                hs.Number22 = statesSH[22];
                                hs.Number23 = statesSH[23];
                                hs.Number24 = statesSH[24];
                                hs.Number25 = statesSH[25];
                                hs.Number26 = statesSH[26];
                                hs.Number27 = statesSH[27];
                                hs.Number28 = statesSH[28];
                                hs.Number29 = statesSH[29];
                                hs.IsChanged = true;
                            }
                            // The HS goes through the editing control (or a new HsEdit) before it
                            // is stored in the cell.
                            hsEdit.SetupControls(hs);
                            ListDataGrid.Rows[indexTelefon].Cells[indexItem].Value = hs;
                            ListDataGrid.UpdateCellValue(indexItem, indexTelefon);
                        }
                    }
                }
            }
            // For each code index, StateRGS/CodeState<n> and StateRGSU/CodeStateU<n> are applied
            // when they are not null; an empty string is still applied.
            for (int indexCode = 0; indexCode < Code.GetCount(); indexCode++)
            {
                string strDefault = null;
                strItemConfig = "CodeState" + indexCode.ToString();
                string strconfig = ini.ReadString("StateRGS", strItemConfig, strDefault);
                if (strconfig != null)
                {
                    Code.SetRGS(strconfig, indexCode);
                }
                strItemConfig = "CodeStateU" + indexCode.ToString();
                strconfig = ini.ReadString("StateRGSU", strItemConfig, strDefault);
                if (strconfig != null)
                {
                    Code.SetRGSU(strconfig, indexCode);
                }
            }
            string strLimitDefault = null;
            strGroupConfig = "Limit";
            strItemConfig = "Item";
            // The limit is shown as stored, and a missing key gives the text box whatever
            // ReadString returns.
            TextBox.Text = ini.ReadString(strGroupConfig, strItemConfig, strLimitDefault);
        }

        /// <summary>
        /// Функция записи настроек SMS в файл
        /// </summary>
        public void SaveIniFileConfigSMS(DataGridView ListDataGrid, CCoodeStateDevice Code, ToolStripTextBox TextBox, TypeDeviceGM Typ)
        {
            // Writes the same Tel0..Tel7 layout that ReadIniFileConfigSMS reads, then the RGS
            // codes and the limit.
            string strItemConfig;
            string strGroupConfig;
            // Only countSH SH states are written: 30 for GMApcV2 and 24 otherwise. Unwritten keys
            // read back as "false".
            int countSH = Typ == TypeDeviceGM.GMApcV2 ? 30 : 24;
            for (int indexTelefon = 0; indexTelefon < 8; indexTelefon++)
            {
                strGroupConfig = "Tel" + indexTelefon.ToString();
                for (int indexItem = 0; indexItem < 11; indexItem++)
                {
                    strItemConfig = "ItemPriz" + indexItem.ToString();
                    string strconfig = null;
                    // Item 0 is the Telefon number, or empty when the cell holds no Telefon.
                    if (indexItem == 0)
                    {
                        Telefon telefon = ListDataGrid.Rows[indexTelefon].Cells[indexItem].Value as Telefon;
                        if (telefon == null)
                        {
                            strconfig = string.Empty;
                        }
                        else
                        {
                            strconfig = telefon.Number;
                        }
                    }
                    else if ((indexItem > 0) && (indexItem != 3))
                    {
                        // Items 1, 2 and 4..10 are written with ToString, so a null cell throws
                        // here.
                        strconfig = ListDataGrid.Rows[indexTelefon].Cells[indexItem].Value.ToString();
                    }
                    else if (indexItem == 3)
                    {
                        // Item 3's HS is split into its 30 Number properties, one per SH key.
                        HS hs = ListDataGrid.Rows[indexTelefon].Cells[indexItem].Value as HS;
                        string[] statesSH = null;
                        if (hs != null)
                        {
                            statesSH = new string[]
                            {
                                hs.Number, hs.Number1, hs.Number2, hs.Number3, hs.Number4, hs.Number5, hs.Number6, hs.Number7, hs.Number8, hs.Number9,
                                hs.Number10, hs.Number11, hs.Number12, hs.Number13, hs.Number14, hs.Number15, hs.Number16, hs.Number17, hs.Number18, hs.Number19,
                                hs.Number20, hs.Number21, hs.Number22, hs.Number23, hs.Number24, hs.Number25, hs.Number26, hs.Number27, hs.Number28, hs.Number29
                            };
                        }
                        for (int indexSH = 0; indexSH < countSH; indexSH++)
                        {
                            // Indexes 0..9 get an extra "0", so SH 5 is written as ItemHSPriz05
                            // and SH 12 as ItemHSPriz12. These match the "00" names the read
                            // builds.
                            strItemConfig = "ItemHSPriz0" + indexSH.ToString();
                            if (indexSH > 9)
                            {
                                strItemConfig = "ItemHSPriz" + indexSH.ToString();
                            }
                            // Without an HS in the cell, every SH key is written as "False".
                            if (statesSH == null)
                            {
                                ini.WriteString(strGroupConfig, strItemConfig, "False");
                            }
                            else
                            {
                                ini.WriteString(strGroupConfig, strItemConfig, statesSH[indexSH]);
                            }
                        }
                    }
                    // Item 3 has no ItemPriz3 key of its own; its value lives only in the
                    // ItemHSPriz keys.
                    if (indexItem != 3)
                    {
                        ini.WriteString(strGroupConfig, strItemConfig, strconfig);
                    }
                }
            }
            // Codes are written for every index Code.GetCount() reports, into StateRGS and
            // StateRGSU.
            for (int indexCode = 0; indexCode < Code.GetCount(); indexCode++)
            {
                strItemConfig = "CodeState" + indexCode.ToString();
                ini.WriteString("StateRGS", strItemConfig, Code.GetRgs(indexCode));
                strItemConfig = "CodeStateU" + indexCode.ToString();
                ini.WriteString("StateRGSU", strItemConfig, Code.GetRgsU(indexCode));
            }
            strGroupConfig = "Limit";
            strItemConfig = "Item";
            // The limit is written from the text box exactly as typed.
            ini.WriteString(strGroupConfig, strItemConfig, TextBox.Text);
        }

        /// <summary>
        /// Writes "true" or "false" in lower case under Setting/UpdateSoft; GetSettingUser reads it
        /// back with Convert.ToBoolean.
        /// </summary>
        public void SaveUpdateSoft(bool bUpdate = true)
        {
            string strItemConfig = "UpdateSoft";
            string strGroupConfig = "Setting";
            ini.WriteString(strGroupConfig, strItemConfig, bUpdate.ToString().ToLower());
        }

        /// <summary>
        /// Stores the form's current size under SizeDialog, which ReadSizeDialog restores.
        /// </summary>
        public void SaveSizeDialog(Form form)
        {
            string strItemConfig;
            string strGroupConfig = "SizeDialog";
            strItemConfig = "Width";
            ini.WriteString(strGroupConfig, strItemConfig, form.Width.ToString());
            strGroupConfig = "SizeDialog";
            strItemConfig = "Height";
            ini.WriteString(strGroupConfig, strItemConfig, form.Height.ToString());
        }

        /// <summary>
        /// Stores the splitter position under Spliter/Width, which ReadSizeSpliter restores.
        /// </summary>
        public void SaveSizeSpliter(SplitContainer split)
        {
            string strItemConfig;
            string strGroupConfig = "Spliter";
            strItemConfig = "Width";
            ini.WriteString(strGroupConfig, strItemConfig, split.SplitterDistance.ToString());
        }

        /// <summary>
        /// Version/Number is the string ReadIniFileVersion later hands to VersionFile and
        /// CSettingProgramm.
        /// </summary>
        public void SaveIniFileVersion(string str)
        {
            string strItemConfig = "Number";
            string strGroupConfig = "Version";
            ini.WriteString(strGroupConfig, strItemConfig, str);
        }

        /// <summary>
        /// Shares the Version section with the version number, under the key Name.
        /// </summary>
        public void SaveIniFileNameProgramm(string str)
        {
            string strItemConfig = "Name";
            string strGroupConfig = "Version";
            ini.WriteString(strGroupConfig, strItemConfig, str);
        }

        /// <summary>
        /// Writes the given text under Hwnd/Number, which ReadIniFileHwndWindow passes to
        /// CSettingProgramm.SetHwndProgramm.
        /// </summary>
        public void SaveIniFileHwndWindows(string str)
        {
            string strItemConfig = "Number";
            string strGroupConfig = "Hwnd";
            ini.WriteString(strGroupConfig, strItemConfig, str);
        }

        /// <summary>
        /// Writes Product/Name, which ReadIniFileProductName reads back.
        /// </summary>
        public void SaveIniFileProductName(string str)
        {
            string strItemConfig = "Name";
            string strGroupConfig = "Product";
            ini.WriteString(strGroupConfig, strItemConfig, str);
        }

        /// <summary>
        /// Writes Application/Type, which ReadIniFileTypeProgramm maps to a TypeDeviceGM through
        /// SetTypeDevice.
        /// </summary>
        public void SaveIniFileTypeProgramm(string str)
        {
            string strItemConfig = "Type";
            string strGroupConfig = "Application";
            ini.WriteString(strGroupConfig, strItemConfig, str);
        }

        /// <summary>
        /// Restores width and height separately. A missing key keeps the current size, and
        /// non-numeric text throws, because nothing here catches it.
        /// </summary>
        public void ReadSizeDialog(Form form)
        {
            string strconfig = null;
            string strDefault = null;
            string strItemConfig;
            string strGroupConfig = "SizeDialog";
            strItemConfig = "Width";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            if (!string.IsNullOrEmpty(strconfig))
            {
                form.Width = Convert.ToInt32(strconfig);
            }
            strGroupConfig = "SizeDialog";
            strItemConfig = "Height";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            if (!string.IsNullOrEmpty(strconfig))
            {
                form.Height = Convert.ToInt32(strconfig);
            }
        }

        /// <summary>
        /// Only the exact text "true" under SizeDialog/FullSize has any effect.
        /// </summary>
        public void SetFullSizeDialog(Form form)
        {
            string strconfig = null;
            string strDefault = null;
            string strItemConfig;
            string strGroupConfig = "SizeDialog";
            strItemConfig = "FullSize";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            if (!string.IsNullOrEmpty(strconfig) && (strconfig == "true"))
            {
                // The form is sized to the primary screen's working area.
                form.Height = Screen.PrimaryScreen.WorkingArea.Height;
                form.Width = Screen.PrimaryScreen.WorkingArea.Width;
                // The minimum and maximum are set to the same size, the working area plus
                // CSettingProgramm.GetOffsetHightMainForm in both directions, so the form cannot
                // be resized afterwards.
                form.MaximumSize = new System.Drawing.Size(form.Width + CSettingProgramm.GetOffsetHightMainForm(), form.Height + CSettingProgramm.GetOffsetHightMainForm());
                form.MinimumSize = new System.Drawing.Size(form.Width + CSettingProgramm.GetOffsetHightMainForm(), form.Height + CSettingProgramm.GetOffsetHightMainForm());
            }
        }

        /// <summary>
        /// A missing key sets the splitter to 180. Setting SplitterDistance can throw for a value
        /// the container cannot take, and the catch logs that.
        /// </summary>
        public void ReadSizeSpliter(ref SplitContainer split)
        {
            string strconfig = null;
            string strDefault = null;
            try
            {
                string strItemConfig;
                string strGroupConfig = "Spliter";
                strItemConfig = "Width";
                strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
                if (!string.IsNullOrEmpty(strconfig))
                {
                    split.SplitterDistance = Convert.ToInt32(strconfig);
                }
                else
                {
                    split.SplitterDistance = 180;
                }
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// The version string feeds VersionFile, used by the Apc key-naming checks, and
        /// CSettingProgramm, used by the CCompareVersion checks in ReadIniFileConfigDevice.
        /// </summary>
        public void ReadIniFileVersion()
        {
            string strconfig = null;
            string strDefault = null;
            string strItemConfig = "Number";
            string strGroupConfig = "Version";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            VersionFile.GetVersion(strconfig);
            CSettingProgramm.SetVersionProgramm(strconfig);
        }

        /// <summary>
        /// Passes Version/Name straight to CSettingProgramm.SetNameProgramm.
        /// </summary>
        public void ReadIniFileNameProgramm()
        {
            string strDefault = null;
            string strItemConfig = "Name";
            string strGroupConfig = "Version";
            CSettingProgramm.SetNameProgramm(ini.ReadString(strGroupConfig, strItemConfig, strDefault));
        }

        /// <summary>
        /// Passes Hwnd/Number straight to CSettingProgramm.SetHwndProgramm.
        /// </summary>
        public void ReadIniFileHwndWindow()
        {
            string strDefault = null;
            string strItemConfig = "Number";
            string strGroupConfig = "Hwnd";
            CSettingProgramm.SetHwndProgramm(ini.ReadString(strGroupConfig, strItemConfig, strDefault));
        }

        /// <summary>
        /// Passes Product/Name straight to CSettingProgramm.SetProductName.
        /// </summary>
        public void ReadIniFileProductName()
        {
            string strDefault = null;
            string strItemConfig = "Name";
            string strGroupConfig = "Product";
            CSettingProgramm.SetProductName(ini.ReadString(strGroupConfig, strItemConfig, strDefault));
        }

        /// <summary>
        /// The Application/Type text goes through SetTypeDevice to
        /// CSettingProgramm.SetTypeDeviceUpdate.
        /// </summary>
        public void ReadIniFileTypeProgramm()
        {
            string strconfig = null;
            string strDefault = null;
            string strItemConfig = "Type";
            string strGroupConfig = "Application";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            SetTypeDevice(strconfig);
        }

        /// <summary>
        /// Maps exact names to TypeDeviceGM. Anything else, null included and names such as GMApcV2
        /// or GMV3_PU, becomes Unidentified, and the result is always passed on.
        /// </summary>
        private void SetTypeDevice(string strL)
        {
            TypeDeviceGM typeDevice = TypeDeviceGM.Unidentified;
            if (strL == "GMApc")
            {
                typeDevice = TypeDeviceGM.GMApc;
            }
            else if (strL == "GMV2Grand")
            {
                typeDevice = TypeDeviceGM.GMV2Grand;
            }
            else if (strL == "GMV3Grand")
            {
                typeDevice = TypeDeviceGM.GMV3Grand;
            }
            else if (strL == "GMV2Mag")
            {
                typeDevice = TypeDeviceGM.GMV2Mag;
            }
            else if (strL == "GMV2_PU")
            {
                typeDevice = TypeDeviceGM.GMV2_PU;
            }
            else if (strL == "GMV2_UpdateSoft")
            {
                typeDevice = TypeDeviceGM.GMV2_UpdateSoft;
            }
            else if (strL == "UpdateSoftProgramm")
            {
                typeDevice = TypeDeviceGM.UpdateSoftProgramm;
            }
            else if (strL == "GM125")
            {
                typeDevice = TypeDeviceGM.GM125;
            }
            CSettingProgramm.SetTypeDeviceUpdate(typeDevice);
        }

        /// <summary>
        /// Passes the given string to VersionFile.GetVersionProgram; the Apc save's key-naming
        /// check reads VersionFile's program build and edition.
        /// </summary>
        public void SetVersionProgram(string str)
        {
            VersionFile.GetVersionProgram(str);
        }

        /// <summary>
        /// Type/Version selects the program type. Empty or missing means m_User, and other unknown
        /// text leaves the current setting as it was.
        /// </summary>
        public void ReadTypeProgram()
        {
            string strconfig = null;
            string strDefault = null;
            string strItemConfig = "Version";
            string strGroupConfig = "Type";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            if (string.IsNullOrEmpty(strconfig))
            {
                CSettingProgramm.SetTypeProgram(TypeProgramm.m_User);
            }
            else if (strconfig == "Reg")
            {
                CSettingProgramm.SetTypeProgram(TypeProgramm.m_Reg);
            }
            else if (strconfig == "Dev")
            {
                CSettingProgramm.SetTypeProgram(TypeProgramm.m_Developer);
            }
            else if (strconfig == "Debug")
            {
                CSettingProgramm.SetTypeProgram(TypeProgramm.m_Debug);
            }
            // GetSettingUser runs in every case, and its ManualType step calls SetTypeDevice
            // again, so it overrides the type set by an earlier ReadIniFileTypeProgramm.
            GetSettingUser();
        }

        /// <summary>
        /// Reads the Setting section into CSettingProgramm. Keys that are missing or empty leave
        /// the current values, and Convert.ToBoolean throws on text other than true/false in any
        /// case.
        /// </summary>
        private void GetSettingUser()
        {
            string strconfig = null;
            string strDefault = null;
            string strItemConfig;
            string strGroupConfig = "Setting";
            strItemConfig = "DelayTime";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            if (!string.IsNullOrEmpty(strconfig))
            {
                CSettingProgramm.strDelayTime = strconfig;
            }
            strItemConfig = "SetDelayTime";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            if (!string.IsNullOrEmpty(strconfig))
            {
                // These three flags accept only lower-case "true" or "false"; any other text is
                // ignored instead of throwing.
                if ((strconfig == "false") || (strconfig == "true"))
                {
                    CSettingProgramm.bSetDelayTime = Convert.ToBoolean(strconfig);
                }
            }
            strItemConfig = "ShowAllPort";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            if (!string.IsNullOrEmpty(strconfig))
            {
                if ((strconfig == "false") || (strconfig == "true"))
                {
                    CSettingProgramm.bShowAllPort = Convert.ToBoolean(strconfig);
                }
            }
            strItemConfig = "ShowListAdapter";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            if (!string.IsNullOrEmpty(strconfig))
            {
                if ((strconfig == "false") || (strconfig == "true"))
                {
                    CSettingProgramm.bShowListAdapter = Convert.ToBoolean(strconfig);
                }
            }
            // GetFileUpdate is passed on as a path without any check.
            strItemConfig = "GetFileUpdate";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            if (!string.IsNullOrEmpty(strconfig))
            {
                CSettingProgramm.SetPathUpdate(strconfig);
            }
            strItemConfig = "SaveRecievedData";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            if (!string.IsNullOrEmpty(strconfig))
            {
                CSettingProgramm.SetReciveDataInFile(Convert.ToBoolean(strconfig));
            }
            strItemConfig = "SaveKonfig";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            if (!string.IsNullOrEmpty(strconfig))
            {
                CSettingProgramm.SetKonfigInFile(Convert.ToBoolean(strconfig));
            }
            strItemConfig = "UpdateSoft";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            if (!string.IsNullOrEmpty(strconfig))
            {
                CSettingProgramm.SetUpdateSoft(Convert.ToBoolean(strconfig));
            }
            strItemConfig = "VisibleLogGM";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            if (!string.IsNullOrEmpty(strconfig))
            {
                CSettingProgramm.SetVisibleLogGM(Convert.ToBoolean(strconfig));
            }
            strItemConfig = "VisibleLogGMPU";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            if (!string.IsNullOrEmpty(strconfig))
            {
                CSettingProgramm.SetVisibleLogGMPU(Convert.ToBoolean(strconfig));
            }
            strItemConfig = "VisibleLogGMMAG";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            if (!string.IsNullOrEmpty(strconfig))
            {
                CSettingProgramm.SetVisibleLogGMMAG(Convert.ToBoolean(strconfig));
            }
            strItemConfig = "VisibleLogGMMAG";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            if (!string.IsNullOrEmpty(strconfig))
            {
                CSettingProgramm.SetVisibleLogGMMAG(Convert.ToBoolean(strconfig));
            }
            // ManualType is applied even when missing, which gives SetTypeDevice null and so sets
            // Unidentified.
            strItemConfig = "ManualType";
            strconfig = ini.ReadString(strGroupConfig, strItemConfig, strDefault);
            SetTypeDevice(strconfig);
        }

        /// <summary>
        /// Menu flags from the LOG section. ReadingLog defaults to true and Fund, Export and Help
        /// to false, and only non-empty keys change them.
        /// </summary>
        public VisibleMenuLog GetTypeProgramLog()
        {
            string strDefault = null;
            string strGroupConfig = "LOG";
            string strconfig = ini.ReadString(strGroupConfig, "ReadingLog", strDefault);
            VisibleMenuLog menu = new VisibleMenuLog();
            menu.bReadingLog = true;
            if (!string.IsNullOrEmpty(strconfig))
            {
                menu.bReadingLog = Convert.ToBoolean(strconfig);
            }
            strconfig = ini.ReadString(strGroupConfig, "Fund", strDefault);
            menu.bFund = false;
            if (!string.IsNullOrEmpty(strconfig))
            {
                menu.bFund = Convert.ToBoolean(strconfig);
            }
            strconfig = ini.ReadString(strGroupConfig, "Export", strDefault);
            menu.bExport = false;
            if (!string.IsNullOrEmpty(strconfig))
            {
                menu.bExport = Convert.ToBoolean(strconfig);
            }
            strconfig = ini.ReadString(strGroupConfig, "Help", strDefault);
            menu.bHelp = false;
            if (!string.IsNullOrEmpty(strconfig))
            {
                menu.bHelp = Convert.ToBoolean(strconfig);
            }
            return menu;
        }

        /// <summary>
        /// PROG flags: Help and Time both default to false.
        /// </summary>
        public VisibleMenuProg GetTypeProgramProg()
        {
            string strDefault = null;
            string strGroupConfig = "PROG";
            string strconfig = ini.ReadString(strGroupConfig, "Help", strDefault);
            VisibleMenuProg menu = new VisibleMenuProg();
            menu.bHelp = false;
            if (!string.IsNullOrEmpty(strconfig))
            {
                menu.bHelp = Convert.ToBoolean(strconfig);
            }
            strconfig = ini.ReadString(strGroupConfig, "Time", strDefault);
            menu.bSetTime = false;
            if (!string.IsNullOrEmpty(strconfig))
            {
                menu.bSetTime = Convert.ToBoolean(strconfig);
            }
            return menu;
        }

        /// <summary>
        /// SMS menu flags MenuForProgram, CodeMessage, ResetDefault and Help all default to false.
        /// </summary>
        public VisibleMenuSMSApc GetTypeProgramSMSApc()
        {
            string strDefault = null;
            string strGroupConfig = "SMS";
            string strconfig = ini.ReadString(strGroupConfig, "MenuForProgram", strDefault);
            VisibleMenuSMSApc menu = new VisibleMenuSMSApc();
            menu.bMenuForProgram = false;
            if (!string.IsNullOrEmpty(strconfig))
            {
                menu.bMenuForProgram = Convert.ToBoolean(strconfig);
            }
            strconfig = ini.ReadString(strGroupConfig, "CodeMessage", strDefault);
            menu.bCodeMessage = false;
            if (!string.IsNullOrEmpty(strconfig))
            {
                menu.bCodeMessage = Convert.ToBoolean(strconfig);
            }
            strconfig = ini.ReadString(strGroupConfig, "ResetDefault", strDefault);
            menu.bResetDefault = false;
            if (!string.IsNullOrEmpty(strconfig))
            {
                menu.bResetDefault = Convert.ToBoolean(strconfig);
            }
            strconfig = ini.ReadString(strGroupConfig, "Help", strDefault);
            menu.bHelp = false;
            if (!string.IsNullOrEmpty(strconfig))
            {
                menu.bHelp = Convert.ToBoolean(strconfig);
            }
            return menu;
        }

        /// <summary>
        /// Same LOG keys and defaults as GetTypeProgramLog, returned as the Apc menu type.
        /// </summary>
        public VisibleMenuLogApc GetTypeProgramLogApc()
        {
            string strDefault = null;
            string strGroupConfig = "LOG";
            string strconfig = ini.ReadString(strGroupConfig, "ReadingLog", strDefault);
            VisibleMenuLogApc menu = new VisibleMenuLogApc();
            menu.bReadingLog = true;
            if (!string.IsNullOrEmpty(strconfig))
            {
                menu.bReadingLog = Convert.ToBoolean(strconfig);
            }
            strconfig = ini.ReadString(strGroupConfig, "Fund", strDefault);
            menu.bFund = false;
            if (!string.IsNullOrEmpty(strconfig))
            {
                menu.bFund = Convert.ToBoolean(strconfig);
            }
            strconfig = ini.ReadString(strGroupConfig, "Export", strDefault);
            menu.bExport = false;
            if (!string.IsNullOrEmpty(strconfig))
            {
                menu.bExport = Convert.ToBoolean(strconfig);
            }
            strconfig = ini.ReadString(strGroupConfig, "Help", strDefault);
            menu.bHelp = false;
            if (!string.IsNullOrEmpty(strconfig))
            {
                menu.bHelp = Convert.ToBoolean(strconfig);
            }
            return menu;
        }

        /// <summary>
        /// Apc PROG menu: only Help, which defaults to false.
        /// </summary>
        public VisibleMenuProgApc GetTypeProgramProgApc()
        {
            string strDefault = null;
            string strGroupConfig = "PROG";
            string strconfig = ini.ReadString(strGroupConfig, "Help", strDefault);
            VisibleMenuProgApc menu = new VisibleMenuProgApc();
            menu.bHelp = false;
            if (!string.IsNullOrEmpty(strconfig))
            {
                menu.bHelp = Convert.ToBoolean(strconfig);
            }
            return menu;
        }

        /// <summary>
        /// Returns the type ReadTypeProgram stored in CSettingProgramm.
        /// </summary>
        public TypeProgramm GetTypeProgram()
        {
            return CSettingProgramm.GetTypeProgram();
        }

        /// <summary>
        /// Points the shared ini object at a new file; every later read and write in this class
        /// uses it.
        /// </summary>
        public void PathIniFile(string Path)
        {
            ini.SetPathCIniFiles(Path);
        }

        #region Работа с бинарным файлом конфигурации
        /// <summary>
        /// Closing twice is harmless, because m_BinFile is cleared after the first close.
        /// </summary>
        public void CloseBinaryFile()
        {
            try
            {
                if (m_BinFile != null)
                {
                    m_BinFile.CloseFile();
                    m_BinFile = null;
                }
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Any open file is closed first, so only one binary file is held at a time.
        /// </summary>
        public void OpenBinaryFile(string strPath, FileMode eMode)
        {
            try
            {
                if (m_BinFile != null)
                {
                    m_BinFile.CloseFile();
                    m_BinFile = null;
                }
                // If OpenBinaryFiles throws, m_BinFile already holds the new object, so
                // IsErstellenBinFile reports true even though the open failed.
                m_BinFile = new CBinaryFiles(strPath, eMode);
                if (m_BinFile != null)
                {
                    m_BinFile.OpenBinaryFiles();
                }
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Вывод ошибки работы с бинарным файлом
        /// </summary>
        private void ShowBinaryFileError(Exception exp)
        {
            // A null m_BinFile means the error came from the "not created" guard, and it is shown
            // to the user; other errors are logged.
            if (m_BinFile != null)
            {
                CError.WriteErrorFile(exp, true);
            }
            else
            {
                MessageBox.Show(exp.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Each guarded getter throws ArgumentException when no file is open, which
        /// ShowBinaryFileError turns into a message box. The caller then receives
        /// default(HeadImageMGPost).
        /// </summary>
        public HeadImageMGPost GetHeadImage()
        {
            try
            {
                if (m_BinFile == null)
                {
                    throw new ArgumentException("Файл конфигурации не создан");
                }
                return m_BinFile.GetHeadImage();
            }
            catch (Exception exp)
            {
                ShowBinaryFileError(exp);
                return default(HeadImageMGPost);
            }
        }

        /// <summary>
        /// Returns the file header, or default(HeadFileMGPost) after reporting a missing file or a
        /// read error.
        /// </summary>
        public HeadFileMGPost GetHeadBinaryFile()
        {
            try
            {
                if (m_BinFile == null)
                {
                    throw new ArgumentException("Файл конфигурации не создан");
                }
                return m_BinFile.GetHead();
            }
            catch (Exception exp)
            {
                ShowBinaryFileError(exp);
                return default(HeadFileMGPost);
            }
        }

        /// <summary>
        /// Returns the TCP/IP header, or default(HeadTcpIpMGPost) on error.
        /// </summary>
        public HeadTcpIpMGPost GetHeadTcpIpBinaryFile()
        {
            try
            {
                if (m_BinFile == null)
                {
                    throw new ArgumentException("Файл конфигурации не создан");
                }
                return m_BinFile.GetHeadTcpIp();
            }
            catch (Exception exp)
            {
                ShowBinaryFileError(exp);
                return default(HeadTcpIpMGPost);
            }
        }

        /// <summary>
        /// Saves the header part chosen by eSaveHead, eAlleHead by default; without an open file it
        /// only reports the error.
        /// </summary>
        public void SaveHeadBinaryFile(SaveHeadGMPost eSaveHead = SaveHeadGMPost.eAlleHead)
        {
            try
            {
                if (m_BinFile == null)
                {
                    throw new ArgumentException("Файл конфигурации не создан");
                }
                m_BinFile.SaveHead(eSaveHead);
            }
            catch (Exception exp)
            {
                ShowBinaryFileError(exp);
            }
        }

        /// <summary>
        /// Passes the text to m_BinFile.SavePassword after the same open-file guard.
        /// </summary>
        public void SavePasswordBinaryFile(string strPassword)
        {
            try
            {
                if (m_BinFile == null)
                {
                    throw new ArgumentException("Файл конфигурации не создан");
                }
                m_BinFile.SavePassword(strPassword);
            }
            catch (Exception exp)
            {
                ShowBinaryFileError(exp);
            }
        }

        /// <summary>
        /// Passes the description to m_BinFile.SaveDescription after the open-file guard.
        /// </summary>
        public void SaveDescriptionBinaryFile(string strDescription)
        {
            try
            {
                if (m_BinFile == null)
                {
                    throw new ArgumentException("Файл конфигурации не создан");
                }
                m_BinFile.SaveDescription(strDescription);
            }
            catch (Exception exp)
            {
                ShowBinaryFileError(exp);
            }
        }

        /// <summary>
        /// No guard here: with no file open, the NullReferenceException is logged through CError
        /// and no message box is shown.
        /// </summary>
        public void SetHeadBinaryFile(HeadFileMGPost head)
        {
            try
            {
                m_BinFile.SetHead(head);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// No open-file guard; failures are only logged.
        /// </summary>
        public void SetHeadTcpIpBinaryFile(HeadTcpIpMGPost head)
        {
            try
            {
                m_BinFile.SetHeadTcpIp(head);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// No open-file guard; failures are only logged.
        /// </summary>
        public void SetHeadTcpIpServerBinaryFile(HeadTcpIpServerMGPost head)
        {
            try
            {
                m_BinFile.SetHeadTcpIpServer(head);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Returns an empty string when no file is open or the read fails.
        /// </summary>
        public string GetPasswordBinaryFile()
        {
            string strPassword = string.Empty;
            try
            {
                if (m_BinFile == null)
                {
                    throw new ArgumentException("Файл конфигурации не создан");
                }
                strPassword = m_BinFile.ReadPassword();
            }
            catch (Exception exp)
            {
                ShowBinaryFileError(exp);
            }
            return strPassword;
        }

        /// <summary>
        /// Returns an empty string when no file is open or the read fails.
        /// </summary>
        public string GetDescriptionDevBinaryFile()
        {
            string strDescription = string.Empty;
            try
            {
                if (m_BinFile == null)
                {
                    throw new ArgumentException("Файл конфигурации не создан");
                }
                strDescription = m_BinFile.ReadDescriptionDev();
            }
            catch (Exception exp)
            {
                ShowBinaryFileError(exp);
            }
            return strDescription;
        }

        /// <summary>
        /// Forwards the image bytes, sizes and id to m_BinFile.SaveImage after the open-file guard.
        /// </summary>
        public void SaveImageBinaryFile(byte[] byImage, int nSizeDescripSh, int nSizeSh, int nIdImage)
        {
            try
            {
                if (m_BinFile == null)
                {
                    throw new ArgumentException("Файл конфигурации не создан");
                }
                m_BinFile.SaveImage(byImage, nSizeDescripSh, nSizeSh, nIdImage);
            }
            catch (Exception exp)
            {
                ShowBinaryFileError(exp);
            }
        }

        /// <summary>
        /// The stream is passed by ref, so m_BinFile.ReadImage can replace it; on error the
        /// caller's stream is left as it was.
        /// </summary>
        public void ReadImageBinaryFile(ref Stream strim, int nSizeDescripSh, int nSizeSh, int nIdImage)
        {
            try
            {
                if (m_BinFile == null)
                {
                    throw new ArgumentException("Файл конфигурации не создан");
                }
                m_BinFile.ReadImage(ref strim, nSizeDescripSh, nSizeSh, nIdImage);
            }
            catch (Exception exp)
            {
                ShowBinaryFileError(exp);
            }
        }

        /// <summary>
        /// nGesamtSize is passed by ref through to m_BinFile.SaveUnterImage.
        /// </summary>
        public void SaveUnterImageBinaryFile(byte[] byImage, int nSizeMainImage, int nSizeDescripSh, int nIdImage, ref int nGesamtSize)
        {
            try
            {
                if (m_BinFile == null)
                {
                    throw new ArgumentException("Файл конфигурации не создан");
                }
                m_BinFile.SaveUnterImage(byImage, nSizeMainImage, nSizeDescripSh, nIdImage, ref nGesamtSize);
            }
            catch (Exception exp)
            {
                ShowBinaryFileError(exp);
            }
        }

        /// <summary>
        /// Both the buffer and nGesamtSize are passed by ref to m_BinFile.ReadUnterImage.
        /// </summary>
        public void ReadUnterImageBinaryFile(ref byte[] buffImage, int nSizeMainImage, int nSizeDescripSh, int nIdImage, ref int nGesamtSize)
        {
            try
            {
                if (m_BinFile == null)
                {
                    throw new ArgumentException("Файл конфигурации не создан");
                }
                m_BinFile.ReadUnterImage(ref buffImage, nSizeMainImage, nSizeDescripSh, nIdImage, ref nGesamtSize);
            }
            catch (Exception exp)
            {
                ShowBinaryFileError(exp);
            }
        }

        /// <summary>
        /// This and the other device, sensor and count methods below call m_BinFile without a
        /// guard; any failure is only logged.
        /// </summary>
        public void SaveConfigDevBinaryFile(ConfigShDevBin config, string strDescription, int nIndexDev)
        {
            try
            {
                m_BinFile.SaveConfigDevBinaryFile(config, strDescription, nIndexDev);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// config and strDescription are passed by ref and receive what the file holds for device
        /// nIndexDev.
        /// </summary>
        public void ReadConfigDevBinaryFile(ref ConfigShDevBin config, ref string strDescription, int nIndexDev)
        {
            try
            {
                m_BinFile.ReadConfigDevBinaryFile(ref config, ref strDescription, nIndexDev);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Saves a sub-device's configuration, with its indexes and nAktivSh, through
        /// m_BinFile.SaveConfigUnterDevBinaryFile.
        /// </summary>
        public void SaveUnterConfigUnterDevBinaryFile(ConfigUnterShDevBin config, int nSizeImage, string strDescription, int nIndexDev, int nIndexUnterDev, int nAktivSh)
        {
            try
            {
                m_BinFile.SaveConfigUnterDevBinaryFile(config, nSizeImage, strDescription, nIndexDev, nIndexUnterDev, nAktivSh);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Fills config and strDescription by ref for the given device and sub-device.
        /// </summary>
        public void ReadConfigUnterDevBinaryFile(ref ConfigUnterShDevBin config, int nSizeImage, ref string strDescription, int nIndexDev, int nIndexUnterDev, int nAktivSh)
        {
            try
            {
                m_BinFile.ReadConfigUnterDevBinaryFile(ref config, nSizeImage, ref strDescription, nIndexDev, nIndexUnterDev, nAktivSh);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Saves a sub-device description through m_BinFile.SaveUnterDescriptionDevBinaryFile.
        /// </summary>
        public void SaveUnterDescriptionDevBinaryFile(int nSizeDescription, int nSizeImage, string strDescription, int nIndexDev)
        {
            try
            {
                m_BinFile.SaveUnterDescriptionDevBinaryFile(nSizeDescription, nSizeImage, strDescription, nIndexDev);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Reads a sub-device description into strDescription by ref.
        /// </summary>
        public void ReadUnterDescriptionDevBinaryFile(int nSizeDescription, int nSizeImage, ref string strDescription, int nIndexDev)
        {
            try
            {
                m_BinFile.ReadUnterDescriptionDevBinaryFile(nSizeDescription, nSizeImage, ref strDescription, nIndexDev);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// This overload passes nGesamtSize; the next one reads the same sensor type without it.
        /// </summary>
        public void ReadConfigSensorBinaryFile(ref ConfigSensorDevBin sensor, int nSizeImage, int nSizeDescription, int nGesamtSize, int nIndexDev)
        {
            try
            {
                m_BinFile.ReadConfigSensorBinaryFile(ref sensor, nSizeImage, nSizeDescription, nGesamtSize, nIndexDev);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Reads sensor data for device nIndexDev without the nGesamtSize argument.
        /// </summary>
        public void ReadConfigSensorBinaryFile(ref ConfigSensorDevBin sensor, int nSizeImage, int nSizeDescription, int nIndexDev)
        {
            try
            {
                m_BinFile.ReadConfigSensorBinaryFile(ref sensor, nSizeImage, nSizeDescription, nIndexDev);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Reads a ConfigSensorDevBin for a device and sub-device.
        /// </summary>
        public void ReadConfigSensorGMPU125BinaryFile(ref ConfigSensorDevBin sensor, int nSizeImage, int nSizeDescription, int nIndexDev, int nIndexUnterDev, int nGesamtSize)
        {
            try
            {
                m_BinFile.ReadConfigSensorGMPU125BinaryFile(ref sensor, nSizeImage, nSizeDescription, nIndexDev, nIndexUnterDev, nGesamtSize);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Same call with the ConfigSensorDevBin125 type; overload resolution picks the matching
        /// m_BinFile method.
        /// </summary>
        public void ReadConfigSensorGMPU125BinaryFile(ref ConfigSensorDevBin125 sensor, int nSizeImage, int nSizeDescription, int nIndexDev, int nIndexUnterDev, int nGesamtSize)
        {
            try
            {
                m_BinFile.ReadConfigSensorGMPU125BinaryFile(ref sensor, nSizeImage, nSizeDescription, nIndexDev, nIndexUnterDev, nGesamtSize);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Reads a ConfigSensorDevBin125 through m_BinFile.ReadConfigSensorMAG125BinaryFile.
        /// </summary>
        public void ReadConfigSensorMAG125BinaryFile(ref ConfigSensorDevBin125 sensor, int nSizeImage, int nSizeDescription, int nIndexDev, int nGesamtSize)
        {
            try
            {
                m_BinFile.ReadConfigSensorMAG125BinaryFile(ref sensor, nSizeImage, nSizeDescription, nIndexDev, nGesamtSize);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Saves a ConfigSensorDevBin; the next overload saves the 125 variant.
        /// </summary>
        public void SaveConfigSensorBinaryFile(ConfigSensorDevBin sensor, int nSizeImage, int nSizeDescription, int nGesamtSize, int nIndexDev)
        {
            try
            {
                m_BinFile.SaveConfigSensorBinaryFile(sensor, nSizeImage, nSizeDescription, nGesamtSize, nIndexDev);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Saves a ConfigSensorDevBin125 with the same size and index arguments.
        /// </summary>
        public void SaveConfigSensorBinaryFile(ConfigSensorDevBin125 sensor, int nSizeImage, int nSizeDescription, int nGesamtSize, int nIndexDev)
        {
            try
            {
                m_BinFile.SaveConfigSensorBinaryFile(sensor, nSizeImage, nSizeDescription, nGesamtSize, nIndexDev);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Saves a ConfigSensorDevBin for a device and sub-device.
        /// </summary>
        public void SaveConfigSensorGMPU125BinaryFile(ConfigSensorDevBin sensor, int nSizeImage, int nSizeDescription, int nIndexDev, int nIndexUnterDev, int nGesamtSize)
        {
            try
            {
                m_BinFile.SaveConfigSensorGMPU125BinaryFile(sensor, nSizeImage, nSizeDescription, nIndexDev, nIndexUnterDev, nGesamtSize);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Saves the ConfigSensorDevBin125 variant for a device and sub-device.
        /// </summary>
        public void SaveConfigSensorGMPU125BinaryFile(ConfigSensorDevBin125 sensor, int nSizeImage, int nSizeDescription, int nIndexDev, int nIndexUnterDev, int nGesamtSize)
        {
            try
            {
                m_BinFile.SaveConfigSensorGMPU125BinaryFile(sensor, nSizeImage, nSizeDescription, nIndexDev, nIndexUnterDev, nGesamtSize);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Reads one sub-device's sensor data into sensor by ref.
        /// </summary>
        public void ReadUnterSensorBinaryFile(ref ConfigSensorDevBin sensor, int nSizeImage, int nSizeDescription, int nGesamtSize, int nIndexDev, int nIndexUnterDev)
        {
            try
            {
                m_BinFile.ReadUnterSensor(ref sensor, nSizeImage, nSizeDescription, nGesamtSize, nIndexDev, nIndexUnterDev);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        public void SaveUnterSensorBinaryFile(ref ConfigSensorDevBin sensor, int nSizeImage, int nSizeDescription, int nGesamtSize, int nIndexDev, int nIndexUnterDev)
        {
        }

        /// <summary>
        /// Writes a sensor count for device nIndexDev through
        /// m_BinFile.SaveConfigAnzahlSensorBinaryFile.
        /// </summary>
        public void SaveConfigAnzahlSensorBinaryFile(int nAnzahl, int nSizeImage, int nSizeDescription, int nIndexDev, int nGesamtSize)
        {
            try
            {
                m_BinFile.SaveConfigAnzahlSensorBinaryFile(nAnzahl, nSizeImage, nSizeDescription, nIndexDev, nGesamtSize);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// The Mag variant takes no device index.
        /// </summary>
        public void SaveConfigAnzahlSensorMAGBinaryFile(int nAnzahl, int nSizeImage, int nSizeDescription, int nGesamtSize)
        {
            try
            {
                m_BinFile.SaveConfigAnzahlSensorMAGBinaryFile(nAnzahl, nSizeImage, nSizeDescription, nGesamtSize);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Returns the sensor count through nAnzahl by ref; on failure nAnzahl keeps the caller's
        /// value.
        /// </summary>
        public void ReadConfigAnzahlSensorBinaryFile(ref int nAnzahl, int nSizeImage, int nSizeDescription, int nIndexDev, int nGesamtSize)
        {
            try
            {
                m_BinFile.ReadConfigAnzahlSensorBinaryFile(ref nAnzahl, nSizeImage, nSizeDescription, nIndexDev, nGesamtSize);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Mag variant of the count read, without a device index.
        /// </summary>
        public void ReadConfigAnzahlSensorMAGBinaryFile(ref int nAnzahl, int nSizeImage, int nSizeDescription, int nGesamtSize)
        {
            try
            {
                m_BinFile.ReadConfigAnzahlSensorMAGBinaryFile(ref nAnzahl, nSizeImage, nSizeDescription, nGesamtSize);
            }
            catch (Exception exp)
            {
                CError.WriteErrorFile(exp, true);
            }
        }

        /// <summary>
        /// Reports whether an m_BinFile object exists, not whether opening it succeeded.
        /// </summary>
        public bool IsErstellenBinFile()
        {
            return m_BinFile != null;
        }
        #endregion
    }
    #endregion
}
