using System;
using System.IO;
using System.Text;
using System.Collections.Specialized;

namespace Talvoria.Scintilla
{
	/// <summary>
	/// PropertiesReader read proepeties from *.properties stream.
	/// </summary>
	public class PropertiesReader
	{
		private const char	s_CommentSymbol = '#';
		private const char	s_NextLineSymbol = '\\';
		private const char	s_EqualSymbol = '=';

		/// <summary>
		/// Reads the whole stream as ASCII and then closes the reader, which also closes the
		/// stream. Blank lines, lines that begin with '#' after trimming spaces and tabs, and lines
		/// without '=' are skipped. A value runs from the first '=' to the end of the line.
		/// </summary>
		public PropertiesReader(Stream inStream)
		{
			StreamReader r = new StreamReader(inStream, Encoding.ASCII);
			try
			{
				while (r.Peek() != -1)
				{
					string s = r.ReadLine();
					s = s.Trim(s_Spaces);

					if ((s.Length != 0) && (s[0]!= s_CommentSymbol) && (s.IndexOf(s_EqualSymbol) >= 0))
					{
						string[] pair = s.Split(new char[] { s_EqualSymbol }, 2);
						// A trailing backslash joins the following lines until an empty line or a
						// line without one. For example, "k = a \" followed by "b" gives the value
						// "a b".
						if (s[s.Length-1] == s_NextLineSymbol)
						{
							StringBuilder strBuilder = new StringBuilder(pair[1].Trim(s_NextLineSymbol));

							while (r.Peek() != -1)
							{
								string nextLine = r.ReadLine();
								nextLine = nextLine.Trim(s_Spaces);
								strBuilder.Append(nextLine.Trim(s_NextLineSymbol));
								if (nextLine.Length == 0 || nextLine[nextLine.Length-1] != s_NextLineSymbol)
									break;
							}
							pair[1] = strBuilder.ToString();
						}

						// A repeated key keeps every value, and the indexer then returns them
						// joined by commas.
						m_Props.Add(pair[0].TrimEnd(s_Spaces), pair[1].TrimStart(s_Spaces));
					}
				}
			}
			finally
			{
				r.Close();
			}
		}

		/// <summary>
		/// Return property list.
		/// </summary>
		public StringCollection GetList(string propName, bool isCaseInsensitive)
		{
			StringCollection propList = new StringCollection();

			// A missing property gives an empty collection, never null.
			string pList = m_Props[propName];

			if (pList != null)
			{
				if (isCaseInsensitive)
					pList = pList.ToLower();

				propList.AddRange(pList.Split(' '));
			}

			return propList;
		}

		private static char[] s_Spaces = new char[] { ' ', '\t' };

		/// <summary>
		/// Return selected property.
		/// </summary>
		public string this[string propName]
		{
			get
			{
				return m_Props[propName];
			}
		}

		/// <summary>
		/// Return properties category.
		/// </summary>
		public NameValueCollection GetPropertiesCategory(string catName)
		{
			NameValueCollection cat = new NameValueCollection();

			// Keys are matched by case-sensitive prefix, so "style." also picks up "style.cpp.1".
			for (int i = 0; i < m_Props.Count; ++i)
				if (m_Props.Keys[i].StartsWith(catName))
					cat.Add(m_Props.Keys[i], m_Props[i]);

			return cat;
		}

		private NameValueCollection m_Props = new NameValueCollection();
	}
}
