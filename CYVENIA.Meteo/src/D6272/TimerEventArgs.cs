/*
 * Carries a storm timer result to handlers as either a nullable storm state or an exception,
 * delivering failures through the same event.
 */
using System;

namespace CYVENIA.Meteo.D6272
{
    public sealed class TimerEventArgs : EventArgs
    {
        //
        // Внутреннее поле для хранения состояния: часть решаем хранить как исключение
        //

        private bool? stormOn;
        private Exception TimerException;

        /// <summary>
        /// Состояние штормового предупреждения
        /// </summary>
        public bool? isStorm
        {
            get
            {
                // When built from an exception, every read of isStorm rethrows it rather than
                // returning null.
                if (TimerException != null)
                {
                    throw TimerException;
                }
                return stormOn;
            }

        }

        internal TimerEventArgs(bool? stormOn)
        {
            this.stormOn = stormOn;
        }

        internal TimerEventArgs(Exception ex)
        {
            this.TimerException = ex;
        }
    }
}
