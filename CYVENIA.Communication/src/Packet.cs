using System;

namespace CYVENIA.Communication {
    /// <summary>
    /// Представляет пакет, принятый из соединения.
    /// </summary>
    public sealed class Packet {
        private readonly Byte[] data;
        private readonly Int32 channel;

        public Packet( Byte[] data, Int32 channel ) {
            this.data = data;
            this.channel = channel;
        }

        /// <summary>
        /// Получает данные пакета.
        /// </summary>
        public Byte[] Data { get { return data; } }

        /// <summary>
        /// Получает канал пакета или адрес модуля, от которого он пришел.
        /// </summary>
        public Int32 Channel { get { return channel; } }
    }
}
