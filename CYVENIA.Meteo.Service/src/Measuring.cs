/*
 * Abstract base for every measured value, adding nothing to DataElement.
 */
namespace CYVENIA.Meteo.Service
{
    public abstract class Measuring : DataElement
    {
        protected Measuring()
        {
        }
    }
}
