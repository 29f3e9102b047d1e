/*
 * Empty abstract root of parsed results, including every DataElement.
 */
namespace CYVENIA.Meteo.Service
{
    public abstract class ParseOutcome
    {
        protected ParseOutcome()
        { }
    }
}
