using System;

namespace CYVENIA.Communication {
    /// <summary>
    /// Несет принятый пакет или ошибку соединения.
    /// </summary>
    public sealed class ReceiveEventArgs : EventArgs {
        private readonly Packet packet;
        private readonly Exception error;

        public ReceiveEventArgs( Packet packet ) {
            this.packet = packet;
        }

        public ReceiveEventArgs( Exception error ) {
            this.error = error;
        }

        /// <summary>
        /// Получает принятый пакет. Если вместо пакета пришла ошибка, она выбрасывается здесь.
        /// </summary>
        public Packet Packet {
            get {
                if( error != null )
                    throw error;
                return packet;
            }
        }
    }
}
