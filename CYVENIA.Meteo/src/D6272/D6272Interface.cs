/*
 * Declares what both display types expose: setting layer readings, a vertical flag and text,
 * keeping a colored status list and general status, and a storm timer event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CYVENIA.Meteo.D6272
{
    #region Интерфейс для обоих типов

    internal interface D6272Interface
    {
        void SetData(
            int? layer_1, int? layer_2, int? layer_3,
            bool? vertical,
            string text);

        /// <summary>
        /// Adds an average reading; update defaults to false when omitted.
        /// </summary>
        void SetData(
          int? average, int? layer_1, int? layer_2, int? layer_3,
          bool? vertical,
          string text,
          bool update = false);

        string Status { get; set; }

        void AddListMessToListState(IList<string> listMess, Color color);

        void ChangeGeneralStatus(string state, Color color);

        void SetVV(bool VV);

        void SetAMS(string value);

        void ClearListState();

        event EventHandler<TimerEventArgs> TimerStorm;
    }

    #endregion
}
