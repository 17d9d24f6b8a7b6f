/*
 * Runs TextModel and the selection against a real Scintilla window. The tests cover setting,
 * inserting, appending and clearing text, line and position arithmetic, case-sensitive and
 * whole-word search, indentation that carries the caret, and ReadOnly.
 */
using Xunit;

namespace Talvoria.Scintilla.Tests
{
	/// <summary>
	/// The text jobs of TextModel, through an editor created as a program creates it.
	/// </summary>
	public class TextModelTests
	{
		[Fact]
		public void TextIsSetReadInsertedAppendedAndCleared()
		{
			using (ScintillaEditor editor = new ScintillaEditor())
			{
				TextModel model = editor.TextModel;
				model.Text = "ac";
				Assert.Equal("ac", model.Text);

				model.InsertText(1, "b");
				Assert.Equal("abc", model.Text);

				editor.Selection.Start = 1;
				editor.Selection.End = 1;
				model.InsertText("X");
				// X goes in at the caret and the caret ends up after it, which is where position
				// -1 puts Y.
				model.InsertText(-1, "Y");
				Assert.Equal("aXYbc", model.Text);

				model.AppendText("d");
				Assert.Equal("aXYbcd", model.Text);
				Assert.Equal(6, model.TextLength);

				model.ClearAll();
				Assert.Equal("", model.Text);
				Assert.Equal(0, model.TextLength);

				// The code page that is set is read back as it was given.
				model.CodePage = 65001;
				Assert.Equal(65001, model.CodePage);
			}
		}

		[Fact]
		public void LinesAndRangesAreRead()
		{
			using (ScintillaEditor editor = new ScintillaEditor())
			{
				TextModel model = editor.TextModel;
				model.Text = "first\r\nsecond\r\nthird";

				Assert.Equal("second\r\n", model.GetLine(1));
				Assert.Equal(8, model.GetLineLength(1));
				Assert.Equal(1, model.LineFromPosition(9));
				Assert.Equal(7, model.PositionFromLine(1));
				Assert.Equal(13, model.EndPositionFromLine(1));
				Assert.Equal('s', model.CharAt(7));
				Assert.Equal("second", model.GetTextRange(7, 13));
				// A reversed range gives an empty string.
				Assert.Equal("", model.GetTextRange(13, 7));
			}
		}

		[Fact]
		public void SelectionIsReadAndReplaced()
		{
			using (ScintillaEditor editor = new ScintillaEditor())
			{
				editor.TextModel.Text = "hello world";
				editor.Selection.Start = 6;
				editor.Selection.End = 11;

				Assert.Equal(6, editor.Selection.Start);
				Assert.Equal(11, editor.Selection.End);
				Assert.Equal("world", editor.Selection.Text);

				editor.Selection.Text = "there";
				Assert.Equal("hello there", editor.TextModel.Text);
			}
		}

		[Fact]
		public void FindTextHonoursMatchCaseAndWholeWord()
		{
			using (ScintillaEditor editor = new ScintillaEditor())
			{
				TextModel model = editor.TextModel;
				model.Text = "Word sword word";

				// MatchCase skips Word at 0 and finds word inside sword at 6..10.
				FindTextResult result = model.FindText(0, model.TextLength, "word", SearchFlags.MatchCase);
				Assert.True(result.Found);
				Assert.Equal(6, result.StartPosition);
				Assert.Equal(10, result.EndPosition);

				// WholeWord also skips the match inside sword, leaving 11..15.
				result = model.FindText(0, model.TextLength, "word", SearchFlags.MatchCase | SearchFlags.WholeWord);
				Assert.Equal(11, result.StartPosition);
				Assert.Equal(15, result.EndPosition);

				Assert.False(model.FindText(0, model.TextLength, "words", SearchFlags.None).Found);
			}
		}

		[Fact]
		public void SetLineIndentationMovesTheCaretWithItsText()
		{
			using (ScintillaEditor editor = new ScintillaEditor())
			{
				TextModel model = editor.TextModel;
				model.Text = "    abc";
				editor.Selection.Start = 6;
				editor.Selection.End = 6;

				// The caret at 6 sits before c, and the two added spaces move it to 8.
				model.SetLineIndentation(0, 6);
				Assert.Equal("      abc", model.Text);
				Assert.Equal(8, editor.Selection.Start);
				Assert.Equal(8, editor.Selection.End);

				model.SetLineIndentation(0, 2);
				// Cutting back to 2 removes four spaces, so the caret moves from 8 to 4.
				Assert.Equal("  abc", model.Text);
				Assert.Equal(4, editor.Selection.End);

				// A negative width leaves the text and the caret as they were.
				model.SetLineIndentation(0, -1);
				Assert.Equal("  abc", model.Text);
				Assert.Equal(4, editor.Selection.End);
			}
		}

		[Fact]
		public void ReadOnlyKeepsInsertsOutButNotTextModelText()
		{
			using (ScintillaEditor editor = new ScintillaEditor())
			{
				TextModel model = editor.TextModel;
				model.Text = "abc";
				editor.ReadOnly = true;

				// The insert is refused, yet setting TextModel.Text still replaces the text, and
				// ReadOnly stays on.
				model.InsertText(0, "x");
				Assert.Equal("abc", model.Text);

				model.Text = "new";
				Assert.Equal("new", model.Text);
				Assert.True(editor.ReadOnly);
			}
		}
	}
}
