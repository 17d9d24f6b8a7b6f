using System;

namespace Talvoria.Scintilla
{
	/// <summary>
	/// Содержит стиль и коллекцию значений.
	/// </summary>
	/// <remarks>
	/// Класс предназначен для представления значений, которые необходимо преобразовывать в 
	/// некоторый стиль и применять к документу. Например, для распознавания и окраски ключевых слов.
	/// </remarks>
	public class StyleAndWords
	{
		//стиль форматирования
		private int m_StyleNum;
		//коллекция слов
		private string[] m_Words;
	
		/// <summary>
		/// Инициализирует экземпляр класса <see cref="StyleAndWords"/>
		/// </summary>
		/// <param name="styleNum">Номер стиля</param>
		/// <param name="words">Коллекция слов</param>
		public StyleAndWords(int styleNum, string[] words)
		{
			m_StyleNum = styleNum;
			m_Words = words;
		}

		/// <summary>
		/// Возвращает номер стиля.
		/// </summary>
		public int Style
		{
			get { return m_StyleNum; }
		}

		/// <summary>
		/// Возвращает коллекцию слов данного стиля.
		/// </summary>
		/// <returns>Возвращает коллекцию слов данного стиля.</returns>
		public string[] GetWords()
		{
			return m_Words;
		}

		/// <summary>
		/// Возвращает признак того, что в этом диапазоне не содержится ни одного элемента.
		/// </summary>
		/// <value>
		/// True если диапазон пуст (не содержит элементов), иначе false.
		/// </value>
		public bool IsEmpty
		{
			get
			{
				// A null array makes this throw rather than report empty.
				return GetWords().Length == 0;
			}
		}

		/// <summary>
		/// Возвращает признак того, что в этом диапазоне содержится только один элемент, длина 
		/// которого один символ.
		/// </summary>
		/// <value>
		/// True если диапазон содержит только один символ в одном элементе, иначе false.
		/// </value>
		public bool IsSingleChar
		{
			get
			{
				// True for a set like new[] { ";" }, not for new[] { ";:" } or two one-letter
				// words.
				return GetWords().Length == 1 && GetWords()[0].Length == 1;
			}
		}

		/// <summary>
		/// Определяет наличие переданного слова в этом наборе данных.
		/// </summary>
		/// <param name="word">Слово для поиска</param>
		/// <returns>
		/// True если найдено вхождение переданного слова в набор, иначе False.
		/// </returns>
		/// <remarks>
		/// Проверка вхождения выполняется в те элементы, у которых в первой позиции стоит 
		/// переданный символ. Проверка вхождения останавливается, как только получится 
		/// положительный результат.
		/// </remarks>
		public bool IsInclude(string word)
		{
			if (IsEmpty)
				return false;
			// The first character of the first word picks the mode: a letter means a list of
			// words, anything else means the first entry is a string of single-character symbols.
			// An empty first word throws here, and a null array throws in IsEmpty.
			if (Char.IsLetter(GetWords()[0][0]))
			{
				// Matches when an entry starts with the given text, so "wh" matches "while"; a
				// shorter entry does not match a longer word.
				for(int sym = 0; sym < GetWords().Length; sym++)
					if (GetWords()[sym].IndexOf(word, 0) == 0)
						return true;
			}
			else
				return GetWords()[0].IndexOf(word[0])>-1;
			// Reached only in word mode when no entry starts with the given text.
			return false;
		}
	}
}
