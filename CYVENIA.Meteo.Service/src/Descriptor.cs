using System;
using System.ComponentModel;

namespace CYVENIA.Meteo.Service
{
    /// <summary>
    /// Подпись типа обработчика, взятая из его атрибута Description.
    /// </summary>
    public class Descriptor
    {
        private string label;

        public Descriptor(Type handlerType)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])handlerType.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length == 0)
                throw new ArgumentException(String.Format("У обработчика {0} нет описания", handlerType.Name), "handlerType");

            label = attributes[0].Description;
        }

        public string Label
        {
            get { return label; }
        }

        /// <summary>
        /// Подпись, а за ней в скобках имя, если оно задано и отличается от подписи.
        /// </summary>
        public string ToString(string name)
        {
            if (String.IsNullOrEmpty(name) || name == label)
                return label;

            return String.Format("{0} ({1})", label, name);
        }
    }
}
