using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing.Design;

namespace Talvoria.Scintilla
{
	/// <summary>
	/// The <c>TextModel</c> class in order to save and retrieve text from the Editor.
	/// </summary>
	[DesignTimeVisible(true)]
	[TypeConverter(typeof(TextModelTypeConverter))]
	public class TextModel : Component
	{
		internal const string _TextRetreivalCategoryName = "Text retreival & modification";

		private ScintillaEditor _editor;

		internal TextModel(ScintillaEditor editor)
		{
			_editor = editor;
		}

		internal ScintillaEditor Editor
		{
			get
			{
				return _editor;
			}
		}

		[Editor(typeof(EditorTextEditor), typeof(UITypeEditor))]
		[Category(_TextRetreivalCategoryName)]
		public string Text
		{
			get
			{
				int len = _editor.SendEditor(ScintillaCommand.SCI_GETTEXTLENGTH);
				// One extra byte holds the terminating zero that SCI_GETTEXT writes after the
				// text. The bytes are read back as ANSI text.
				IntPtr lpStr = Marshal.AllocCoTaskMem(len + 1);

				try
				{
					if (_editor.SendEditor(ScintillaCommand.SCI_GETTEXT, len + 1, lpStr) != 0)
					{
						return Marshal.PtrToStringAnsi(lpStr);
					}
				}
				finally
				{
					if (lpStr != IntPtr.Zero)
					{
						Marshal.FreeCoTaskMem(lpStr);
					}
				}
				return string.Empty;
			}

			set
			{
				// Set the document contents to string.
				bool readOnlyTemp = _editor.ReadOnly;
				_editor.ReadOnly = false;
				_editor.SendEditor(ScintillaCommand.SCI_SETTEXT, ScintillaApi.UnusedParam, value);
				_editor.ReadOnly = readOnlyTemp;
			}
		}

		[Category(_TextRetreivalCategoryName)]
		public int CodePage
		{
			get
			{
				return _editor.SendEditor(ScintillaCommand.SCI_GETCODEPAGE);
			}

			set
			{
				_editor.SendEditor(ScintillaCommand.SCI_SETCODEPAGE, value);
			}
		}

		public void InsertText(string text)
		{
			_editor.SendEditor(ScintillaCommand.SCI_ADDTEXT, text.Length, text);
		}

		/// <summary>
		/// In Scintilla a position of -1 inserts at the caret. The caret itself is not moved by
		/// this insert.
		/// </summary>
		public void InsertText(int pos, string text)
		{
			_editor.SendEditor(ScintillaCommand.SCI_INSERTTEXT, pos, text);
		}

		public void AppendText(string text)
		{
			_editor.SendEditor(ScintillaCommand.SCI_APPENDTEXT, text.Length, text);
		}

		public void SetSavePoint()
		{
			_editor.SendEditor(ScintillaCommand.SCI_SETSAVEPOINT);
		}

