using System;

namespace CYVENIA.Communication {
    /// <summary>
    /// Предоставляет общие свойства соединений.
    /// </summary>
    public interface ILink {
        /// <summary>
        /// Получает значение, характеризующие соединение.
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Происходит при получении пакета или ошибки соединения.
        /// </summary>
        event EventHandler<ReceiveEventArgs> PacketReceived;

        /// <summary>
        /// Записывает пакет в соединение.
        /// </summary>
        /// <param name="data">данные пакета</param>
        void Write( Byte[] data );
    }
}
