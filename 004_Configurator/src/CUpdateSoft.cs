using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using Base;

namespace Configurator
{
    /// <summary>
    /// Обмен окна обновления прошивки (GMV2_UpdateSoft) с прибором по последовательному порту
    /// </summary>
    public static class CUpdateSoft
    {
        /// <summary>
        /// Ответ прибора: байты, пришедшие за nTimeout мс, до первой паузы в 50 мс после них
        /// (пустой массив, если ответа нет)
        /// </summary>
        public static byte[] ReadAnswer(SerialPort Port, int nTimeout)
        {
            List<byte> listAnswer = new List<byte>();
            DateTime dtEnd = DateTime.Now.AddMilliseconds(nTimeout);
            while (Port.IsOpen && DateTime.Now < dtEnd)
            {
                int nCount = Port.BytesToRead;
                if (nCount > 0)
                {
                    byte[] aRead = new byte[nCount];
                    nCount = Port.Read(aRead, 0, nCount);
                    for (int i = 0; i < nCount; i++)
                        listAnswer.Add(aRead[i]);
                    dtEnd = DateTime.Now.AddMilliseconds(50);
                }
                else
                    Thread.Sleep(5);
            }
            return listAnswer.ToArray();
        }

        /// <summary>
        /// Передача файла прошивки по XModem: State.lShowRecord считает принятые прибором блоки,
        /// Bar продвигается на шаг за блок. Возвращает true, если прибор подтвердил конец передачи
        /// </summary>
        public static bool SendFile(SerialPort Port, string strFile, ProgressBar Bar)
        {
            Interface Control = new Interface();
            CXModem.ReadFileSource(strFile);
            CXModem XModem = new CXModem(Port, XmodemVariants.XModem19200CRC);
            State.lShowRecord = 0;
            if (!XModem.StartSaveFile())
                return false;

            // Блоков на один больше GetCountPaket(): последний неполный (или пустой) блок
            MethodInvoker SetMaximum = delegate { Bar.Value = 0; Bar.Maximum = XModem.GetCountPaket() + 1; };
            if (Bar.InvokeRequired)
                Bar.Invoke(SetMaximum);
            else
                SetMaximum();

            int nCountFehlerPacket = 0;
            while (true)
            {
                switch (XModem.FoundAntwort(ReadAnswer(Port, 1000), nCountFehlerPacket))
                {
                    case TypeActionXmodem.eStartSendPaket:
                        // 'C': прибор готов, первый блок
                        nCountFehlerPacket = 0;
                        XModem.SendPacket();
                        break;

                    case TypeActionXmodem.eSendPaket:
                        // ACK: блок принят, следующий
                        nCountFehlerPacket = 0;
                        Control.UpdateProgressBar(Bar, null);
                        State.lShowRecord++;
                        XModem.NextPacket(ref State.lShowRecord);
                        XModem.SendPacket();
                        break;

                    case TypeActionXmodem.eEndSendPacket:
                        // ACK последнего блока: конец передачи, прибор подтверждает его ACK
                        Control.UpdateProgressBar(Bar, null);
                        XModem.SendEndPaket();
                        return Array.IndexOf(ReadAnswer(Port, 1000), (byte)6) > -1;

                    case TypeActionXmodem.eStopPaket:
                        XModem.SendStopPaket();
                        return false;

                    default:
                        // NAK, нет ответа или не тот ответ: повтор ('A' или тот же блок)
                        nCountFehlerPacket++;
                        XModem.SendPacket();
                        break;
                }
            }
        }
    }
}
