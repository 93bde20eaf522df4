/*
 * Sends a byte array read from a file over a serial port in XModem-style blocks, with a CRC16 from
 * m_CRC appended to each block. The caller first calls the static ReadFileSource to load the data
 * shared by all instances, then StartSaveFile to size the first block and set the start state.
 * After that the caller feeds each received buffer to FoundAntwort and, depending on its result,
 * calls SendPacket, NextPacket, SendEndPaket or SendStopPaket. Progress lives both in
 * m_byBlockNumToSend and in State.lShowRecord, which FoundAntwort compares against the file
 * length.
 */
using System;
using System.IO;
using System.IO.Ports;

namespace Base
{
    public class CXModem
    {
        /// <summary>
        /// Static, so every instance sends the same file. It stays null until ReadFileSource runs;
        /// reading its Length before that throws, and the try blocks turn this into a logged
        /// failure.
        /// </summary>
        private static Byte[] m_DataFromFile;

        private byte m_byBlockNumToSend;
        private byte[] m_DataPacketToSend;

        private SerialPort m_Port;

        private XmodemVariants m_Variant;

        private TypeActionXmodem m_TypAction;

        private int m_Packet128NominalSize;
        private int m_Packet1024NominalSize;
        private int m_PacketNominalSize;
        private int m_nCountPacket;
        /// <summary>
        /// The first byte of every frame: 2 for XModem1K, 1 for the two CRC variants.
        /// </summary>
        private byte m_byPacketSizeHeader;

        private CRC16CCITT m_CRC = new CRC16CCITT(CRC16CCITT.InitialCrcValue.Zeros);

        public CXModem(SerialPort Port, XmodemVariants Variant)
        {
            m_Port = Port;

            // Drops stale buffered bytes so the first reply read belongs to this transfer; a
            // closed port is left untouched.
            if (m_Port.IsOpen)
            {
                m_Port.DiscardInBuffer();
                m_Port.DiscardOutBuffer();
            }

            m_Packet128NominalSize = 128;
            m_Packet1024NominalSize = 1024;
            m_PacketNominalSize = m_Packet128NominalSize;
            m_byBlockNumToSend = 1;
            m_DataPacketToSend = null;
            m_Variant = Variant;
            m_nCountPacket = 0;

            if (m_Variant == XmodemVariants.XModem1K)
            {
                Variant = XmodemVariants.XModem1K;
                m_byPacketSizeHeader = 2;
            }
            else if (m_Variant == XmodemVariants.XModem19200CRC || m_Variant == XmodemVariants.XModemCRC)
            {
                Variant = XmodemVariants.XModemChecksum;
                m_byPacketSizeHeader = 1;
            }
        }

        public int Packet1024NominalSize
        {
            get { return m_Packet1024NominalSize; }
            // Non-positive sizes are ignored and the previous size is kept. A new size only takes
            // effect at the next StartSaveFile.
            set { if (value > 0) m_Packet1024NominalSize = value; }
        }

        public int Packet128NominalSize
        {
            get { return m_Packet128NominalSize; }
            set { if (value > 0) m_Packet128NominalSize = value; }
        }

        static public void ReadFileSource(string path)
        {
            m_DataFromFile = File.ReadAllBytes(path);
        }

        public bool StartSaveFile()
        {
            try
            {
                // Counters are reset before the port check, so a start that fails still leaves
                // them at their initial values.
                m_byBlockNumToSend = 1;
                m_DataPacketToSend = null;
                m_nCountPacket = 0;

                if (!m_Port.IsOpen)
                    return false;

                if (m_Variant == XmodemVariants.XModem1K)
                {
                    m_PacketNominalSize = m_Packet1024NominalSize;
                    m_DataPacketToSend = new byte[m_Packet1024NominalSize];
                    Array.Clear(m_DataPacketToSend, 0, m_DataPacketToSend.Length);
                    // A file shorter than one block fills the first block and the rest stays zero.
                    Array.Copy(m_DataFromFile, m_DataPacketToSend, Math.Min(m_DataFromFile.Length, m_DataPacketToSend.Length));
                }
                else if (m_Variant == XmodemVariants.XModem19200CRC || m_Variant == XmodemVariants.XModemCRC)
                {
                    m_PacketNominalSize = m_Packet128NominalSize;
                    m_DataPacketToSend = new byte[m_Packet128NominalSize];
                    Array.Clear(m_DataPacketToSend, 0, m_DataPacketToSend.Length);
                    Array.Copy(m_DataFromFile, m_DataPacketToSend, Math.Min(m_DataFromFile.Length, m_DataPacketToSend.Length));
                }
                else
                {
                    throw new ArgumentException("Не задан тип протокола");
                }

                // The number of full blocks, rounded down. A 300-byte file with 128-byte blocks
                // gives 2, and its 44 leftover bytes go out in a third, zero-padded block built by
                // NextPacket.
                m_nCountPacket = (m_DataFromFile.Length / m_DataPacketToSend.Length);

                // In this state each SendPacket repeats the single start byte instead of sending a
                // frame, until FoundAntwort sees a C.
                m_TypAction = TypeActionXmodem.eStartSendPaket;

                m_Port.Write(new byte[] { 65 }, 0, 1);

                return true;
            }
            catch (Exception exc)
            {
                CError.WriteErrorFile(exc, true);
                return false;
            }
        }

