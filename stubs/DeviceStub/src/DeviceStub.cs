// DeviceStub: a stand-in for the alarm-panel device on the other end of a serial line (a
// linked pseudo-terminal pair made by socat), for the firmware update window (GMV2_UpdateSoft).
// It answers the update program's frames as the device would: a frame with no data (the
// address scan of ReadData.CrcFindDeviceMaster, ReadData.RebootDevice) gets an empty frame back,
// 0x9F gets the identification from device.ini, 0xFA (clear CRC) and 0xA0 (reset) are confirmed
// with their code, any other code gets 0x81. Frames are checksummed with Base's CRC.CRC_16 in
// the last byte. It receives a firmware file as CXModem sends it ('A' answered by 'C', blocks
// checked with CRC16CCITT and answered ACK or NAK, EOT ends, CAN stops) and writes the image to
// a file.
//
// Start: LD_PRELOAD=stubs/bin/ptyshim.so mono DeviceStub.exe <port> <image file> [device.ini]
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using Base;

namespace DeviceStub
{
    static class Program
    {
        const byte SOH = 1, STX = 2, EOT = 4, ACK = 6, NAK = 21, CAN = 24;

        static SerialPort m_Port;
        static CRC m_Crc = new CRC();
        static CRC16CCITT m_Crc16 = new CRC16CCITT(CRC16CCITT.InitialCrcValue.Zeros);
        static byte m_byAddress;
        static byte[] m_aIdentification;
        static string m_strImage;

        // Принимаемый образ: null вне передачи
        static List<byte> m_Image;
        static byte m_byNextBlock;

        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: DeviceStub.exe <port> <image file> [device.ini]");
                return 2;
            }
            m_strImage = args[1];
            string strIni = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "device.ini");
            CIniFiles ini = new CIniFiles(strIni);
            m_byAddress = ReadByte(ini, "Address");
            m_aIdentification = new byte[] { ReadByte(ini, "Type"), ReadByte(ini, "SubType"),
                                             ReadByte(ini, "SoftRevision"), ReadByte(ini, "SoftVersion"),
                                             ReadByte(ini, "DeviceRevision"), ReadByte(ini, "HardwareRevision") };

            m_Port = new SerialPort(args[0], 19200);
            m_Port.ReadTimeout = 1000;
            m_Port.Open();
            Console.WriteLine("ready: address 0x{0:X2} on {1}", m_byAddress, args[0]);

            while (true)
            {
                int nByte;
                try
                {
                    nByte = m_Port.ReadByte();
                }
                catch (TimeoutException)
                {
                    continue;
                }
                if (nByte < 0)
                    return 0;

                if (nByte == 0xAA)
                    Frame();
                else if (nByte == 'A')
                {
                    // Начало передачи: прибор просит блоки с CRC
                    m_Image = new List<byte>();
                    m_byNextBlock = 1;
                    Write('C');
                }
                else if (m_Image != null && (nByte == SOH || nByte == STX))
                    Block(nByte == SOH ? 128 : 1024);
                else if (m_Image != null && nByte == EOT)
                {
                    File.WriteAllBytes(m_strImage, m_Image.ToArray());
                    Console.WriteLine("image: {0} bytes written to {1}", m_Image.Count, m_strImage);
                    m_Image = null;
                    Write(ACK);
                }
                else if (m_Image != null && nByte == CAN)
                {
                    Console.WriteLine("transfer stopped after {0} bytes", m_Image.Count);
                    m_Image = null;
                }
            }
        }

        static byte ReadByte(CIniFiles ini, string strKey)
        {
            string str = ini.ReadString("Device", strKey, "0").Trim();
            return str.StartsWith("0x") ? Convert.ToByte(str.Substring(2), 16) : Convert.ToByte(str);
        }

        static void Write(params byte[] aData)
        {
            m_Port.Write(aData, 0, aData.Length);
        }

        static void Write(char ch)
        {
            Write((byte)ch);
        }

        static bool ReadExact(byte[] aBuffer, int nOffset, int nCount)
        {
            try
            {
                while (nCount > 0)
                {
                    int n = m_Port.Read(aBuffer, nOffset, nCount);
                    nOffset += n;
                    nCount -= n;
                }
                return true;
            }
            catch (TimeoutException)
            {
                return false;
            }
        }

        /// <summary>
        /// Кадр: 0xAA, адрес, маршрут, счётчик, длина данных N; при N > 0 код и N байт данных;
        /// последний байт - контрольная сумма CRC_16 по остальным
        /// </summary>
        static void Frame()
        {
            byte[] aHead = new byte[5];
            aHead[0] = 0xAA;
            if (!ReadExact(aHead, 1, 4))
                return;
            byte[] aFrame = new byte[aHead[4] == 0 ? 6 : 7 + aHead[4]];
            Array.Copy(aHead, aFrame, 5);
            if (!ReadExact(aFrame, 5, aFrame.Length - 5))
                return;
            if (aFrame[aFrame.Length - 1] != (byte)m_Crc.CRC_16(0, aFrame) || aFrame[1] != m_byAddress)
                return;

            if (aFrame[4] == 0)
            {
                Console.WriteLine("frame without data: answered");
                Answer(aFrame, null);
                return;
            }
            byte byCode = aFrame[5];
            Console.WriteLine("code 0x{0:X2}", byCode);
            if (byCode == 0x9F)
                Answer(aFrame, 0x9F, m_aIdentification);
            else if (byCode == 0xFA)
                Answer(aFrame, 0xFA, 0x00);
            else if (byCode == 0xA0)
            {
                // Сброс: прерванная передача не продолжается
                m_Image = null;
                Answer(aFrame, 0xA0, 0x00);
            }
            else
                Answer(aFrame, 0x81, byCode);
        }

        /// <summary>
        /// Ответ повторяет адрес, маршрут и счётчик запроса; byCode null - кадр без данных
        /// </summary>
        static void Answer(byte[] aRequest, byte? byCode, params byte[] aData)
        {
            byte[] aFrame = new byte[byCode == null ? 6 : 7 + aData.Length];
            Array.Copy(aRequest, aFrame, 4);
            if (byCode != null)
            {
                aFrame[4] = (byte)aData.Length;
                aFrame[5] = byCode.Value;
                Array.Copy(aData, 0, aFrame, 6, aData.Length);
            }
            aFrame[aFrame.Length - 1] = (byte)m_Crc.CRC_16(0, aFrame);
            Write(aFrame);
        }

        /// <summary>
        /// Блок XModem: номер, его дополнение до 255, данные, CRC16CCITT старшим байтом вперёд
        /// </summary>
        static void Block(int nSize)
        {
            byte[] aBlock = new byte[2 + nSize + 2];
            if (!ReadExact(aBlock, 0, aBlock.Length))
            {
                Write(NAK);
                return;
            }
            byte[] aData = new byte[nSize];
            Array.Copy(aBlock, 2, aData, 0, nSize);
            ushort usCrc = (ushort)(aBlock[nSize + 2] << 8 | aBlock[nSize + 3]);
            if (aBlock[0] + aBlock[1] != 255 || m_Crc16.ComputeChecksum(aData) != usCrc)
            {
                Write(NAK);
                return;
            }
            if (aBlock[0] == m_byNextBlock)
            {
                m_Image.AddRange(aData);
                m_byNextBlock++;
                Write(ACK);
            }
            else if (aBlock[0] == (byte)(m_byNextBlock - 1))
                Write(ACK);
            else
                Write(NAK);
        }
    }
}
