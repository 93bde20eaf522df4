/*
 * Runs a device firmware update over a serial port from one window. The user opens a port,
 * searches addresses for a device, and can then send info, CRC-clear or reset commands or a
 * firmware file. Every exchange runs on one background thread started by Run. Run disables the
 * buttons until the thread ends and then re-enables them on the UI thread. Connect, FindDevice and
 * SendOperation share m_Port, m_byAddress and the global State flags, so the order is: open the
 * port, find the device, then use the address-based commands. An upload needs only an open port,
 * and the reboot after it is sent only when an address is known.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using Base;

namespace Configurator
{
    /// <summary>
    /// Окно обновления прошивки прибора (GMV2_UpdateSoft): порт, поиск прибора, сведения о нём,
    /// очистка CRC, сброс и передача прошивки по XModem. Обмен идёт в фоновом потоке, ответы
    /// прибора разбирает ReadData.GetData
    /// </summary>
    public class FormUpdateSoft : Form
    {
        public ToolStrip m_ToolStrip = new ToolStrip();
        public ToolStripComboBox m_ComboPort = new ToolStripComboBox();
        public ToolStripButton m_ButtonConnect = new ToolStripButton("Подключить");
        public ToolStripButton m_ButtonFind = new ToolStripButton("Найти прибор");
        public ToolStripButton m_ButtonInfo = new ToolStripButton("Информация о приборе");
        public ToolStripButton m_ButtonClearCrc = new ToolStripButton("Очистить CRC");
        public ToolStripButton m_ButtonReset = new ToolStripButton("Сбросить");
        public ToolStripButton m_ButtonUpdate = new ToolStripButton("Обновить прошивку…");
        public Label m_LabelInfo = new Label();
        public ProgressBar m_ProgressBar = new ProgressBar();
        public StatusStrip m_StatusStrip = new StatusStrip();
        public ToolStripStatusLabel m_LabelStatus = new ToolStripStatusLabel();

        /// <summary>
        /// Replaced on every open attempt in Connect. A failed Open leaves an unopened object here,
        /// so IsOpen stays false and the exchange buttons stay off.
        /// </summary>
        public SerialPort m_Port;
        /// <summary>
        /// Parses every reply and builds the search and command frames. FindDevice resets the scan
        /// position it keeps before each search.
        /// </summary>
        public ReadData m_ReadData = new ReadData(TypeDeviceGM.GMV2_UpdateSoft);
        private Interface Control = new Interface();
        // Адрес найденного прибора; null - прибор не найден
        private byte? m_byAddress;
        /// <summary>
        /// The single background exchange. Connect and Run both do nothing while it is alive, so
        /// the port is not closed or shared during an exchange.
        /// </summary>
        private Thread m_Thread;

        public FormUpdateSoft()
        {
            Text = "Обновление прошивки прибора";
            ClientSize = new Size(800, 320);
            StartPosition = FormStartPosition.CenterScreen;

            m_ComboPort.Width = 160;
            // Кнопки переносятся на вторую строку, если не помещаются
            m_ToolStrip.LayoutStyle = ToolStripLayoutStyle.Flow;
            m_ToolStrip.Items.AddRange(new ToolStripItem[] { new ToolStripLabel("Порт:"), m_ComboPort, m_ButtonConnect, new ToolStripSeparator(),
                                                             m_ButtonFind, m_ButtonInfo, m_ButtonClearCrc, m_ButtonReset, m_ButtonUpdate });
            m_ButtonConnect.Click += delegate { Connect(); };
            // The search and the three commands go through Run, so they run off the UI thread, and
            // a click during a running exchange does nothing.
            m_ButtonFind.Click += delegate { Run(FindDevice); };
            m_ButtonInfo.Click += delegate { Run(delegate { SendOperation(TypeOperationGMUpdate.eDefaultSetting, "Информация о приборе"); }); };
            m_ButtonClearCrc.Click += delegate { Run(delegate { SendOperation(TypeOperationGMUpdate.eClearCrc, "Очистка CRC"); }); };
            m_ButtonReset.Click += delegate { Run(delegate { SendOperation(TypeOperationGMUpdate.eResetDevice, "Сброс прибора"); }); };
            // The update button first shows the file dialog on the UI thread and only then hands
            // the transfer to Run.
            m_ButtonUpdate.Click += delegate { UpdateSoft(); };

            m_LabelInfo.Dock = DockStyle.Fill;
            m_LabelInfo.Padding = new Padding(10);
            m_LabelInfo.Font = new Font(Font.FontFamily, 11);
            m_ProgressBar.Dock = DockStyle.Bottom;
            m_StatusStrip.Items.Add(m_LabelStatus);
            // The Fill label is added first because docking is laid out from the last-added
            // control backward. The status strip, tool strip and progress bar therefore take their
            // edges before the label fills the rest.
            Controls.Add(m_LabelInfo);
            Controls.Add(m_ProgressBar);
            Controls.Add(m_ToolStrip);
            Controls.Add(m_StatusStrip);

            // Shows whatever InfoAboutDevice holds at start-up. With no port open yet,
            // EnableButtons leaves only Connect usable.
            ShowInfo();
            EnableButtons();
            // The combo is cleared and refilled with the port names found on the machine. The show
            // action runs only when at least one name was added, so it never works on an empty
            // list.
            Control.SetActionControlButton(m_ToolStrip, TypWindows.eFindAdapter, false, null, TypeActionForControl.eClear, m_ComboPort);
            foreach (string strPort in SerialPort.GetPortNames())
            {
                Control.SetActionControlButton(m_ToolStrip, TypWindows.eFindAdapter, false, strPort, TypeActionForControl.eAdd, m_ComboPort);
            }
            if (m_ComboPort.Items.Count > 0)
            {
                Control.SetActionControlButton(m_ToolStrip, TypWindows.eFindAdapter, false, null, TypeActionForControl.eIndexShowStringComboBox, m_ComboPort);
            }
        }

        /// <summary>
        /// Подключить: открыть порт, названный в списке (имя можно ввести); повторно - закрыть
        /// </summary>
        private void Connect()
        {
            // Connecting or disconnecting during an exchange is ignored, so the background thread
            // keeps its port.
            if (m_Thread != null && m_Thread.IsAlive)
                return;
            // Both opening and closing reset the shared device state and forget the address. After
            // any port change the device must be searched for again before Info, Clear CRC or
            // Reset are enabled.
            State.ResetDefaultState(TypeDeviceGM.GMV2_UpdateSoft);
            m_byAddress = null;
            if (m_Port != null && m_Port.IsOpen)
            {
                m_Port.Close();
                Control.SetActionControlButton(m_ToolStrip, TypWindows.eFindAdapter, false, null, TypeActionForControl.eClosePort, m_ComboPort, m_ButtonConnect);
                Control.LightListComPort(this, m_ComboPort, LightComPort.eNotConnected);
                SetStatus("Порт закрыт");
            }
            else
            {
                try
                {
                    // The name comes from the trimmed combo text, so a port typed by hand works as
                    // well as one picked from the list. Only the rate, 19200, is set; the other
                    // line settings keep the SerialPort defaults.
                    m_Port = new SerialPort(m_ComboPort.Text.Trim(), 19200);
                    m_Port.Open();
                    Control.SetActionControlButton(m_ToolStrip, TypWindows.eFindAdapter, false, null, TypeActionForControl.eOpenPort, m_ComboPort, m_ButtonConnect);
                    Control.LightListComPort(this, m_ComboPort, LightComPort.eWaitConnected);
                    SetStatus("Порт " + m_Port.PortName + " открыт");
                }
                catch (Exception ex)
                {
                    // A port that cannot be opened ends here: the error is logged, the port light
                    // shows an error and the status line carries the message.
                    CError.WriteErrorFile(ex, false);
                    Control.LightListComPort(this, m_ComboPort, LightComPort.eError);
                    SetStatus("Порт не открыт: " + ex.Message);
                }
            }
            // Runs after either branch so the buttons match the new port state.
            EnableButtons();
        }

        /// <summary>
        /// Обмен с прибором в фоновом потоке; кнопки недоступны, пока он идёт
        /// </summary>
        private void Run(ThreadStart action)
        {
            if (m_Thread != null && m_Thread.IsAlive)
                return;
            m_Thread = new Thread(delegate()
            {
                try
                {
                    // Stale bytes from an earlier exchange are dropped first, so the reply read
                    // next belongs to this request.
                    m_Port.DiscardInBuffer();
                    action();
                }
                catch (Exception ex)
                {
                    // A failure is logged and shown on the status line. Left uncaught on this
                    // thread, it would end the process.
                    CError.WriteErrorFile(ex, true);
                    SetStatus("Ошибка обмена: " + ex.Message);
                }
                // Buttons may only be changed on the UI thread, hence Invoke. The check skips that
                // call when the window was closed while the thread ran.
                if (!IsDisposed)
                    Invoke((MethodInvoker)EnableButtons);
            });
            // A background thread does not keep the process alive after the window closes.
            m_Thread.IsBackground = true;
            // All buttons, Connect included, are disabled before the thread starts, so no second
            // click gets in between.
            EnableButtons(false);
            m_Thread.Start();
        }

        private void EnableButtons()
        {
            EnableButtons(true);
        }

        private void EnableButtons(bool bEnabled)
        {
            // bEnabled false means an exchange is running. Every exchange button also needs an
            // open port. Info, Clear CRC and Reset further need a found address, because
            // SendOperation reads m_byAddress.Value. The update needs only the port.
            bool bOpen = bEnabled && m_Port != null && m_Port.IsOpen;
            m_ButtonConnect.Enabled = bEnabled;
            m_ButtonFind.Enabled = bOpen;
            m_ButtonInfo.Enabled = m_ButtonClearCrc.Enabled = m_ButtonReset.Enabled = bOpen && m_byAddress != null;
            m_ButtonUpdate.Enabled = bOpen;
        }

        private void SetStatus(string str)
        {
            // Called from both threads. From the background thread the call is marshalled to the
            // UI thread and repeated there.
            if (InvokeRequired)
                Invoke((MethodInvoker)delegate { SetStatus(str); });
            else
                m_LabelStatus.Text = str;
        }

        /// <summary>
        /// Кадр прибору и его ответ через ReadData.GetData: true, если пришёл кадр с верной суммой
        /// </summary>
        private bool Exchange(byte[] byArray, int nTimeout)
        {
            m_Port.Write(byArray, 0, byArray.Length);
            // A reply of five bytes or fewer is taken as no answer without being parsed. A longer
            // one counts only if GetData accepts its checksum and contents.
            byte[] byAnswer = CUpdateSoft.ReadAnswer(m_Port, nTimeout);
            return byAnswer.Length > 5 && m_ReadData.GetData(byAnswer, TypeDeviceGM.GMV2_UpdateSoft);
        }

        /// <summary>
        /// Поиск прибора: адреса по очереди (CrcFindDeviceMaster), пока прибор не ответит
        /// </summary>
        private void FindDevice()
        {
            // The old address is forgotten first, so a failed search leaves the address-based
            // buttons disabled.
            m_byAddress = null;
            Control.LightListComPort(this, m_ComboPort, LightComPort.eWaitConnected);
            SetStatus("Поиск прибора…");
            // Restarts the scan at its first address.
            m_ReadData.ResetIndexDevice();
            byte byAddress = 0;
            bool bNext = true;
            while (bNext)
            {
                byte[] byArray = new byte[6];
                // Fills the probe for the next address and returns false for the last one; that
                // probe is still sent below, and then the loop ends. One full search probes 0xFD
                // and then 0x33 through 0x54, 35 addresses, each with a 200 ms timeout.
                bNext = m_ReadData.CrcFindDeviceMaster(ref byArray, ref byAddress);
                if (Exchange(byArray, 200))
                {
                    // The first address that answers with a valid frame is kept and the search
                    // stops.
                    m_byAddress = byAddress;
                    Control.LightListComPort(this, m_ComboPort, LightComPort.eConnected);
                    SetStatus("Прибор найден, адрес 0x" + byAddress.ToString("X2"));
                    return;
                }
            }
            Control.LightListComPort(this, m_ComboPort, LightComPort.eError);
            SetStatus("Прибор не найден");
        }

        /// <summary>
        /// Запрос информации о приборе (0x9F), очистки CRC (0xFA) или сброса (0xA0)
        /// </summary>
        private void SendOperation(TypeOperationGMUpdate Operation, string strName)
        {
            // SetDefaultReset writes the header and the command into byte 5 but keeps byte 1, so
            // the address written first survives. The last byte is then replaced with the
            // checksum.
            byte[] byArray = new byte[8];
            // Value does not meet null on this path, because the three buttons that lead here are
            // enabled only once an address is found.
            byArray[1] = m_byAddress.Value;
            m_ReadData.SetDefaultReset(ref byArray, Operation);
            byArray[byArray.Length - 1] = (byte)m_ReadData.GetCrc(byArray);
            // Ответ 0x9F ставит bUpdateInfoOnForm, если информацию запросили
            State.bGetInfoSystem = Operation == TypeOperationGMUpdate.eDefaultSetting;
            // All three commands get a 1000 ms timeout, longer than the 200 ms of a search probe.
            bool bAnswer = Exchange(byArray, 1000);
            // The reply parser raises the flag on the background thread. Here it is lowered and
            // the label is redrawn on the UI thread, so Clear CRC and Reset, which leave it down,
            // do not touch the label.
            if (State.bUpdateInfoOnForm)
            {
                State.bUpdateInfoOnForm = false;
                Invoke((MethodInvoker)ShowInfo);
            }
            SetStatus(strName + (bAnswer ? ": прибор ответил" : ": нет ответа"));
        }

        /// <summary>
        /// Тип и версии из InfoAboutDevice
        /// </summary>
        private void ShowInfo()
        {
            // Reads whatever InfoAboutDevice last stored, so before any reply it shows that
            // store's starting values.
            InfoDevice Info = InfoAboutDevice.GetInfoDevice();
            // The device type is shown as two hex digits, and the program version joins number and
            // revision with a dot: program 3, revision 12 reads as 3.12.
            m_LabelInfo.Text = "Тип прибора: 0x" + Info.nTypyDevice.ToString("X2") + Environment.NewLine +
                               "Количество ШС: " + InfoAboutDevice.GetCountSH() + Environment.NewLine +
                               "Версия программы: " + Info.nNumberProgramSoft + "." + Info.nNumberRevisionProgramSoft + Environment.NewLine +
                               "Ревизия устройства: " + Info.nNumberRevisionDevice + Environment.NewLine +
                               "Ревизия платы: " + Info.nNumberRevisionHardware;
        }

        /// <summary>
        /// Выбор файла прошивки и его передача; после неё прибор перезапускается (RebootDevice)
        /// </summary>
        private void UpdateSoft()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Файл прошивки";
            // Cancelling the dialog starts no exchange.
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            // The path is copied into a local so the thread uses the file chosen now.
            string strFile = dlg.FileName;
            Run(delegate
            {
                SetStatus("Передача прошивки…");
                bool bSent = CUpdateSoft.SendFile(m_Port, strFile, m_ProgressBar);
                SetStatus(bSent ? "Прошивка передана" : "Передача прошивки прервана");
                // Without a found address no reboot frame is sent, and the status line keeps the
                // transfer result alone.
                if (bSent && m_byAddress != null)
                {
                    byte[] byArray = new byte[6];
                    byte byAddress = m_byAddress.Value;
                    m_ReadData.RebootDevice(ref byArray, ref byAddress);
                    // The reply to the reboot frame is not checked.
                    Exchange(byArray, 1000);
                }
            });
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Closing the window releases the port so it can be opened again elsewhere.
            if (m_Port != null && m_Port.IsOpen)
                m_Port.Close();
            base.OnFormClosed(e);
        }
    }
}