        public TypeActionXmodem FoundAntwort(byte[] byArray, int nCountFehlerPacket)
        {
            try
            {
                // Once SendStopPaket has run, every later reply is ignored.
                if (m_TypAction == TypeActionXmodem.eStopPaket)
                {
                    return TypeActionXmodem.eStopPaket;
                }
                // More than 10 failed packets, as counted by the caller, also ends the transfer.
                if (nCountFehlerPacket > 10)
                {
                    return TypeActionXmodem.eStopPaket;
                }

                //C
                if (Array.IndexOf(byArray, (byte)67) > -1 &&
                    (State.lShowRecord * m_PacketNominalSize) < m_DataFromFile.Length)
                {
                    // Leaving eStartSendPaket makes the next SendPacket send a real frame. Data
                    // remains while State.lShowRecord times the block size is below the file
                    // length: for 300 bytes in 128-byte blocks, 2 gives 256 and the transfer
                    // continues, while 3 gives 384 and it does not.
                    m_TypAction = TypeActionXmodem.eNextSendPaket;
                    return TypeActionXmodem.eStartSendPaket;
                }
                // ACK
                else if (Array.IndexOf(byArray, (byte)6) > -1 &&
                         (State.lShowRecord * m_PacketNominalSize) < m_DataFromFile.Length)
                {
                    return TypeActionXmodem.eSendPaket;
                }
                // NACK
                else if (Array.IndexOf(byArray, (byte)21) > -1)
                {
                    // A NACK asks for the block again whatever the position. Checks run in this
                    // order, so a buffer holding both C and NACK counts as C.
                    return TypeActionXmodem.eRepitionPaket;
                }
                // ACK
                else if (Array.IndexOf(byArray, (byte)6) > -1 &&
                         (State.lShowRecord * m_PacketNominalSize) >= m_DataFromFile.Length)
                {
                    return TypeActionXmodem.eEndSendPacket;
                }

                // Returned when nothing is recognised, including for an empty buffer.
                return TypeActionXmodem.eError;
            }
            catch (Exception exc)
            {
                CError.WriteErrorFile(exc, true);
                return TypeActionXmodem.eError;
            }
        }

        public void SendPacket()
        {
            try
            {
                if (!m_Port.IsOpen)
                    return;
                
                if (m_TypAction == TypeActionXmodem.eStartSendPaket)
                {
                    m_Port.Write(new byte[] { 65 }, 0, 1);
                    return;
                }

                byte[] siByteCheckSumm;

                // The checksum covers the whole block, zero padding included.
                ushort siShortCheckSumm = m_CRC.ComputeChecksum(m_DataPacketToSend);
                siByteCheckSumm = UShortToBytes(siShortCheckSumm);

                // Each write checks the port again, so if the port closes mid-frame the remaining
                // parts are skipped. The frame order is header, block number, its complement,
                // data, then two checksum bytes.
                if (m_Port.IsOpen)
                    m_Port.Write(new byte[] { m_byPacketSizeHeader }, 0, 1);

                if (m_Port.IsOpen)
                    m_Port.Write(new byte[] { m_byBlockNumToSend }, 0, 1);

                // Complement of the block number, so block 1 goes out as 1 followed by 254.
                if (m_Port.IsOpen)
                    m_Port.Write(new byte[] { (byte)(255 - m_byBlockNumToSend) }, 0, 1);

                if (m_Port.IsOpen)
                    m_Port.Write(m_DataPacketToSend, 0, m_DataPacketToSend.Length);

                if (m_Port.IsOpen)
                    m_Port.Write(siByteCheckSumm, 0, siByteCheckSumm.Length);

            }
            catch (Exception exc)
            {
                CError.WriteErrorFile(exc, true);
            }
        }

        public void SendEndPaket()
        {
            if (!m_Port.IsOpen)
                return;

            m_TypAction = TypeActionXmodem.eEndSendPacket;

            // Writes one byte and records the end state; it does not wait for a reply.
            m_Port.Write(new byte[] { 4 }, 0, 1);
        }

        public void SendStopPaket()
        {
            if (!m_Port.IsOpen)
                return;

            m_TypAction = TypeActionXmodem.eStopPaket;

            m_Port.Write(new byte[] { 24 }, 0, 1);
        }


        public XmodemVariants Variant
        {
            get { return m_Variant; }
            set { m_Variant = value; }
        }


        private byte[] UShortToBytes(ushort val)
        {
            // High byte first: 4660 becomes 18, then 52.
            byte byte0 = (byte)(val / 256);
            byte byte1 = (byte)(val % 256);
            return new byte[] { byte0, byte1 };
        }

        public int GetCountPaket()
        {
            return m_nCountPacket;
        }


        public void NextPacket(ref long lPacket)
        {
            try
            {
                // The block number is a byte, so after 255 it wraps to 0.
                m_byBlockNumToSend++;

                // Clearing first makes the tail of a short last block zero.
                Array.Clear(m_DataPacketToSend, 0, m_DataPacketToSend.Length);
                // When lPacket reaches the full-block count, only the remainder is copied, sized
                // from State.lShowRecord. With 300 bytes, 128-byte blocks and both values at 2,
                // that is 44 bytes from offset 256, and lPacket then moves past the last block.
                if (m_nCountPacket == lPacket)
                {
                    int nCountNotMoveZero = m_DataFromFile.Length - (int)State.lShowRecord * m_PacketNominalSize;
                    Array.Copy(m_DataFromFile, lPacket * m_PacketNominalSize, m_DataPacketToSend, 0, nCountNotMoveZero);

                    lPacket++;
                }
                else
                {
                    // Copies one full block starting at lPacket times the block size.
                    Array.Copy(m_DataFromFile, lPacket * m_PacketNominalSize, m_DataPacketToSend, 0, m_DataPacketToSend.Length);
                }
            }
            catch (Exception exc)
            {
                CError.WriteErrorFile(exc, true);
            }
        }

    }
}
