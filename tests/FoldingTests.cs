/*
 * Checks the fold styles in three places: the designer's drop-down with a fake editor service, the
 * settings the FoldingParameters setter leaves in a real Scintilla window, and the margin click
 * handled in WndProc. The converter tests pin the mapping between set names and sets, including
 * the (none) text for null.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Xunit;

namespace Talvoria.Scintilla.Tests
{
	/// <summary>
	/// Fold styles, the fold margin and the designer's drop-down.
	/// </summary>
	public class FoldingTests
	{
		/// <summary>
		/// Message numbers cast to ScintillaCommand so that SendEditor can read state back.
		/// </summary>
		private const ScintillaCommand SCI_GETMARGINWIDTHN = (ScintillaCommand)2243;
		private const ScintillaCommand SCI_MARKERSYMBOLDEFINED = (ScintillaCommand)2529;
		private const ScintillaCommand SCI_GETFOLDEXPANDED = (ScintillaCommand)2230;

		[Fact]
		public void DropDownPicksAFoldStyle()
		{
			FoldingPropertyEditor editor = new FoldingPropertyEditor();
			IFoldingParameters old = (IFoldingParameters)TypeDescriptor.GetConverter(typeof(IFoldingParameters)).ConvertFromString("Arrows");

			// The Picker selects Box tree in the drop-down list, so EditValue returns that set,
			// whose Fold marker is the sixth symbol of its list.
			IFoldingParameters picked = (IFoldingParameters)editor.EditValue(null, new Picker("Box tree"), old);
			Assert.Equal("Box tree", picked.Name);
			Assert.Equal(MarkStyle.PlusInBox, picked[FoldingMarkersType.Fold].Style);

			// With no entry chosen, the old value comes back unchanged; choosing (none) gives
			// null.
			Assert.Same(old, editor.EditValue(null, new Picker(null), old));
			Assert.Null(editor.EditValue(null, new Picker("(none)"), old));
		}

		[Fact]
		public void FoldStyleSetsMarkersAndMargin()
		{
			using (ScintillaEditor editor = new ScintillaEditor())
			{
				editor.FoldingParameters = (IFoldingParameters)TypeDescriptor.GetConverter(typeof(IFoldingParameters)).ConvertFromString("Box tree");
				Assert.Equal((int)MarkStyle.PlusInBox, editor.SendEditor(SCI_MARKERSYMBOLDEFINED, (int)FoldingMarkersType.Fold));
				Assert.Equal((int)MarkStyle.MinusInBox, editor.SendEditor(SCI_MARKERSYMBOLDEFINED, (int)FoldingMarkersType.FoldOpen));
				Assert.Equal((int)MarkStyle.VerticalLine, editor.SendEditor(SCI_MARKERSYMBOLDEFINED, (int)FoldingMarkersType.SubFold));
				// Margin 2 is the editor's fold margin.
				Assert.True(editor.SendEditor(SCI_GETMARGINWIDTHN, 2) > 0);

				editor.FoldingParameters = null;
				Assert.Equal(0, editor.SendEditor(SCI_GETMARGINWIDTHN, 2));
			}
		}

		[Fact]
		public void MarginClickTogglesTheFold()
		{
			using (ProbeEditor editor = new ProbeEditor())
			{
				editor.TextModel.Text = "void f()\n{\n\tint a;\n}\n";
				editor.Language = ScintillaEditor.GetStandardLanguage("C++");
				int line = editor.TextModel.LineFromPosition(editor.TextModel.FindText(0, editor.TextModel.TextLength, "{", SearchFlags.None).StartPosition);

				// The click is faked through ProbeEditor, so no mouse or shown window is needed.
				// The first toggle collapses the fold and the second expands it.
				editor.Notify(ScintillaApi.SCN_MARGINCLICK, editor.TextModel.PositionFromLine(line));
				Assert.Equal(0, editor.SendEditor(SCI_GETFOLDEXPANDED, line));

				editor.Notify(ScintillaApi.SCN_MARGINCLICK, editor.TextModel.PositionFromLine(line));
				Assert.Equal(1, editor.SendEditor(SCI_GETFOLDEXPANDED, line));
			}
		}

		[Fact]
		public void FoldConverterGoesByName()
		{
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(IFoldingParameters));
			foreach (string name in ScintillaEditor.GetPredefinedFoldStyles())
			{
				Assert.Equal(name, converter.ConvertToString(converter.ConvertFromString(name)));
			}
			Assert.Equal(4, ScintillaEditor.GetPredefinedFoldStyles().Length);
			Assert.Equal("(none)", converter.ConvertToString(null));
			Assert.Null(converter.ConvertFromString("(none)"));
			// An unknown name gives null, just as (none) does, since no set is named (none).
			Assert.Null(converter.ConvertFromString("Triangles"));
		}

		/// <summary>
		/// The designer's drop-down service: picks an entry of the list, or none.
		/// </summary>
		private class Picker : IServiceProvider, IWindowsFormsEditorService
		{
			private string _Entry;

			public Picker(string entry)
			{
				_Entry = entry;
			}

			public object GetService(Type serviceType)
			{
				// Only the editor service is served; every other request gets null.
				return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
			}

			public void DropDownControl(Control control)
			{
				// The drop-down is expected to be a ListBox. A null entry leaves its selection
				// alone, as a cancelled pick would.
				if (_Entry != null)
					((ListBox)control).SelectedItem = _Entry;
			}

			public void CloseDropDown()
			{
			}

			public DialogResult ShowDialog(Form dialog)
			{
				return DialogResult.None;
			}
		}
	}
}
