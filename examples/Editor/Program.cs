/*
 * Builds a window with the editor filling the form and a property grid docked to the right. It
 * loads some C++ text, picks the C++ language and the Box tree fold style, and writes each change
 * and one search result to the console before running the message loop.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Talvoria.Scintilla.Examples
{
	/// <summary>
	/// A form with a C++ editor and a property grid that plays the designer's part.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Form form = new Form();
			form.Text = "Talvoria.Scintilla";
			form.Width = 900;
			form.Height = 600;

			ScintillaEditor editor = new ScintillaEditor();
			editor.Dock = DockStyle.Fill;
			PropertyGrid grid = new PropertyGrid();
			grid.Dock = DockStyle.Right;
			grid.Width = 320;
			form.Controls.Add(editor);
			form.Controls.Add(grid);

			editor.Modified += delegate(object sender, ModifiedEventArgs e)
			{
				Console.WriteLine("Modified: {0} at {1}, length {2}, lines added {3}", e.ModificationType, e.Position, e.Length, e.LinesAdded);
			};
			// The text goes in before the language, so the SCI_COLOURISE at the end of the
			// Language setter styles it.
			editor.TextModel.Text = "int main()\n{\n\treturn 0;\n}\n";
			editor.Language = ScintillaEditor.GetStandardLanguage("C++");
			editor.FoldingParameters = (IFoldingParameters)TypeDescriptor.GetConverter(typeof(IFoldingParameters)).ConvertFromString("Box tree");

			// With this text the match runs from 14 to 20.
			FindTextResult found = editor.TextModel.FindText(0, editor.TextModel.TextLength, "return", SearchFlags.WholeWord);
			Console.WriteLine("FindText \"return\": found {0}, {1}..{2}", found.Found, found.StartPosition, found.EndPosition);
			Console.WriteLine("StyleAt {0}: {1}", found.StartPosition, editor.TextModel.StyleAt(found.StartPosition));

			grid.SelectedObject = editor;
			Application.Run(form);
		}
	}
}
