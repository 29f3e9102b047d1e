using System;
using System.Xml;

namespace CYVENIA.Meteo.Service
{
	/// <summary>Определяет дискретный метод частной обработки погодной информации</summary>
	public interface IHandler
	{
		/// <summary>Имя прибора</summary>
		string Name { get; set; }
		/// <summary>Выключение прибора, закрытие ресурсов приложения</summary>
		void Close();
		/// <summary>Сохранить настройки в xml-документ</summary>
		/// <param name="xmlElement">Вложенный xml-узел</param>
		/// <returns>Обработанный xml-узел</returns>
		XmlElement FillXmlElement(XmlElement xmlElement);
		/// <summary>Загружает настройки из xml-документа</summary>
		/// <param name="xmlElement">Вложенный xml-узел</param>
		void LoadFromElement(XmlElement xmlElement);
		/// <summary>Вызывается каждый раз, когда прибор генерирует сообщение о попадании информации в заранее заданный критерий</summary>
		event EventHandler<StormEventArgs> Storm;
	}
}
