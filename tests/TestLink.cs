using System;
using System.Collections.Generic;
using System.IO;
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
}
