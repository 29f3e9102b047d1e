using System;

namespace CYVENIA.Communication {
    /// <summary>
    /// Сообщает, что за время ожидания из соединения не пришло ни одного пакета.
    /// </summary>
    [Serializable]
    public sealed class ReceiveTimeoutException : TimeoutException {
        public ReceiveTimeoutException()
            : base( "Нет пакетов от прибора: истекло время ожидания приема." ) {
        }
    }
}
