/*
 * Tests a serial port class against a pseudo-terminal. Each test instance takes the pty's port
 * name and opens the pty's peer end as a FileStream. Bytes written through the port are read back
 * from the peer, and bytes sent into the peer arrive as received packets. Open stores the port in
 * a field so that Dispose can close it before the peer is released. The tests cover the order of
 * port names, the outgoing frame layout at 1200 baud and at other rates, checksum values, routing
 * of a received frame to the hub and channel, and dropping a wrong-length frame followed by a
 * receive timeout.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using CYVENIA.Communication;
using Xunit;

namespace CYVENIA.Tests
{
    public class CommunicationTests : IDisposable
    {
        readonly string portName = Pty.PortName;
        /// <summary>
        /// The peer is opened in the field initializer, and xUnit builds a new instance for each
        /// test, so each test gets a fresh peer stream.
        /// </summary>
        readonly FileStream peer = Pty.OpenPeer();
        SerialPort port;

        public void Dispose()
        {
            // The port stays null in tests that never open one, such as the name and checksum
            // tests, so closing is skipped for them.
            if (port != null)
            {
                port.Close();
                port.Dispose();
            }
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
            // A stream read can return fewer bytes than requested, so the loop keeps reading into
            // the rest of the buffer until count bytes have arrived.
            for (int read = 0; read < count; )
                read += peer.Read(data, read, count - read);
            return data;
        }

        [Fact]
        public void PortNamesListThePtyInNumberOrder()
        {
            var names = SerialPort.GetPortNames();
            Assert.Contains(portName, names);
            var sorted = new System.Collections.Generic.List<string>(names);
            // Sorting a copy with the comparer and comparing it to the original shows that
            // GetPortNames already returns names in that order. The asserts below show that
            // numbers compare numerically (COM2 before COM10) and that the number counts before
            // the device prefix: ttyUSB0 comes before ttyS1, which comes before ttyUSB1.
            sorted.Sort(Custom.ComparePortNames);
            Assert.Equal(sorted, names);
            Assert.True(Custom.ComparePortNames("COM2", "COM10") < 0);
            Assert.True(Custom.ComparePortNames("/dev/ttyUSB0", "/dev/ttyS1") < 0);
            Assert.True(Custom.ComparePortNames("/dev/ttyS1", "/dev/ttyUSB1") < 0);
        }

        [Fact]
        public void FrameAt1200BaudCarriesCrc8NibblesAndChannelDigit()
        {
            Open(1200);
            // At 1200 baud a plain write is framed as a space (0x20), the payload, the CRC-8 split
            // into high and low nibbles each added to 0x40, and a carriage return. For example, a
            // CRC of 0xA1 would be sent as 0x4A, 0x41.
            port.Write(new byte[] { 0x31, 0x32 });
            int crc = Custom.CRC08(new byte[] { 0x31, 0x32 });
            Assert.Equal(new byte[] { 0x20, 0x31, 0x32, (byte)(0x40 + (crc >> 4)), (byte)(0x40 + (crc & 0xF)), 0x0D }, ReadPeer(6));

            // Writing through Channels[2] sends the same frame followed by 0x33, the ASCII digit
            // one higher than the channel index.
            port.Channels[2].Write(new byte[] { 0x31, 0x32 });
            Assert.Equal(new byte[] { 0x20, 0x31, 0x32, (byte)(0x40 + (crc >> 4)), (byte)(0x40 + (crc & 0xF)), 0x0D, 0x33 }, ReadPeer(7));
        }

        [Fact]
        public void FrameAtOtherRatesCarriesChannelPrefixAndCrc16()
        {
            Open(9600);
            // At 9600 baud the six bytes after the first read as "5", the payload "A", and the
            // CRC-16 in four uppercase hex digits. The CRC covers the channel digit '5' (index 4
            // plus one) as well as the payload.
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
            // Truncate removes the first three elements and replaces the array through the ref
            // parameter, so {1, 2, 3, 4} becomes {4}.
            Custom.Truncate(ref data, 3);
            Assert.Equal(new byte[] { 4 }, data);
        }

        [Fact]
        public void D6272FrameReachesHubAndChannelOne()
        {
            Open(1200);
            Packet onHub = null, onChannel = null, onOther = null;
            port.PacketReceived += (s, e) => onHub = e.Packet;
            port.Channels[0].PacketReceived += (s, e) => onChannel = e.Packet;
            port.Channels[1].PacketReceived += (s, e) => onOther = e.Packet;

            // The payload is 49 digits cycling from '0' to '9'. The assert on Data further down
            // expects these bytes to follow one leading byte of the frame.
            var frame = Pty.D6272Frame(Enumerable.Range(0, 49).Select(i => (byte)(0x30 + i % 10)).ToArray());
            Pty.Send(peer, frame);
            // Packets are raised away from the test body, so the test waits up to ten seconds for
            // the channel handler before checking the hub.
            SpinWait.SpinUntil(() => onChannel != null, 10000);

            // Channels[0] carries packets whose Channel is 1. The hub event receives the same
            // Packet object, and Channels[1] gets nothing.
            Assert.Equal(1, onHub.Channel);
            Assert.Same(onHub, onChannel);
            Assert.Null(onOther);
            Assert.Equal(frame.Skip(1).Take(49).ToArray(), onHub.Data);
        }

        [Fact]
        public void FrameOfWrongLengthIsDroppedAndSilenceTimesOut()
        {
            // The port is constructed without being opened, so the timeout and handler are in
            // place before reception starts.
            port = new SerialPort(portName, 1200);
            port.ReceiveTimeout = TimeSpan.FromMilliseconds(500);
            var received = new System.Collections.Concurrent.ConcurrentQueue<ReceiveEventArgs>();
            port.Channels[0].PacketReceived += (s, e) => received.Enqueue(e);
            port.Open();

            Pty.Send(peer, Pty.D6272Frame(new byte[40]));
            // Waits until the newest event's Packet getter throws ReceiveTimeoutException. Errors
            // travel inside the event args and are thrown when Packet is read.
            SpinWait.SpinUntil(() => received.Count > 0 && Record.Exception(() => received.Last().Packet) is ReceiveTimeoutException, 10000);

            // Every queued event throws on Packet, so the 40-byte payload never arrives as a
            // packet.
            Assert.All(received, e => Assert.ThrowsAny<Exception>(() => e.Packet));
            var timeout = Assert.Throws<ReceiveTimeoutException>(() => received.Last().Packet);
            Assert.NotEqual("The operation has timed out.", timeout.Message);
        }
    }
}
