/*
 * Turns one language properties file into an ILanguage. The constructor reads every setting
 * through PropertiesReader, lowercasing word lists when case.insensitive is 1, and builds text
 * styles from the style.N entries. The other members only return what the constructor stored. The
 * fold entries are kept as extended properties, which the editor's Language setter sends to
 * Scintilla.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;

namespace Talvoria.Scintilla
{
	/// <summary>
	/// A language read from one of the embedded Languages/*.properties files.
	/// </summary>
	internal class StandardLanguage : ILanguage
	{
		private const string s_StylePrefix = "style.";

		private string m_Name;
		private SciLexer m_Lexer;
		private StringCollection[] m_KeyWords;
		private StyleAndWords m_StatementIndent;
		private StyleAndWords m_StatementEnd;
		private StyleAndWords m_BlockStart;
		private StyleAndWords m_BlockEnd;
		private char m_PreprocessorSymbol;
		private StringCollection m_PreprocessorConditionStart;
		private StringCollection m_PreprocessorConditionMiddle;
		private StringCollection m_PreprocessorConditionEnd;
		private TextStyleCollection m_Styles = new TextStyleCollection();
		private NameValueCollection m_ExtendedProperties;

		/// <summary>
		/// Reads the whole stream and closes it.
		/// </summary>
		public StandardLanguage(Stream inStream)
		{
			PropertiesReader reader = new PropertiesReader(inStream);
			// Read once, this flag applies to every list read below.
			bool isCaseInsensitive = reader["case.insensitive"] == "1";

			m_Name = reader["name"];
			// Enum.Parse takes the value as a SciLexer member name or number.
			m_Lexer = (SciLexer)Enum.Parse(typeof(SciLexer), reader["lexer"]);
			// Two keyword lists, which the editor sends as keyword sets 0 and 1.
			m_KeyWords = new StringCollection[] { reader.GetList("keywords", isCaseInsensitive), reader.GetList("keywords2", isCaseInsensitive) };
			m_StatementIndent = GetStyleAndWords(reader, "statement.indent", isCaseInsensitive);
			m_StatementEnd = GetStyleAndWords(reader, "statement.end", isCaseInsensitive);
			m_BlockStart = GetStyleAndWords(reader, "block.start", isCaseInsensitive);
			m_BlockEnd = GetStyleAndWords(reader, "block.end", isCaseInsensitive);
			// Only the first character of the value is kept.
			m_PreprocessorSymbol = reader["preprocessor.symbol"][0];
			m_PreprocessorConditionStart = reader.GetList("preprocessor.start", isCaseInsensitive);
			m_PreprocessorConditionMiddle = reader.GetList("preprocessor.middle", isCaseInsensitive);
			m_PreprocessorConditionEnd = reader.GetList("preprocessor.end", isCaseInsensitive);

			// style.N=Name,#RRGGBB
			NameValueCollection styles = reader.GetPropertiesCategory(s_StylePrefix);
			// For style.12=Comment,#RRGGBB, the key after the six-character prefix gives number
			// 12, the first part gives the name and the second gives the colour.
			for (int i = 0; i < styles.Count; ++i)
			{
				string[] nameAndColor = styles[i].Split(',');
				TextStyle style = new TextStyle();
				style.StyleName = nameAndColor[0];
				style.Number = int.Parse(styles.GetKey(i).Substring(s_StylePrefix.Length));
				style.ForeColor = ColorTranslator.FromHtml(nameAndColor[1]);
				m_Styles.Add(style);
			}

			// The fold category holds fold itself and its dotted sub-keys, such as fold.comment.
			m_ExtendedProperties = reader.GetPropertiesCategory("fold");
		}

		/// <summary>
		/// The first word of the list is the style number, the rest are the words.
		/// </summary>
		private static StyleAndWords GetStyleAndWords(PropertiesReader reader, string propName, bool isCaseInsensitive)
		{
			// A value such as 5 if while gives style 5 and the words if and while. The list needs
			// at least the style number: an empty one makes the array length -1, which throws.
			StringCollection list = reader.GetList(propName, isCaseInsensitive);
			string[] words = new string[list.Count - 1];
			for (int i = 1; i < list.Count; ++i)
				words[i - 1] = list[i];
			return new StyleAndWords(int.Parse(list[0]), words);
		}

		public SciLexer Lexer
		{
			get { return m_Lexer; }
		}

		public StringCollection[] GetKeyWords()
		{
			return m_KeyWords;
		}

		public string Name
		{
			get { return m_Name; }
		}

		public StyleAndWords StatementIndent
		{
			get { return m_StatementIndent; }
		}

		public StyleAndWords StatementEnd
		{
			get { return m_StatementEnd; }
		}

		public StyleAndWords BlockStart
		{
			get { return m_BlockStart; }
		}

		public StyleAndWords BlockEnd
		{
			get { return m_BlockEnd; }
		}

		public char PreprocessorSymbol
		{
			get { return m_PreprocessorSymbol; }
		}

		public StringCollection PreprocessorConditionStart
		{
			get { return m_PreprocessorConditionStart; }
		}

		public StringCollection PreprocessorConditionMiddle
		{
			get { return m_PreprocessorConditionMiddle; }
		}

		public StringCollection PreprocessorConditionEnd
		{
			get { return m_PreprocessorConditionEnd; }
		}

		public TextStyleCollection Styles
		{
			get { return m_Styles; }
		}

		public NameValueCollection ExtendedProperties
		{
			get { return m_ExtendedProperties; }
		}
	}
}
