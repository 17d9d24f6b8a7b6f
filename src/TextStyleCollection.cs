using System;
using System.Collections;
using System.Drawing;

namespace Talvoria.Scintilla
{
	/// <summary>
	/// Collection of text styles. The editor's own collection applies each added style, and each
	/// later change of it, to Scintilla.
	/// </summary>
	public class TextStyleCollection : CollectionBase
	{
		private ScintillaEditor _Editor;

		public TextStyleCollection()
		{
		}

		internal TextStyleCollection(ScintillaEditor editor)
		{
			_Editor = editor;
		}

		public TextStyle this[int index]
		{
			get
			{
				return (TextStyle)List[index];
			}
		}

		public int Add(TextStyle style)
		{
			return List.Add(style);
		}

		/// <summary>
		/// Returns the style with the given number, or null. When several have it, the last added
		/// wins, as it does in Scintilla.
		/// </summary>
		public TextStyle FindStyle(int number)
		{
			for (int i = Count - 1; i >= 0; i--)
			{
				if (this[i].Number == number)
					return this[i];
			}
			return null;
		}

		protected override void OnInsertComplete(int index, object value)
		{
			if (_Editor != null)
			{
				TextStyle style = (TextStyle)value;
				style.Changed += new EventHandler(OnStyleChanged);
				Apply(style);
			}
			base.OnInsertComplete(index, value);
		}

		private void OnStyleChanged(object sender, EventArgs e)
		{
			Apply((TextStyle)sender);
		}

		private void Apply(TextStyle style)
		{
			int number = style.Number;
			_Editor.SendEditor(ScintillaCommand.SCI_STYLESETFORE, number, ColorTranslator.ToWin32(style.ForeColor));
			_Editor.SendEditor(ScintillaCommand.SCI_STYLESETBACK, number, ColorTranslator.ToWin32(style.BackColor));
			_Editor.SendEditor(ScintillaCommand.SCI_STYLESETFONT, number, style.Font.Name);
			_Editor.SendEditor(ScintillaCommand.SCI_STYLESETSIZE, number, (int)style.Font.SizeInPoints);
			_Editor.SendEditor(ScintillaCommand.SCI_STYLESETBOLD, number, style.Font.Bold ? 1 : 0);
			_Editor.SendEditor(ScintillaCommand.SCI_STYLESETITALIC, number, style.Font.Italic ? 1 : 0);
			_Editor.SendEditor(ScintillaCommand.SCI_STYLESETEOLFILLED, number, style.EolFilled ? 1 : 0);
			_Editor.SendEditor(ScintillaCommand.SCI_STYLESETCASE, number, (int)style.CaseMode);
			_Editor.SendEditor(ScintillaCommand.SCI_STYLESETVISIBLE, number, style.Visible ? 1 : 0);
			_Editor.SendEditor(ScintillaCommand.SCI_STYLESETHOTSPOT, number, style.HotSpot ? 1 : 0);
		}
	}
}