		/// <summary>Get text in a particular line.</summary>
		/// <param name="lineNum">Line number to get text from.</param>
		/// <returns>Text of the line</returns>
		public string GetLine(int lineNum)
		{
			// SCI_LINELENGTH counts the end-of-line characters, and SCI_GETLINE writes no
			// terminating zero. The buffer is one byte longer and zero-filled so the string ends
			// after the copied line. "abc\r\n" needs 5 bytes plus 1.
			int lineLen = GetLineLength(lineNum) + 1;
			IntPtr buffer = Marshal.AllocHGlobal(lineLen);

			Marshal.Copy(new byte[lineLen], 0, buffer, lineLen);

			try
			{
				_editor.SendEditor(ScintillaCommand.SCI_GETLINE, lineNum, buffer);
				return Marshal.PtrToStringAnsi(buffer);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		/// <summary>
		/// Fetch a range of text.
		/// </summary>
		/// <param name="startPos">The first character in the range.</param>
		/// <param name="endPos">The last character of the range.</param>
		/// <returns>Text in range</returns>
		public string GetTextRange(int startPos, int endPos)
		{
			// A reversed range gives an empty string. Scintilla treats endPos as exclusive, so
			// 10..14 returns four characters in a five-byte buffer, the last byte for the
			// terminator.
			if (startPos > endPos)
				return "";

			TextRange targetRange = default(TextRange);
			targetRange.Range.Min = startPos;
			targetRange.Range.Max = endPos;
			IntPtr targetRangePtr = Marshal.AllocHGlobal(Marshal.SizeOf(targetRange));

			try
			{
				IntPtr buffer = Marshal.AllocHGlobal(endPos - startPos + 1);
				targetRange.Text = buffer;

				try
				{
					// The struct carries the buffer pointer to the native side, which writes the
					// text into that buffer.
					Marshal.StructureToPtr(targetRange, targetRangePtr, false);
					_editor.SendEditor(ScintillaCommand.SCI_GETTEXTRANGE, ScintillaApi.UnusedParam, targetRangePtr);
					TextRange outputRange = (TextRange)Marshal.PtrToStructure(targetRangePtr, typeof(TextRange));
					return Marshal.PtrToStringAnsi(outputRange.Text);

				}
				finally
				{
					Marshal.FreeHGlobal(buffer);
				}
			}
			finally
			{
				Marshal.DestroyStructure(targetRangePtr, typeof(TextRange));
				Marshal.FreeHGlobal(targetRangePtr);
			}
		}

		/// <summary>
		/// The ClearAll method clear the entire document.
		/// </summary>
		public void ClearAll()
		{
			_editor.SendEditor(ScintillaCommand.SCI_CLEARALL);
		}

		public void ClearStyle()
		{
			_editor.SendEditor(ScintillaCommand.SCI_CLEARDOCUMENTSTYLE);
		}

		/// <summary>
		/// Reads and changes the selection through the owning model's editor.
		/// </summary>
		public class TextSelection
		{
			private TextModel _Model;

			internal TextSelection(TextModel model)
			{
				_Model = model;
			}

			[Browsable(false)]
			public int Start
			{
				get
				{
					return _Model.Editor.SendEditor(ScintillaCommand.SCI_GETSELECTIONSTART);
				}

				set
				{
					_Model.Editor.SendEditor(ScintillaCommand.SCI_SETSELECTIONSTART, value);
				}
			}

			[Browsable(false)]
			public int End
			{
				get
				{
					return _Model.Editor.SendEditor(ScintillaCommand.SCI_GETSELECTIONEND);
				}

				set
				{
					_Model.Editor.SendEditor(ScintillaCommand.SCI_SETSELECTIONEND, value);
				}
			}

			[Browsable(false)]
			public string Text
			{
				get
				{
					return GetSelectedText();
				}

				set
				{
					// Replaces the selected text. With an empty selection this inserts at the
					// caret.
					ReplaceSelection(value);
				}
			}

			private void ReplaceSelection(string text)
			{
				_Model.Editor.SendEditor(ScintillaCommand.SCI_REPLACESEL, ScintillaApi.UnusedParam, text);
			}

			private string GetSelectedText()
			{
				// One extra byte for the terminating zero that SCI_GETSELTEXT writes.
				IntPtr txtString = Marshal.AllocHGlobal(End - Start + 1);

				try
				{
					_Model.Editor.SendEditor(ScintillaCommand.SCI_GETSELTEXT, ScintillaApi.UnusedParam, txtString);
					return Marshal.PtrToStringAnsi(txtString);
				}
				finally
				{
					Marshal.FreeHGlobal(txtString);
				}
			}
		}

		/// <summary>
		/// Retrieve the character at the given position.
		/// Return 0 if the position is outside the document.
		/// </summary>
		public char CharAt(int pos)
		{
			return (char)_editor.SendEditor(ScintillaCommand.SCI_GETCHARAT, pos);
		}

		public TextStyle StyleAt(int pos)
		{
			// The native style number is mapped to a TextStyle through the editor's style
			// collection.
			return _editor.TextStyles.FindStyle(_editor.SendEditor(ScintillaCommand.SCI_GETSTYLEAT, pos));
		}

		/// <summary>
		/// Find some text in the document.
		/// </summary>
		/// <param name="searchFrom">Search from this character.</param>
		/// <param name="searchTo">Up to this character</param>
		/// <param name="searchPattern">The text for which to search.</param>
		/// <param name="flags">Search flags</param>
		/// <returns>Search result.</returns>
		public FindTextResult FindText(int searchFrom, int searchTo, string searchPattern, SearchFlags flags)
		{
			TextToFind textToFind = default(TextToFind);
			textToFind.SearchRange.Min = searchFrom;
			textToFind.SearchRange.Max = searchTo;
			textToFind.SearchPattern = searchPattern;
			IntPtr ptrTextToFind = Marshal.AllocHGlobal(Marshal.SizeOf(textToFind));

			try
			{
				Marshal.StructureToPtr(textToFind, ptrTextToFind, false);
				// SCI_FINDTEXT returns -1 when nothing is found. FoundText is read back from the
				// struct the native side filled and is meaningful only when the result reports a
				// match.
				int searchResultIndex = _editor.SendEditor(ScintillaCommand.SCI_FINDTEXT, (int)flags, ptrTextToFind);
				TextToFind found = (TextToFind)Marshal.PtrToStructure(ptrTextToFind, typeof(TextToFind));
				return new FindTextResult(found.FoundText.Min, found.FoundText.Max, searchResultIndex != -1);
			}
			finally
			{
				Marshal.DestroyStructure(ptrTextToFind, typeof(TextToFind));
				Marshal.FreeHGlobal(ptrTextToFind);
			}
		}

		/// <summary>
		/// Retrieve the number of characters in the document.
		/// </summary>
		public int TextLength
		{
			get
			{
				return _editor.SendEditor(ScintillaCommand.SCI_GETTEXTLENGTH);
			}
		}

		/// <summary>
		/// Retrieve the line number at which a particular position is.
		/// </summary>
		public int LineFromPosition(int position)
		{
			return _editor.SendEditor(ScintillaCommand.SCI_LINEFROMPOSITION, position);
		}

		/// <summary>
		/// Retrieve the position at the start of a line.
		/// </summary>
		/// <param name="lineNum">Line number.</param>
		public int PositionFromLine(int lineNum)
		{
			return _editor.SendEditor(ScintillaCommand.SCI_POSITIONFROMLINE, lineNum);
		}

		public int EndPositionFromLine(int lineNum)
		{
			return _editor.SendEditor(ScintillaCommand.SCI_GETLINEENDPOSITION, lineNum);
		}

		/// <summary>
		/// Retrieves the length of a line
		/// </summary>
		public int GetLineLength(int lineNum)
		{
			return _editor.SendEditor(ScintillaCommand.SCI_LINELENGTH, lineNum);
		}

		/// <summary>
		/// Retrieves the indentation of a line.
		/// </summary>
		public int GetLineIndentation(int lineNum)
		{
			return _editor.SendEditor(ScintillaCommand.SCI_GETLINEINDENTATION, lineNum);
		}

		public int GetLineIndentPosition(int lineNum)
		{
			return _editor.SendEditor(ScintillaCommand.SCI_GETLINEINDENTPOSITION, lineNum);
		}

		/// <summary>
		/// A negative indent is ignored. The selection is saved first and then shifted by the
		/// change in the line's indent position, so it stays on the same text.
		/// </summary>
		public void SetLineIndentation(int lineNum, int indent)
		{
			if (indent < 0)
				return;

			int selStart = _editor.Selection.Start;
			int selEnd = _editor.Selection.End;
			int posBefore = GetLineIndentPosition(lineNum);

			_editor.SendEditor(ScintillaCommand.SCI_SETLINEINDENTATION, lineNum, indent);

			int posAfter = GetLineIndentPosition(lineNum);
			int posDifference = posAfter - posBefore;

			// Growing from position 4 to 8 moves a caret at 6 to 10, while a caret at 2, before
			// the old indent end, stays put.
			if (posAfter > posBefore)
			{
				// Move selection on
				if (selStart >= posBefore)
				{
					selStart += posDifference;
				}
				if (selEnd >= posBefore)
				{
					selEnd += posDifference;
				}
			}
			else if (posAfter < posBefore)
			{
				// Move selection back
				if (selStart >= posAfter)
				{
					if (selStart >= posBefore)
						selStart += posDifference;
					else
						selStart = posAfter;
				}
				if (selEnd >= posAfter)
				{
					if (selEnd >= posBefore)
						selEnd += posDifference;
					else
						selEnd = posAfter;
				}
			}

			_editor.Selection.Start = selStart;
			_editor.Selection.End = selEnd;
		}
	}

	/// <summary>
	/// Lets the text model expand in a property grid.
	/// </summary>
	public class TextModelTypeConverter : ExpandableObjectConverter
	{
	}

	/// <summary>
	/// Edits TextModel.Text in a multi-line drop-down. The framework's MultilineStringEditor is
	/// sealed, so this editor hands on to one.
	/// </summary>
	public class EditorTextEditor : UITypeEditor
	{
		private System.ComponentModel.Design.MultilineStringEditor _Editor = new System.ComponentModel.Design.MultilineStringEditor();

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return _Editor.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			return _Editor.EditValue(context, provider, value);
		}
	}
}
