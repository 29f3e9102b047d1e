using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CYVENIA.Communication;

namespace CYVENIA.Tests
{
    /// <summary>
    /// A link driven by the test: what it delivers arrives as the port would deliver it.
    /// </summary>
    class TestLink : ILink
    {
        public readonly List<byte[]> Written = new List<byte[]>();
        public Exception WriteError;

        public string Name { get { return "T1"; } }
        public event EventHandler<ReceiveEventArgs> PacketReceived;

        public void Write(byte[] data)
        {
            if (WriteError != null)
                throw WriteError;
            Written.Add(data);
        }

        public void Deliver(byte[] data)
        {
            PacketReceived(this, new ReceiveEventArgs(new Packet(data, 1)));
        }

        public void Deliver(Exception error)
        {
            PacketReceived(this, new ReceiveEventArgs(error));
        }

        public override string ToString() { return "Port: T1"; }
    }

    /// <summary>
    /// One working folder for the test run, where the program writes DATA, its settings and its logs.
    /// </summary>
    static class WorkingFolder
    {
        public static readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cyvenia-" + Guid.NewGuid().ToString("N"));

        static WorkingFolder()
        {
            Directory.CreateDirectory(Path);
        }

        public static void Enter()
        {
            Environment.CurrentDirectory = Path;
        }
    }

    /// <summary>
    /// The device's end of the pty of stubs/serial.
    /// </summary>
    static class Pty
    {
        public static readonly string PortName = Environment.GetEnvironmentVariable("SERIAL_PORT") ?? "/dev/ttyS90";

        public static FileStream OpenPeer()
        {
            return new FileStream(Environment.GetEnvironmentVariable("SERIAL_PEER") ?? "/tmp/ttyS90.peer", FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
        }

        public static void Send(FileStream peer, byte[] frame)
        {
            peer.Write(frame, 0, frame.Length);
            peer.Flush();
        }

        /// <summary>
        /// The D6272 frame: 0x01, the 49 data bytes, two more bytes and 0x04.
        /// </summary>
        public static byte[] D6272Frame(byte[] data)
        {
            var frame = new byte[data.Length + 4];
            frame[0] = 0x01;
            data.CopyTo(frame, 1);
            frame[frame.Length - 3] = frame[frame.Length - 2] = 0x30;
            frame[frame.Length - 1] = 0x04;
            return frame;
        }

        public static bool IsOpen(SerialPort port)
        {
            var serialPort = (System.IO.Ports.SerialPort)typeof(SerialPort).GetField("serialPort", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(port);
            return serialPort.IsOpen;
        }
    }

    static class Ui
    {
        /// <summary>
        /// Acts on the dialog of type T once a modal loop shows it.
        /// </summary>
        public static void WhenShown<T>(Action<T> act) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                    if (form is T && form.Visible)
                    {
                        timer.Stop();
                        act((T)form);
                        return;
                    }
            };
            timer.Start();
        }

        public static void Pump(int milliseconds = 300, Func<bool> until = null)
        {
            for (var end = DateTime.Now.AddMilliseconds(milliseconds); DateTime.Now < end && (until == null || !until()); Thread.Sleep(10))
                Application.DoEvents();
        }
    }
}
