/*
 * Tests the XMODEM upload path through CUpdateSoft and CXModem. The first test joins two
 * pseudo-terminals with socat and starts DeviceStub.exe under mono on one end. It waits for the
 * stub's ready line, sends a file over a SerialPort on the other end, and compares the image the
 * stub wrote. The second test feeds FoundAntwort single reply bytes under set values of the shared
 * static State.lShowRecord and checks the action chosen. Both tests restore the static settings
 * they change.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using Base;
using Configurator;
using Xunit;

namespace Tests.XModemTests
{
    public class XModemTests
    {
        private static Process Start(string strFile, string strArguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(strFile, strArguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            return Process.Start(info);
        }

        /// <summary>
        /// Kills a process that is still running and waits up to 5 seconds for it to end; null or
        /// finished processes are left alone.
        /// </summary>
        private static void Stop(Process process)
        {
            if (process != null && !process.HasExited)
            {
                process.Kill();
                process.WaitForExit(5000);
            }
        }

        /// <summary>
        /// Runs the action on a background thread and reports whether it ended within nTimeout
        /// milliseconds, so a hang fails an assertion instead of blocking; a thread left running
        /// does not keep the process alive.
        /// </summary>
        private static bool Run(ThreadStart action, int nTimeout)
        {
            Thread thread = new Thread(action);
            thread.IsBackground = true;
            thread.Start();
            return thread.Join(nTimeout);
        }

        // The test host runs with stubs/bin/ptyshim.so preloaded (tests/Tests.csproj), so the
        // SerialPort opens the pty here; the stand-in inherits the preload
        [Fact]
        public void FirmwareSentByCXModemArrivesWholeAtTheStandIn()
        {
            string strDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strDir);
            string strPortA = Path.Combine(strDir, "ttyA");
            string strPortB = Path.Combine(strDir, "ttyB");
            string strFirmware = Path.Combine(strDir, "firmware.bin");
            string strImage = Path.Combine(strDir, "image.bin");
            // 434 bytes make three full 128-byte blocks plus 50 more, so the last block is
            // partial; the fixed seed gives the same data on every run.
            byte[] aFirmware = new byte[3 * 128 + 50];
            new Random(10).NextBytes(aFirmware);
            File.WriteAllBytes(strFirmware, aFirmware);
            string strStandIn = Path.Combine(Path.GetDirectoryName(new Uri(typeof(XModemTests).Assembly.CodeBase).LocalPath), "DeviceStub.exe");

            // Error logging is pointed into the temp folder so the test can assert that no error
            // file appears; the finally block restores it.
            string strErrorFile = CError.PathErrorFile;
            CError.PathErrorFile = Path.Combine(strDir, "Error.txt");
            Process socat = null, standIn = null;
            SerialPort port = new SerialPort(strPortA, 19200);
            try
            {
                socat = Start("socat", "pty,raw,echo=0,link=" + strPortA + " pty,raw,echo=0,link=" + strPortB);
                // Waits up to 100 × 50 ms for socat to create both links.
                for (int i = 0; i < 100 && !(File.Exists(strPortA) && File.Exists(strPortB)); i++)
                    Thread.Sleep(50);
                standIn = Start("mono", "\"" + strStandIn + "\" \"" + strPortB + "\" \"" + strImage + "\"");
                string strReady = null;
                Assert.True(Run(() => strReady = standIn.StandardOutput.ReadLine(), 20000), "the stand-in did not start");
                Assert.StartsWith("ready", strReady);

                port.Open();
                ProgressBar bar = new ProgressBar();
                bool bSent = false;
                Assert.True(Run(() => bSent = CUpdateSoft.SendFile(port, strFirmware, bar), 60000), "the transfer did not end");
                Assert.True(bSent);

                // The last block is padded with zeros to 128 bytes
                byte[] aExpected = new byte[4 * 128];
                Array.Copy(aFirmware, aExpected, aFirmware.Length);
                Assert.Equal(aExpected, File.ReadAllBytes(strImage));
                // 434 bytes need four blocks, so the bar's range and final value both count
                // blocks.
                Assert.Equal(4, bar.Maximum);
                Assert.Equal(4, bar.Value);
                Assert.False(File.Exists(CError.PathErrorFile));
            }
            finally
            {
                port.Close();
                Stop(standIn);
                Stop(socat);
                CError.PathErrorFile = strErrorFile;
                Directory.Delete(strDir, true);
            }
        }

        [Fact]
        public void FoundAntwortAnswersCAckNakLastAckAndTooManyFailures()
        {
            string strFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bin");
            File.WriteAllBytes(strFile, new byte[300]);
            CXModem.ReadFileSource(strFile);
            File.Delete(strFile);
            CXModem xmodem = new CXModem(new SerialPort(), XmodemVariants.XModem19200CRC);
            long lShowRecord = State.lShowRecord;
            try
            {
                // With lShowRecord 0, a 'C' (67) reply starts the send; 6 is ACK and 21 is NAK.
                State.lShowRecord = 0;
                Assert.Equal(TypeActionXmodem.eStartSendPaket, xmodem.FoundAntwort(new byte[] { 67 }, 0));
                State.lShowRecord = 2;
                Assert.Equal(TypeActionXmodem.eSendPaket, xmodem.FoundAntwort(new byte[] { 6 }, 0));
                // The second argument counts failures: a NAK at 10 repeats the block, and at 11
                // the send stops.
                Assert.Equal(TypeActionXmodem.eRepitionPaket, xmodem.FoundAntwort(new byte[] { 21 }, 10));
                Assert.Equal(TypeActionXmodem.eError, xmodem.FoundAntwort(new byte[0], 0));
                Assert.Equal(TypeActionXmodem.eStopPaket, xmodem.FoundAntwort(new byte[] { 21 }, 11));
                // 3 blocks of 128 cover the 300 bytes: the ACK of the last one
                State.lShowRecord = 3;
                Assert.Equal(TypeActionXmodem.eEndSendPacket, xmodem.FoundAntwort(new byte[] { 6 }, 0));
                // After the last block, a 'C' is no longer accepted.
                Assert.Equal(TypeActionXmodem.eError, xmodem.FoundAntwort(new byte[] { 67 }, 0));
            }
            finally
            {
                // lShowRecord is static, so it is restored for other tests.
                State.lShowRecord = lShowRecord;
            }
        }
    }
}
