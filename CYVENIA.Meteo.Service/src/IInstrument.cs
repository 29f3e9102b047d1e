namespace CYVENIA.Meteo.Service
{
	/// <summary>Интерфейс включает метод, с помощью которого можно получить системную информацию</summary>
	public interface IInstrument
	{
		/// <summary>Получить дополнительную системную информацию</summary>
		/// <param name="info">Хранилище системной информации</param>
		void GetInstrumentData(InstrimentInfo info);
	}
}
