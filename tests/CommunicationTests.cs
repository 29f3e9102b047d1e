using System;
using System.IO;
using SerialData = System.IO.Ports.SerialData;
using SerialDataReceivedEventArgs = System.IO.Ports.SerialDataReceivedEventArgs;
using System.Reflection;
using System.Linq;
using System.Threading;
using CYVENIA.Communication;
using Xunit;

namespace CYVENIA.Tests
{
    public class CommunicationTests : IDisposable
    {
        readonly string portName = Environment.GetEnvironmentVariable("SERIAL_PORT") ?? "/dev/ttyS90";
        readonly FileStream peer = new FileStream(Environment.GetEnvironmentVariable("SERIAL_PEER") ?? "/tmp/ttyS90.peer", FileMode.Open, FileAccess.ReadWrite);
        SerialPort port;

        public void Dispose()
        {
            if (port != null)
                port.Dispose();
            peer.Dispose();
        }

        SerialPort Open(int rate)
        {
            port = new SerialPort(portName, rate);
            port.Open();
            return port;
        }

        byte[] ReadPeer(int count)
        {
            var data = new byte[count];
            for (int read = 0; read < count; )
                read += peer.Read(data, read, count - read);
            return data;
        }

        [Fact]
        public void PortNamesListThePtyInNumberOrder()
        {
            var names = SerialPort.GetPortNames();
            Assert.Contains(portName, names);
            Assert.True(names.IndexOf("/dev/ttyS2") < names.IndexOf("/dev/ttyS10") || !names.Contains("/dev/ttyS10"));
            Assert.True(Custom.ComparePortNames("COM2", "COM10") < 0);
            Assert.True(Custom.ComparePortNames("/dev/ttyUSB0", "/dev/ttyS1") < 0);
            Assert.True(Custom.ComparePortNames("/dev/ttyS1", "/dev/ttyUSB1") < 0);
        }

        [Fact]
        public void FrameAt1200BaudCarriesCrc8NibblesAndChannelDigit()
        {
            Open(1200);
            port.Write(new byte[] { 0x31, 0x32 });
            int crc = Custom.CRC08(new byte[] { 0x31, 0x32 });
            Assert.Equal(new byte[] { 0x20, 0x31, 0x32, (byte)(0x40 + (crc >> 4)), (byte)(0x40 + (crc & 0xF)), 0x0D }, ReadPeer(6));

            port.Channels[2].Write(new byte[] { 0x31, 0x32 });
            Assert.Equal(new byte[] { 0x20, 0x31, 0x32, (byte)(0x40 + (crc >> 4)), (byte)(0x40 + (crc & 0xF)), 0x0D, 0x33 }, ReadPeer(7));
        }

        [Fact]
        public void FrameAtOtherRatesCarriesChannelPrefixAndCrc16()
        {
            Open(9600);
            port.Channels[4].Write(new byte[] { 0x41 });
            Assert.Equal("5A" + Custom.CRC16(new byte[] { 0x35, 0x41 }).ToString("X4"), System.Text.Encoding.ASCII.GetString(ReadPeer(7), 1, 6));
        }

        [Fact]
        public void ChecksumsMatchTheirStandardCheckValues()
        {
            var check = System.Text.Encoding.ASCII.GetBytes("123456789");
            Assert.Equal(0xA1, Custom.CRC08(check));
            Assert.Equal(0x31C3, Custom.CRC16(check));
            var data = new byte[] { 1, 2, 3, 4 };
            Custom.Truncate(ref data, 3);
            Assert.Equal(new byte[] { 4 }, data);
        }

        void RaiseDataReceived()
        {
            var args = (SerialDataReceivedEventArgs)Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { SerialData.Chars }, null);
            typeof(SerialPort).GetMethod("DataReceived", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(port, new object[] { null, args });
        }

        void WritePeer(byte[] frame)
        {
            peer.Write(frame, 0, frame.Length);
            peer.Flush();
            Thread.Sleep(200);
        }

        static byte[] D6272Frame(int dataLength)
        {
            var frame = new byte[dataLength + 4];
            frame[0] = 0x01;
            for (int i = 1; i < frame.Length - 1; i++)
                frame[i] = (byte)(0x30 + i % 10);
            frame[frame.Length - 1] = 0x04;
            return frame;
        }

        [Fact]
        public void D6272FrameReachesHubAndChannelOne()
        {
            Open(1200);
            Packet onHub = null, onChannel = null, onOther = null;
            port.PacketReceived += (s, e) => onHub = e.Packet;
            port.Channels[0].PacketReceived += (s, e) => onChannel = e.Packet;
            port.Channels[1].PacketReceived += (s, e) => onOther = e.Packet;

            var frame = D6272Frame(49);
            WritePeer(frame);
            RaiseDataReceived();

            Assert.Equal(1, onHub.Channel);
            Assert.Same(onHub, onChannel);
            Assert.Null(onOther);
            Assert.Equal(frame.Skip(1).Take(49).ToArray(), onHub.Data);
        }

        [Fact]
        public void FrameOfWrongLengthIsDroppedAndSilenceTimesOut()
        {
            port = new SerialPort(portName, 1200);
            port.ReceiveTimeout = TimeSpan.FromMilliseconds(500);
            var received = new System.Collections.Concurrent.ConcurrentQueue<ReceiveEventArgs>();
            port.Channels[0].PacketReceived += (s, e) => received.Enqueue(e);
            port.Open();

            WritePeer(D6272Frame(40));
            RaiseDataReceived();
            Thread.Sleep(1000);

            Assert.All(received, e => Assert.ThrowsAny<Exception>(() => e.Packet));
            var timeout = Assert.Throws<ReceiveTimeoutException>(() => received.Last().Packet);
            Assert.NotEqual("The operation has timed out.", timeout.Message);
        }
    }
}
