
/*
 * Anemometer subtype that adds no behaviour; both constructors only forward.
 */
namespace CYVENIA.Meteo.Service
{
    public class SF17 : Anemometer
    {
        public SF17()
        {
        }

        public SF17(Anemometer anemometer)
            : base(anemometer)
        {
        }
    }
}
