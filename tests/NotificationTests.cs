/*
 * Checks the three events as a subscriber sees them. Modified comes from real edits, StyleNeeded
 * from a colourise with no language set, and EditorClick from a notification faked by ProbeEditor,
 * which the folding tests also use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace Talvoria.Scintilla.Tests
{
	/// <summary>
	/// Modified, StyleNeeded and EditorClick, as a program hears them.
	/// </summary>
	public class NotificationTests
	{
		[Fact]
		public void ModifiedReportsInsertsAndDeletes()
		{
			using (ScintillaEditor editor = new ScintillaEditor())
			{
				editor.TextModel.Text = "abc";
				List<ModifiedEventArgs> changes = new List<ModifiedEventArgs>();
				// The handler is subscribed after the first text is set, so only the later edits
				// are recorded.
				editor.Modified += delegate(object sender, ModifiedEventArgs e) { changes.Add(e); };

				editor.TextModel.InsertText(1, "x\ny");
				// Inserting x\ny at 1 in abc gives position 1, length 3 and one line added; Find
				// picks this change out among any other notifications.
				ModifiedEventArgs insert = changes.Find(e => (e.ModificationType & ModificationTypes.InsertText) != 0);
				Assert.NotNull(insert);
				Assert.Equal(1, insert.Position);
				Assert.Equal(3, insert.Length);
				Assert.Equal(1, insert.LinesAdded);

				changes.Clear();
				editor.TextModel.ClearAll();
				ModifiedEventArgs delete = changes.Find(e => (e.ModificationType & ModificationTypes.DeleteText) != 0);
				Assert.NotNull(delete);
				Assert.Equal(0, delete.Position);
				// ClearAll removes all six characters of ax\nybc, starting from 0.
				Assert.Equal(6, delete.Length);
			}
		}

		[Fact]
		public void StyleNeededLetsAHandlerStyleTheText()
		{
			using (ScintillaEditor editor = new ScintillaEditor())
			{
				editor.TextModel.Text = "abc def";
				TextStyle marked = new TextStyle();
				marked.Number = 7;
				editor.TextStyles.Add(marked);
				StyleNeededEventArgs needed = null;
				editor.StyleNeeded += delegate(object sender, StyleNeededEventArgs e)
				{
					needed = e;
					// The handler styles the whole range it is given with style 7, which was added
					// above so StyleAt can find it.
					editor.SendEditor(ScintillaCommand.SCI_STARTSTYLING, e.StartPosition, 0x1f);
					editor.SendEditor(ScintillaCommand.SCI_SETSTYLING, e.EndPosition - e.StartPosition, 7);
				};

				editor.SendEditor(ScintillaCommand.SCI_COLOURISE, 0, -1);

				Assert.NotNull(needed);
				Assert.Equal(0, needed.StartPosition);
				Assert.Equal(7, needed.EndPosition);
				// Position 4 is the d of def.
				Assert.Same(marked, editor.TextModel.StyleAt(4));
			}
		}

		[Fact]
		public void HotspotClickRaisesEditorClick()
		{
			using (ProbeEditor editor = new ProbeEditor())
			{
				int clicked = -1;
				editor.EditorClick += delegate(object sender, EditorClickEventArgs e) { clicked = e.Position; };

				editor.Notify(ScintillaApi.SCN_HOTSPOTCLICK, 5);

				Assert.Equal(5, clicked);
			}
		}
	}

	/// <summary>
	/// Plays the native window's part: sends the editor a reflected Scintilla notification.
	/// </summary>
	internal class ProbeEditor : ScintillaEditor
	{
		public void Notify(uint code, int position)
		{
			SCNotification notification = new SCNotification();
			// Reading Handle creates the native window if needed.
			notification.NotifyHeader.HWndFrom = Handle;
			notification.NotifyHeader.Code = code;
			notification.Position = position;
			// The structure goes to unmanaged memory because WndProc reads it with PtrToStructure.
			// It is freed only after WndProc has returned.
			IntPtr pointer = Marshal.AllocHGlobal(Marshal.SizeOf(notification));
			try
			{
				Marshal.StructureToPtr(notification, pointer, false);
				Message message = Message.Create(Handle, (int)Win32Api.OCM_NOTIFY, IntPtr.Zero, pointer);
				WndProc(ref message);
			}
			finally
			{
				Marshal.FreeHGlobal(pointer);
			}
		}
	}
}
