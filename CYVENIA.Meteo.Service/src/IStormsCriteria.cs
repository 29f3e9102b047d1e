using System;

namespace CYVENIA.Meteo.Service
{
    /// <summary>Критерий возникновения штормов</summary>
    public interface IStormsCriteria
    {
        // Returns: A nullable Boolean value. The return value is null if the expression is evaluated and the signal is missing.

        /// <summary>
        /// <para>Проверяет критерии возникновения штормов</para>
        /// <para>Возвращает значение, если проверка была выполнена и null, если недостаточно данных</para>
        /// </summary>
        Nullable<double> Apply(double value, bool up);
    }
}
