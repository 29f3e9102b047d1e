using System;
using System.Threading;

namespace CYVENIA.Communication {
    /// <summary>
    /// Соединение, которое принимает пакеты для себя и для восьми каналов блока сопряжения и
    /// сообщает об отсутствии пакетов дольше времени ожидания.
    /// </summary>
    public abstract class Hub : IDisposable {
        /// <summary>
        /// There are always exactly eight channels, numbered 1 to 8.
        /// </summary>
        private readonly Channel[] channels = new Channel[8];
        private readonly Timer timer;
        private TimeSpan receiveTimeout = TimeSpan.FromMinutes( 1 );

        protected Hub() {
            for( Int32 i = 0; i < channels.Length; i++ )
                channels[i] = new Channel( this, i + 1 );
            // A timer built without a due time stays stopped until ResetTimer, so the timeout
            // starts counting only after the first packet.
            timer = new Timer( ReceiveTimeoutElapsed );
        }

        public event EventHandler<ReceiveEventArgs> PacketReceived;

        /// <summary>
        /// Получает каналы блока сопряжения, с номерами от 1 до 8.
        /// </summary>
        public Channel[] Channels { get { return channels; } }

        /// <summary>
        /// Получает или задает время, за которое должен прийти хотя бы один пакет.
        /// </summary>
        public TimeSpan ReceiveTimeout {
            get { return receiveTimeout; }
            // A new value applies only from the next ResetTimer.
            set { receiveTimeout = value; }
        }

        public abstract String Name { get; }

        public abstract void Open();

        public abstract void Close();

        public abstract void Write( Byte[] data );

        internal abstract void Write( Byte[] data, Int32 channel );

        protected abstract void DisposeManagedResources();

        /// <summary>
        /// The timer is stopped and released before the derived class frees its resources.
        /// </summary>
        public void Dispose() {
            StopTimer();
            timer.Dispose();
            DisposeManagedResources();
        }

        protected void ResetTimer() {
            // The timer fires once, with an infinite period. Every packet or timeout re-arms it.
            timer.Change( receiveTimeout, Timeout.InfiniteTimeSpan );
        }

        protected void StopTimer() {
            timer.Change( Timeout.Infinite, Timeout.Infinite );
        }

        /// <summary>
        /// This runs on a thread-pool thread, so handlers are called off the UI thread. Re-arming
        /// first repeats the error every receiveTimeout while no packets arrive.
        /// </summary>
        private void ReceiveTimeoutElapsed( Object state ) {
            ResetTimer();
            OnPacketReceived( new ReceiveTimeoutException() );
        }

        protected void OnPacketReceived( Packet packet ) {
            ResetTimer();

            var e = new ReceiveEventArgs( packet );
            var handler = PacketReceived;
            if( handler != null )
                handler( this, e );

            // A packet reaches only the channel whose Index equals packet.Channel. Other numbers
            // reach only hub subscribers.
            foreach( var channel in channels )
                if( channel.Index == packet.Channel )
                    channel.OnPacketReceived( e );
        }

        /// <summary>
        /// Errors go to the hub and to all eight channels, and this overload does not reset the
        /// timer.
        /// </summary>
        protected void OnPacketReceived( Exception error ) {
            var e = new ReceiveEventArgs( error );
            var handler = PacketReceived;
            if( handler != null )
                handler( this, e );

            foreach( var channel in channels )
                channel.OnPacketReceived( e );
        }
    }
}
