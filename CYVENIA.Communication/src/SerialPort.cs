/*
 * Wraps a System.IO.Ports.SerialPort as a Hub link. It frames outgoing bytes with a checksum and
 * turns incoming bytes into Packet objects, which go to listeners through OnPacketReceived.
 * Writing uses an ASCII-nibble CRC08 frame at exactly 1200 baud and a hex CRC16 frame at any other
 * rate. Reading starts from the port's DataReceived event, or from a 10 ms polling thread under
 * Mono, and goes through ReadPacketT. Three fields carry state between calls: StackBytesOfPacket,
 * the shared buffer, and previous. Open must come before any reading, and Close stops the timer
 * and waits for the polling thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Text;
using System.Threading;

namespace CYVENIA.Communication {
    /// <summary>
    /// Представляет последовательный порт. Класс, который позволяет обмениваться данными через последовательный порт.
    /// </summary>
    public sealed class SerialPort : Hub, ILink {
        /// <summary>
        /// The wrapped port carries all reads, writes and settings for this instance, and
        /// DisposeManagedResources disposes it.
        /// </summary>
        private System.IO.Ports.SerialPort serialPort;

        /// <summary>
        /// Holds a byte read past the end of a 1200-baud frame so that ReadPacketByStartByte parses it
        /// first. Zero means "nothing held", so a held 0x00 byte is dropped.
        /// </summary>
        private int previous;

        /// <summary>
        /// Метод для получения списка имен последовательных портов компьютера.
        /// </summary>
        /// <returns>Список имен последовательных портов компьютера.</returns>
        public static List<string> GetPortNames() {
            var PortsName = new List<string>( System.IO.Ports.SerialPort.GetPortNames() );

            // Custom.ComparePortNames reorders the names before they are returned.
            PortsName.Sort( Custom.ComparePortNames );

            return PortsName;
        }

        /// <summary>
        /// Bytes of the 0x01…0x04 frame that ReadPacketT is building. They are kept when a read
        /// times out, so the next DataReceived call continues the same frame.
        /// </summary>
        private Stack<byte> StackBytesOfPacket = new Stack<byte>();

        /// <summary>
        /// Shared scratch space for Read_0x20_0x0D_Packet1 and Read_0x20_0x0D_Packet. Each call
        /// overwrites it from index 0, and its 0x4000 length is the largest frame they accept.
        /// </summary>
        private byte[] buffer = new byte[0x4000];

        /// <summary>
        /// Инициализирует новый экземпляр класса SerialPort.
        /// </summary>
        /// <param name="PortName">Имя последовательного порта.</param>
        /// <param name="BaudRate">Скорость обмена данными в бодах.</param>
        public SerialPort( System.String PortName, System.Int32 BaudRate ) {
            if( PortName == null )
                throw new ArgumentNullException( "Port Name" );
            // Accepted rates run from 1200 to 921600 in steps of 1200. For example, 9600 (8×1200)
            // and 115200 (96×1200) pass, 1000 fails the range check, and 1800 fails the multiple
            // check with ArgumentException.
            if( BaudRate < 1200 || BaudRate > 921600 )
                throw new ArgumentOutOfRangeException( "Baud Rate" );
            if( BaudRate % 1200 != 0 )
                throw new ArgumentException( "Baud Rate" );

            this.serialPort = new System.IO.Ports.SerialPort( PortName, BaudRate );
            // With no data, ReadByte throws TimeoutException after 2000 ms. That is how a stalled
            // frame read ends, and Close's Join relies on it to finish.
            this.serialPort.ReadTimeout = 2000;
            this.serialPort.WriteTimeout = 2000;
            this.serialPort.ReadBufferSize = 0x4E20;
            this.serialPort.RtsEnable = true;
            this.serialPort.DtrEnable = true;
            // The handler is attached before Open, so events can arrive as soon as the port opens.
            this.serialPort.DataReceived += new SerialDataReceivedEventHandler( DataReceived );
        }

        /// <summary>
        /// Получает имя последовательного порта.
        /// </summary>
        public System.String PortName { get { return serialPort.PortName; } }

        /// <summary>
        /// Получает номер последовательного порта.
        /// </summary>
        public System.Int32 PortNumber { get { return Convert.ToInt32( serialPort.PortName.Replace( "COM", "" ) ); } }

        /// <summary>
        /// Получает или задает скорость обмена данными в бодах.
        /// </summary>
        public System.Int32 BaudRate {
            get { return serialPort.BaudRate; }
            set {
                // Same checks as the constructor. Write chooses its framing by whether the rate is
                // exactly 1200, so changing the rate also changes the frame format.
                if( value < 1200 || value > 921600 )
                    throw new ArgumentOutOfRangeException( "Baud Rate" );
                if( value % 1200 != 0 )
                    throw new ArgumentException( "Baud Rate" );

                serialPort.BaudRate = value;
            }
        }

        /// <summary>
        /// Освобождает ресурсы, занимаемые объектом SerialPort.
        /// </summary>
        protected override void DisposeManagedResources() {
            serialPort.Dispose();
        }

        /// <summary>
        /// Открывает новое соединение для последовательного порта.
        /// </summary>
        public override void Open() {
            this.serialPort.Open();
            // ResetTimer comes from Hub. Close pairs it with StopTimer.
            this.ResetTimer();
            // Type.GetType finds "Mono.Runtime" only when running on Mono, so the polling thread
            // starts only there.
            if( Type.GetType( "Mono.Runtime" ) != null ) {
                this.reader = new Thread( Read ) { IsBackground = true };
                this.reader.Start();
            }
        }

        /// <summary>
        /// Mono never raises DataReceived, so there the port reads in a thread of its own until it
        /// is closed.
        /// </summary>
        private Thread reader;

        private void Read() {
            // SerialDataReceivedEventArgs has no public constructor, so reflection builds one with
            // SerialData.Chars. Any type other than Eof makes DataReceived read, and this single
            // instance is reused for every call.
            var e = ( SerialDataReceivedEventArgs ) Activator.CreateInstance( typeof( SerialDataReceivedEventArgs ), BindingFlags.Instance | BindingFlags.NonPublic, null, new Object[] { SerialData.Chars }, null );
            try {
                while( this.serialPort.IsOpen ) {
                    // Polls every 10 ms while the port is open. Once Close makes IsOpen false, the
                    // loop ends.
                    if( this.serialPort.BytesToRead > 0 )
                        this.DataReceived( this.serialPort, e );
                    else
                        Thread.Sleep( 10 );
                }
            } catch( Exception ) {
                // The port was closed while the thread was checking it.
            }
        }

        /// <summary>
        /// Закрывает порт соединения, задает для свойства IsOpen значение false и освобождает внутренний объект Stream.
        /// </summary>
        public override void Close() {
            // Closing first makes IsOpen false, which ends the Read loop, the DataReceived loop
            // and the ReadPacketT loop.
            this.serialPort.Close();
            this.StopTimer();
            // A read that is still waiting for the rest of a frame ends within ReadTimeout, before
            // a port opened next can reuse its handle.
            if( this.reader != null && this.reader != Thread.CurrentThread )
                this.reader.Join();
        }

        private void DataReceived( System.Object sender, SerialDataReceivedEventArgs e ) {
            // An Eof notification carries no bytes, so nothing is read for it.
            switch( e.EventType ) {
                case SerialData.Eof:
                    break;
                default:
                    // Frames are read until the driver buffer is empty. Each packet or failure is
                    // raised on its own, so one bad frame does not drop the frames behind it.
                    while( this.serialPort.IsOpen && this.serialPort.BytesToRead > 0 ) {
                        try {
                            // ReadPacketT blocks until a frame ends, a read times out, or the port
                            // closes. A timeout arrives here as an error event.
                            this.OnPacketReceived( this.ReadPacketT() );
                        } catch( IOException error ) {
                            this.OnPacketReceived( error );
                        } catch( Exception error ) {
                            this.OnPacketReceived( error );
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Parses frames that start with 0x01 and end with 0x04 and hold exactly 52 stored bytes.
        /// The method returns only on such a frame, and any other terminated run is discarded.
        /// </summary>
        private Packet ReadPacketT() {
            String message = "";
            // Bytes kept from an earlier call mean a frame has already started.
            Boolean PacketStarted = this.StackBytesOfPacket.Count > 0;

            while( this.serialPort.IsOpen ) {
                // A TimeoutException leaves this method at once, and StackBytesOfPacket keeps its
                // bytes for the next call.
                var int1 = this.serialPort.ReadByte();
                switch( int1 ) {
                    // A second 0x01 inside a frame clears nothing. It is stored like any other
                    // byte, so it counts toward the 52.
                    case 0x01: {
                            PacketStarted = true;
                            this.StackBytesOfPacket.Push( ( Byte ) int1 );
                        }
                        break;
                    case 0x04: {
                            // The 52 bytes are the 0x01 plus 51 following bytes, and the 0x04
                            // itself is never stored. A 0x04 with any other count discards the
                            // frame.
                            if( this.StackBytesOfPacket.Count == 52 & PacketStarted == true ) {
                                var bytes = new Stack<Byte>();

                                {
                                    // Popping StackBytesOfPacket yields newest first, and pushing
                                    // onto bytes reverses that again. For pushes a,b,c,
                                    // bytes.ToArray() is a,b,c, which is arrival order, and
                                    // StackBytesOfPacket ends up empty.
                                    var count = this.StackBytesOfPacket.Count;
                                    for( Int32 i = 0; i < count; i++ ) {
                                        bytes.Push( this.StackBytesOfPacket.Pop() );
                                    }
                                }

                                var b = bytes.ToArray();
                                // GetDigit(0x31) is 1, so every packet of this format is reported
                                // on channel 1.
                                // Of the 52 bytes, the leading 0x01 and the last two are dropped,
                                // leaving 49 bytes of payload.
                                var f = new Byte[b.Length - 3];

                                Array.Copy( b, 1, f, 0, b.Length - 3 );

                                return new Packet( f, GetDigit( 0x31 ) );
                            } else {
                                this.StackBytesOfPacket.Clear();
                                PacketStarted = false;
                            }
                        } break;
                    default:
                        message = " default: ";
                        // Outside a frame, each byte clears the stack, so noise between frames is
                        // dropped.
                        if( PacketStarted )
                            this.StackBytesOfPacket.Push( ( Byte ) int1 );
                        else
                            StackBytesOfPacket.Clear();
                        break;
                }
            }
            // Reached only when the port closes while a frame is being read.
            throw new InvalidOperationException( "КОНЦА пакета не поймали " + message + StackBytesOfPacket.Count.ToString() );

        }

        /// <summary>
        /// Chooses a frame reader from the first byte. 0x01 leads to Read_0x20_0x0D_Packet1, 0x20
        /// to Read_0x20_0x0D_Packet, and 0xAA 0x55 to Read_FLA_Packet. Other bytes are skipped
        /// while data is buffered.
        /// </summary>
        private Packet ReadPacketByStartByte() {
            var stack = new Stack<Int32>();
            var message = "";

            while( this.serialPort.BytesToRead > 0 ) {
                // A trailing byte that Read_0x20_0x0D_Packet held back is parsed before any new
                // byte is read.
                var int1 = this.previous > 0 ? this.previous : this.serialPort.ReadByte();
                this.previous = 0;

                switch( int1 ) {
                    case 0x01: return Read_0x20_0x0D_Packet1();
                    case 0x20: return Read_0x20_0x0D_Packet();
                    // When 0xAA is followed by any byte other than 0x55, both are consumed and
                    // scanning goes on.
                    case 0xAA: { // FLASH
                            if( this.serialPort.ReadByte() == 0x55 )
                                return Read_FLA_Packet();
                        }
                        break;
                }
            }

            while( stack.Count > 0 ) {
                message = message + stack.Pop().ToString( "X2" ) + ", ";
            }

            // Thrown when the buffered bytes run out before a start byte.
            throw new InvalidOperationException( "The start of packet was not received" + message );
        }

        /// <summary>
        /// Collects bytes until 0x03, then walks back to the nearest 0x01 to cut out the frame. A
        /// frame is returned directly if Packet gives it a positive Channel; otherwise the method
        /// waits briefly for a trailing channel digit.
        /// </summary>
        private Packet ReadPacket() {
            var stack = new Stack<Byte>();
            var tempStack = new Stack<Byte>();
            var message = "";

            while( this.serialPort.IsOpen ) {
                var int1 = this.serialPort.ReadByte();

                switch( int1 ) {
                    case 0x03: {
                            tempStack.Clear();
                            tempStack.Push( ( Byte ) int1 );

                            // Pops walk back from the 0x03 toward the 0x01. For arrival
                            // 0x01,a,b,c,0x03, tempStack.ToArray() is a,b,c,0x03.
                            while( stack.Count > 0 ) {
                                var alf = stack.Pop();

                                if( alf == 0x01 ) {
                                    // A count of three or less means at most two bytes between
                                    // 0x01 and 0x03. Such a frame is dropped and collection starts
                                    // again.
                                    if( tempStack.Count <= 3 )
                                        break;

                                    var pack = new Packet( tempStack.ToArray(), 0x39 );

                                    if( pack.Channel > 0 )
                                        return pack;

                                    // Waits up to 50×10 ms for one more byte.
                                    var l = 50;
                                    do {
                                        if( this.serialPort.BytesToRead > 0 ) {
                                            var t = this.serialPort.ReadByte();
                                            // Only 0x31…0x38 ('1'…'8') set the channel, to 1…8.
                                            // Any other byte goes back on the stack.
                                            if( 0x39 > t && t > 0x30 )
                                                pack = new Packet( pack.Data, t & 0xf );
                                            else
                                                stack.Push( ( Byte ) t );
                                            l = 0;
                                        } else {
                                            Thread.Sleep( 10 );
                                            l -= 1;
                                        }
                                    } while( l > 0 );
                                    return pack;
                                }

                                tempStack.Push( alf );
                            }

                            Console.WriteLine( "Счытали: " + stack.Count.ToString() );
                            // If no 0x01 was found, every collected byte has been popped, and the
                            // clear drops the rest.
                            stack.Clear();
                        } break;
                    default: {
                            message = " default: ";
                            stack.Push( ( Byte ) int1 );
                        } break;
                }
            }
            throw new InvalidOperationException( "КОНЦА пакета не поймали " + message + stack.Count.ToString() );
        }

        /// <summary>
        /// The frame ends with two CRC08 nibble characters and one final byte. For length 10, the
        /// nibbles sit at indexes 7 and 8, and the CRC covers indexes 0…6.
        /// </summary>
        private Packet Read_0x0D_0x20_PacketT( Byte[] frame ) {
            try {
                var length = frame.Length;
                // Only low nibbles are used, which matches Write's nibble+0x40 encoding. For
                // example, 0x45 and 0x4C give 0x5C.
                var crc08 = ( ( frame[length - 3] & 0xF ) << 4 ) + ( frame[length - 2] & 0xF );
                var crcCal = Custom.CRC08( frame, length - 3 );

                if( crc08 == crcCal ) {
                    var newBuffer = new Byte[length - 2];
                    Array.Copy( frame, newBuffer, length - 3 );

                    return new Packet( newBuffer, 0 );
                } else {
                    // The fallback reads four hex-digit characters at length-5…length-2 as a CRC16
                    // over the bytes before them. The first byte is a hex address digit.
                    var crc16 = ( GetDigit( frame[length - 5] ) << 12 ) +
                        ( GetDigit( frame[length - 4] ) << 8 ) +
                        ( GetDigit( frame[length - 3] ) << 4 ) +
                        GetDigit( frame[length - 2] );
                    var crc16Cal = Custom.CRC16( frame, length - 5 );

                    if( crc16 == crc16Cal ) {
                        var address = GetDigit( frame[0] );
                        var newBuffer = new Byte[length - 6];
                        Array.Copy( frame, 1, newBuffer, 0, length - 6 );

                        return new Packet( newBuffer, address );
                    }

                    // A frame that fails both checks still returns, with channel -1, so the caller
                    // gets a marked packet rather than an exception.
                    var closeRegion = new Byte[length - 2];
                    Array.Copy( frame, closeRegion, length - 3 );

                    return new Packet( closeRegion, -1 );
                }
            } catch( Exception ) {
                // Any exception gives a three-zero-byte packet with channel -1. Examples are
                // GetDigit on a non-alphanumeric byte and a frame too short for its CRC fields.
                return new Packet( new Byte[3], -1 );
            }
        }

        /// <summary>
        /// Checks only the CRC08 layout of Read_0x0D_0x20_PacketT. A match is reported on channel 1
        /// and a mismatch on channel -1.
        /// </summary>
        private Packet Read_0x0D_0x20_Packet( Byte[] frame ) {
            try {
                var length = frame.Length;
                var crc08 = ( ( frame[length - 3] & 0xF ) << 4 ) + ( frame[length - 2] & 0xF );
                var crcCal = Custom.CRC08( frame, length - 3 );

                if( crc08 == crcCal ) {
                    var newBuffer = new Byte[length - 2];
                    Array.Copy( frame, newBuffer, length - 3 );

                    return new Packet( newBuffer, 1 );
                } else {
                    var closeRegion = new Byte[length - 2];
                    Array.Copy( frame, closeRegion, length - 3 );

                    return new Packet( closeRegion, -1 );
                }
            } catch( Exception ) {
                return new Packet( new Byte[3], -1 );
            }
        }

        /// <summary>
        /// Called after a 0x01 start byte. It returns every byte before the next 0x03 with no
        /// checksum, and throws if 0x4000 bytes pass without one.
        /// </summary>
        private Packet Read_0x20_0x0D_Packet1() {
            for( Int32 i = 0; i < this.buffer.Length; i++ ) {
                // читаем новый байт
                var int1 = this.serialPort.ReadByte();

                if( int1 == 0x03 ) { // если это конец пакета
                    var length = i;
                    var newBuffer = new Byte[length];
                    Array.Copy( this.buffer, newBuffer, length );
                    return new Packet( newBuffer, 0x39 );
                }
                this.buffer[i] = ( Byte ) int1;
            }
            throw new InvalidOperationException( "The end of packet was not received" );
        }

        /// <summary>
        /// Called after a 0x20 start byte. It reads up to 0x0D and then checks the frame's CRC08
        /// nibbles, and if those fail, its hex CRC16. This is the inverse of Write's two framings.
        /// </summary>
        private Packet Read_0x20_0x0D_Packet() {
            var count = 50;
            for( Int32 i = 0; i < this.buffer.Length; i++ ) {
                // читаем новый байт
                var int1 = this.serialPort.ReadByte();
                // если это конец, давайте обработаем данные
                if( int1 == 0x0D ) {
                    // At 0x0D, buffer[0…i-1] holds the frame, and its last two bytes are the CRC08
                    // nibble characters.
                    var length = i - 2;
                    var crc08 = ( ( this.buffer[i - 2] & 0xF ) << 4 ) + ( this.buffer[i - 1] & 0xF );
                    // The CRC08Wrong alternative is accepted only when the first byte is 0x33 or
                    // 0x30.
                    if( crc08 == Custom.CRC08( this.buffer, length ) ||
                        ( crc08 == Custom.CRC08Wrong( this.buffer, 0, length ) && ( this.buffer[0] == 0x33 || this.buffer[0] == 0x30 ) ) ) {
                        var tempValue = 0;
                        // Waits up to 500 ms for the byte after 0x0D. At 1200 baud, Write sends
                        // 0x30+channel there.
                        do {
                            if( this.serialPort.BytesToRead > 0 ) {
                                int1 = this.serialPort.ReadByte();
                                // A byte from 0x31 to 0x38 gives channel 1…8. Any other byte is
                                // held in previous for ReadPacketByStartByte. If nothing arrives,
                                // the channel stays 0.
                                if( 0x39 > int1 && int1 > 0x30 )
                                    tempValue = int1 & 0xf;
                                else
                                    this.previous = int1;
                                count = 0;
                            } else {
                                Thread.Sleep( 10 );
                                count -= 1;
                            }
                        } while( count > 0 );
                        var c = new Byte[length];
                        Array.Copy( this.buffer, c, length );

                        return new Packet( c, tempValue );
                    } else {
                        // Example: Write at 9600 with channel 3 and data 0x41,0x42 sends
                        // 0x20,0x33,0x41,0x42, four CRC16 hex digits, 0x0D. At 0x0D, i=7, the CRC
                        // covers buffer[0…2], the address is 3, and the payload is buffer[1…2].
                        if( i > 4 ) {
                            var crc16 = ( GetDigit( this.buffer[i - 4] ) << 12 ) +
                                ( GetDigit( this.buffer[i - 3] ) << 8 ) +
                                ( GetDigit( this.buffer[i - 2] ) << 4 ) +
                                GetDigit( this.buffer[i - 1] );
                            var crc16Cal = Custom.CRC16( this.buffer, length = i - 4 );
                            if( crc16 == crc16Cal ) {
                                var address = GetDigit( this.buffer[0] );
                                var newBuffer = new Byte[length - 1];
                                Array.Copy( this.buffer, 1, newBuffer, 0, newBuffer.Length );

                                return new Packet( newBuffer, address );
                            }
                        }
                        // Thrown also when the frame has four or fewer bytes and the CRC08 check
                        // failed.
                        throw new InvalidOperationException( "CRC Error" );
                    }
                } else if( int1 == 0x20 ) {
                    // A 0x20 inside a frame starts a new frame. The partial bytes are abandoned,
                    // and the recursive call refills buffer from index 0.
                    return Read_0x20_0x0D_Packet();
                } else {
                    this.buffer[i] = ( Byte ) int1;
                }
            }
            throw new InvalidOperationException( "The end of packet was not received" );
        }

        /// <summary>
        /// Converts one alphanumeric character to its value: '0'…'9' give 0…9, and both 'A'…'Z' and
        /// 'a'…'z' give 10…35. For example, 'F' and 'f' both give 15. Any other byte throws
        /// ArithmeticException.
        /// </summary>
        private static Int32 GetDigit( Byte character ) {
            if( character >= 0x30 && character <= 0x39 ) {
                return character & 0xF;
            }
            if( character >= 0x41 && character <= 0x5A ) // 'A' ... 'Z'
            {
                return character - 0x37;
            }
            if( character >= 0x61 && character <= 0x7A ) // 'a' ... 'z'
            {
                return character - 0x57;
            }

            throw new ArithmeticException( "There is no way to convert the character to a digit" );
        }

        /// <summary>
        /// Called after 0xAA 0x55. It reads a little-endian length and a channel byte, fills the
        /// rest of the frame, then reads a big-endian CRC16 and checks it.
        /// </summary>
        private Packet Read_FLA_Packet() {
            var b1_Lo = ( Byte ) this.serialPort.ReadByte();
            var b2_Hi = ( Byte ) this.serialPort.ReadByte();
            var channel = ( Byte ) this.serialPort.ReadByte();

            // The length counts the three header bytes themselves. For example, lo=0x08 and
            // hi=0x00 give an 8-byte array: 3 header bytes and 5 payload bytes.
            var newBuffer = new Byte[b1_Lo + ( b2_Hi << 8 )];

            newBuffer[0] = b1_Lo;
            newBuffer[1] = b2_Hi;
            newBuffer[2] = channel;

            // Read may return fewer bytes than asked for, so the loop goes on until the array is
            // full. Each read can time out after 2000 ms.
            for( Int32 i = 3; i < newBuffer.Length; ) {
                i += this.serialPort.Read( newBuffer, i, newBuffer.Length - i );
            }

            var tempByte = ( Byte ) this.serialPort.ReadByte();
            var crc16 = tempByte << 8;
            tempByte = ( Byte ) this.serialPort.ReadByte();
            crc16 = crc16 | tempByte;

            // The CRC covers the header bytes as well as the payload.
            if( crc16 == Custom.CRC16( newBuffer ) ) {
                Custom.Truncate( ref newBuffer, 3 );
                return new Packet( newBuffer, channel );
            }
            throw new InvalidOperationException( "CRC Error" );
        }

        /// <summary>
        /// Отправляет байты пакета в последовательный порт.
        /// </summary>
        /// <param name="data">Массив байт пакета.</param>
        /// <exception cref="System.ArgumentNullException">The data argument must be a not null.</exception>
        public override void Write( Byte[] data ) {
            if( data == null )
                throw new ArgumentNullException();

            this.Write( data, 0 );
        }

        /// <summary>
        /// Отправляет байты пакета в последовательный порт.
        /// </summary>
        /// <param name="data">Массив байт пакета.</param>
        /// <param name="channel">Канал пакета или Адрес модуля, которому пакет.</param>
        /// <exception cref="ArgumentNullException">The data argument must be a not null.</exception>
        internal override void Write( Byte[] data, Int32 channel ) {
            if( data == null )
                throw new ArgumentNullException();

            // The caller's array is not changed, because framing works on this copy.
            var buffer = ( Byte[] ) data.Clone();
            // At 1200 baud, the CRC08 high and low nibbles are sent as 0x40+nibble. For data 0x41
            // and CRC 0x5C, the frame is 0x20,0x41,0x45,0x4C,0x0D.
            if( this.serialPort.BaudRate == 1200 ) {
                var crc08 = Custom.CRC08( buffer );

                Array.Resize( ref buffer, buffer.Length + 2 ); // добавить еще 2 места

                buffer[buffer.Length - 2] = ( Byte ) ( ( ( crc08 & 0xF0 ) >> 4 ) + 0x40 );
                buffer[buffer.Length - 1] = ( Byte ) ( ( crc08 & 0xF ) + 0x40 );

                buffer = Custom.Concat( new Byte[] { 0x20 }, buffer, new Byte[] { 0x0D } );

                // The channel goes after 0x0D as 0x30+channel, where Read_0x20_0x0D_Packet's
                // trailing-byte wait picks it up.
                if( channel > 0 ) {
                    buffer = Custom.Concat( buffer, new Byte[] { ( Byte ) ( 0x30 + channel ) } );
                }
            } else {
                if( channel > 0 ) {
                    // At other rates, the channel is prefixed as a hexadecimal digit. The CRC16
                    // then covers that prefix too and is appended as four uppercase hex digits.
                    buffer = Custom.Concat( Encoding.Default.GetBytes( channel.ToString( "X1" ) ), buffer );
                }

                var crc16 = Custom.CRC16( buffer );
                buffer = Custom.Concat( buffer, Encoding.Default.GetBytes( crc16.ToString( "X4" ) ) );
                buffer = Custom.Concat( new Byte[] { 0x20 }, buffer, new Byte[] { 0x0D } );
            }


            // Two stop bits are set before every write. The setting stays on the port and applies
            // to reads as well.
            this.serialPort.StopBits = StopBits.Two;
            this.serialPort.Write( buffer, 0, buffer.Length );
        }

        /// <summary>
        /// Возвращает строку, представляющую текущий объект SerialPort.
        /// </summary>
        /// <returns>Строку, представляющую SerialPort. </returns>
        public override String ToString() {
            // For "COM3" this gives "Port: 3". Names without "COM" appear unchanged.
            return String.Format( "Port: {0}", this.serialPort.PortName.Replace( "COM", "" ) );
        }

        /// <summary>
        /// Получает значение, характеризующие соединение.
        /// </summary>
        public override String Name {
            get {
                // Returns the raw port name, for example "COM3", as ILink.Name.
                return this.serialPort.PortName;
            }
        }
    }
}
