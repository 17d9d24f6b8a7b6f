/*
 * Checks text styles, the embedded standard languages and the readers beneath them. The tests
 * cover a style reaching Scintilla when added and when changed, keywords and comments coloured by
 * real lexers, and the language and style converters. They also cover PropertiesReader parsing,
 * StyleAndWords matching, and the fixed name and number of predefined styles.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.IO;
using System.Text;
using Xunit;

namespace Talvoria.Scintilla.Tests
{
	/// <summary>
	/// Text styles, the standard languages and the readers under them.
	/// </summary>
	public class LanguageTests
	{
		private const ScintillaCommand SCI_STYLEGETFORE = (ScintillaCommand)2481;

		[Fact]
		public void AddedStyleAndItsLaterChangeReachScintilla()
		{
			using (ScintillaEditor editor = new ScintillaEditor())
			{
				TextStyle style = new TextStyle();
				style.Number = 12;
				style.ForeColor = Color.Red;
				editor.TextStyles.Add(style);
				// Adding to the editor's own collection applies the style at once.
				Assert.Equal(ColorTranslator.ToWin32(Color.Red), editor.SendEditor(SCI_STYLEGETFORE, 12));

				// The Changed event makes the collection send the style again.
				style.ForeColor = Color.Blue;
				Assert.Equal(ColorTranslator.ToWin32(Color.Blue), editor.SendEditor(SCI_STYLEGETFORE, 12));
			}
		}

		[Theory]
		[InlineData("C++", "int a; // note", 5, 2)]
		[InlineData("vb", "Dim a ' note", 3, 1)]
		public void StandardLanguageColoursKeywordsAndComments(string name, string text, int keyword, int comment)
		{
			using (ScintillaEditor editor = new ScintillaEditor())
			{
				ILanguage language = ScintillaEditor.GetStandardLanguage(name);
				editor.TextModel.Text = text;
				// The text goes in before the language, so the final SCI_COLOURISE styles it.
				editor.Language = language;

				// Position 1 is inside the first word and text.Length - 2 is inside the trailing
				// comment. Same expects the very objects of language.Styles, which the Language
				// setter adds to the editor's collection.
				Assert.Same(language.Styles.FindStyle(keyword), editor.TextModel.StyleAt(1));
				Assert.Same(language.Styles.FindStyle(comment), editor.TextModel.StyleAt(text.Length - 2));
			}
		}

		[Fact]
		public void UnknownLanguageIsNull()
		{
			Assert.Null(ScintillaEditor.GetStandardLanguage("Cobol"));
		}

		[Fact]
		public void LanguageConverterGoesByName()
		{
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(ILanguage));

			ILanguage language = (ILanguage)converter.ConvertFromString("C++");
			Assert.Equal(SciLexer.Cpp, language.Lexer);
			Assert.Equal("C++", converter.ConvertToString(language));
			Assert.Null(converter.ConvertFromString(""));

			// Invoking the descriptor must yield a language with the same name.
			InstanceDescriptor descriptor = (InstanceDescriptor)converter.ConvertTo(language, typeof(InstanceDescriptor));
			Assert.Equal("C++", ((ILanguage)descriptor.Invoke()).Name);
		}

		[Fact]
		public void PropertiesReaderReadsListsAndCategories()
		{
			// The lines, in order: a comment, a blank line, a list continued with a backslash, a
			// key given twice, two fold keys, a line without =, and a value holding =.
			string text = "# comment\n\nkeywords=If Then \\\n  Else\nstyle.1=a\nstyle.1=b\nfold=1\nfold.comment=0\nno value\nurl=a=b\n";
			PropertiesReader reader = new PropertiesReader(new MemoryStream(Encoding.ASCII.GetBytes(text)));

			Assert.Null(reader["# comment"]);
			// Case-insensitive reading lowercases each word, and the continuation joins Else onto
			// the list.
			Assert.Equal(new[] { "if", "then", "else" }, ToArray(reader.GetList("keywords", true)));
			Assert.Equal(new[] { "If", "Then", "Else" }, ToArray(reader.GetList("keywords", false)));
			// A repeated key keeps both values, joined by a comma.
			Assert.Equal("a,b", reader["style.1"]);
			Assert.Empty(reader.GetList("keywords2", false));
			// Only the first = splits the key from the value.
			Assert.Equal("a=b", reader["url"]);

			Assert.Equal(new[] { "fold", "fold.comment" }, reader.GetPropertiesCategory("fold").AllKeys);
		}

		[Fact]
		public void StyleAndWordsMatchesWordsAndSymbols()
		{
			StyleAndWords words = new StyleAndWords(5, new[] { "while", "for" });
			// The asserts require that a word counts as included when it begins a listed word, so
			// wh matches while but whiles does not.
			Assert.True(words.IsInclude("wh"));
			Assert.False(words.IsInclude("whiles"));

			StyleAndWords symbols = new StyleAndWords(10, new[] { "{(" });
			// A single entry of symbols is taken character by character: (x starts with one of
			// them, and } starts with none.
			Assert.True(symbols.IsInclude("(x"));
			Assert.False(symbols.IsInclude("}"));
			Assert.False(symbols.IsSingleChar);
			Assert.True(new StyleAndWords(10, new[] { ";" }).IsSingleChar);
			Assert.True(new StyleAndWords(10, new string[0]).IsEmpty);
			Assert.False(new StyleAndWords(10, new string[0]).IsInclude("x"));
		}

		[Fact]
		public void PredefinedStyleFixesNameAndNumber()
		{
			TextStyle style = new TextStyle();
			style.PredefinedStyle = PredefinedStyle.LineNumber;
			style.StyleName = "Other";
			style.Number = 3;

			// Once PredefinedStyle is set, later name and number assignments are overridden.
			Assert.Equal("PredefinedLineNumber", style.StyleName);
			Assert.Equal(33, style.Number);
		}

		[Fact]
		public void StyleConverterDescribesAnEqualStyle()
		{
			TextStyle style = new TextStyle("Keyword", 5, new Font("Courier New", 12f, FontStyle.Bold), Color.Navy, Color.Ivory,
				true, CaseMode.Upper, false, true, PredefinedStyle.None);

			InstanceDescriptor descriptor = (InstanceDescriptor)TypeDescriptor.GetConverter(style).ConvertTo(style, typeof(InstanceDescriptor));
			TextStyle copy = (TextStyle)descriptor.Invoke();

			Assert.Equal(style.StyleName, copy.StyleName);
			Assert.Equal(style.Number, copy.Number);
			Assert.Equal(style.Font, copy.Font);
			Assert.Equal(style.ForeColor, copy.ForeColor);
			Assert.Equal(style.BackColor, copy.BackColor);
			Assert.Equal(style.EolFilled, copy.EolFilled);
			Assert.Equal(style.CaseMode, copy.CaseMode);
			Assert.Equal(style.Visible, copy.Visible);
			Assert.Equal(style.HotSpot, copy.HotSpot);
			Assert.Equal(style.PredefinedStyle, copy.PredefinedStyle);
		}

		/// <summary>
		/// Turns a StringCollection into an array so that Assert.Equal compares it element by
		/// element.
		/// </summary>
		private static string[] ToArray(System.Collections.Specialized.StringCollection list)
		{
			string[] array = new string[list.Count];
			list.CopyTo(array, 0);
			return array;
		}
	}
}
