using System;

namespace CYVENIA.Communication {
    /// <summary>
    /// Представляет канал блока сопряжения, подключенного к соединению Hub.
    /// </summary>
    public sealed class Channel : ILink {
        private readonly Hub hub;
        private readonly Int32 index;

        /// <summary>
        /// Only Hub creates channels. index is the number from 1 that is passed to Hub.Write.
        /// </summary>
        internal Channel( Hub hub, Int32 index ) {
            this.hub = hub;
            this.index = index;
        }

        /// <summary>
        /// Получает номер канала, от 1.
        /// </summary>
        public Int32 Index { get { return index; } }

        public String Name { get { return String.Format( "Канал {0}", index ); } }

        public event EventHandler<ReceiveEventArgs> PacketReceived;

        public void Write( Byte[] data ) {
            hub.Write( data, index );
        }

        internal void OnPacketReceived( ReceiveEventArgs e ) {
            // Copying the delegate to a local keeps a subscriber that detaches after the null
            // check from causing a null call.
            var handler = PacketReceived;
            if( handler != null )
                handler( this, e );
        }

        public override String ToString() {
            return String.Format( "{0}, {1}", hub, Name );
        }
    }
}
