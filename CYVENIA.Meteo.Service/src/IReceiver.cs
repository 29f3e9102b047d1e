namespace CYVENIA.Meteo.Service
{
	/// <summary>
	/// Интерфейс включает метод, с помощью которого можно передать в класс сырой поток
	/// </summary>
	public interface IReceiver
	{
		/// <summary>Метод, с помощью которого можно передать в класс сырой поток</summary>
		void Readin(byte[] packet);
	}
}
