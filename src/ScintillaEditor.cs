/*
 * Hosts the native Scintilla window inside a WinForms control. The constructor loads SciLexer.dll,
 * CreateParams asks for its window class, and the properties talk to that window through the
 * SendEditor overloads. Language and FoldingParameters push their settings in one go and keep the
 * object they were given. WndProc unpacks notifications that come back as OCM_NOTIFY and raises
 * them as StyleNeeded, Modified and EditorClick, while margin clicks toggle folds directly.
 * TextModel, Selection and TextStyles all use this editor as their channel to the window.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Talvoria.Scintilla
{
	/// <summary>
	/// Windows Forms control around the native Scintilla editor of SciLexer.dll.
	/// </summary>
	public class ScintillaEditor : Control
	{
		/// <summary>
		/// Margin 2 shows the fold markers.
		/// </summary>
		private const int s_FoldMargin = 2;
		private const int s_FoldMarginWidth = 16;

		/// <summary>
		/// Module handle from LoadLibrary. Dispose frees it and then zeroes it, so a second Dispose
		/// skips it.
		/// </summary>
		private IntPtr _SciLexer;
		private TextModel _TextModel;
		private TextModel.TextSelection _Selection;
		private TextStyleCollection _TextStyles;
		private ILanguage _Language;
		private IFoldingParameters _FoldingParameters;

		/// <summary>
		/// Occurs when the editor has no lexer and text needs styling.
		/// </summary>
		public event EventHandler<StyleNeededEventArgs> StyleNeeded;

		/// <summary>
		/// Occurs on every change of the text, its styles, markers or fold levels.
		/// </summary>
		public event ModifiedEventHandler Modified;

		/// <summary>
		/// Occurs when text of a hotspot style is clicked.
		/// </summary>
		public event EditorClickEventHandler EditorClick;

		public ScintillaEditor()
		{
			// The library is loaded before any handle exists, because the window class named in
			// CreateParams must be available when the handle is created.
			_SciLexer = Win32Api.LoadLibrary("SciLexer.dll");
			_TextModel = new TextModel(this);
			_Selection = new TextModel.TextSelection(_TextModel);
			_TextStyles = new TextStyleCollection(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (_SciLexer != IntPtr.Zero)
			{
				Win32Api.FreeLibrary(_SciLexer);
				_SciLexer = IntPtr.Zero;
			}
			base.Dispose(disposing);
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				createParams.ClassName = "Scintilla";
				return createParams;
			}
		}

		public int SendEditor(ScintillaCommand command)
		{
			return SendEditor(command, ScintillaApi.UnusedParam, ScintillaApi.UnusedParam);
		}

		public int SendEditor(ScintillaCommand command, int wParam)
		{
			return SendEditor(command, wParam, ScintillaApi.UnusedParam);
		}

		public int SendEditor(ScintillaCommand command, int wParam, int lParam)
		{
			// Reading Handle creates the native window if it doesn't exist yet, so this works on
			// an editor that was never shown.
			return Win32Api.SendMessage(Handle, (uint)command, (IntPtr)wParam, (IntPtr)lParam);
		}

		public int SendEditor(ScintillaCommand command, int wParam, string lParam)
		{
			return Win32Api.SendMessage(Handle, (uint)command, (IntPtr)wParam, lParam);
		}

		public int SendEditor(ScintillaCommand command, int wParam, IntPtr lParam)
		{
			return Win32Api.SendMessage(Handle, (uint)command, (IntPtr)wParam, lParam);
		}

		[DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				return SendEditor(ScintillaCommand.SCI_GETREADONLY) != 0;
			}

			set
			{
				SendEditor(ScintillaCommand.SCI_SETREADONLY, value ? 1 : 0);
			}
		}

		public TextModel TextModel
		{
			get
			{
				return _TextModel;
			}
		}

		[Browsable(false)]
		public TextModel.TextSelection Selection
		{
			get
			{
				return _Selection;
			}
		}

		public TextStyleCollection TextStyles
		{
			get
			{
				return _TextStyles;
			}
		}

		/// <summary>
		/// The language whose lexer, keywords, styles and properties colour the text. Null leaves
		/// the styling to the StyleNeeded handlers.
		/// </summary>
		[DefaultValue(null)]
		public ILanguage Language
		{
			get
			{
				return _Language;
			}

			set
			{
				_Language = value;
				// Null selects the container lexer and returns without clearing earlier keywords
				// or styles. Styling then comes through SCN_STYLENEEDED and the StyleNeeded event.
				if (value == null)
				{
					SendEditor(ScintillaCommand.SCI_SETLEXER, (int)SciLexer.Container);
					return;
				}

				SendEditor(ScintillaCommand.SCI_SETLEXER, (int)value.Lexer);

				StringCollection[] keyWords = value.GetKeyWords();
				// Index i is the keyword set number Scintilla receives, so a null list is skipped
				// but still uses up its number.
				for (int i = 0; i < keyWords.Length; i++)
				{
					if (keyWords[i] != null)
					{
						string[] words = new string[keyWords[i].Count];
						keyWords[i].CopyTo(words, 0);
						SendEditor(ScintillaCommand.SCI_SETKEYWORDS, i, string.Join(" ", words));
					}
				}

				foreach (TextStyle style in value.Styles)
				{
					// The language's own style objects go into the editor's collection, which
					// applies each one as it is added.
					TextStyles.Add(style);
				}

				NameValueCollection properties = value.ExtendedProperties;
				for (int i = 0; i < properties.Count; i++)
				{
					// The key goes as wParam, which is an IntPtr, so it is copied to unmanaged
					// ANSI memory and freed in finally even if the send throws.
					IntPtr key = Marshal.StringToHGlobalAnsi(properties.GetKey(i));
					try
					{
						Win32Api.SendMessage(Handle, (uint)ScintillaCommand.SCI_SETPROPERTY, key, properties[i]);
					}
					finally
					{
						Marshal.FreeHGlobal(key);
					}
				}

				// Restyles from 0 to the end (-1), so text that is already loaded picks up the new
				// lexer.
				SendEditor(ScintillaCommand.SCI_COLOURISE, 0, -1);
			}
		}

		/// <summary>
		/// Fold flags and the markers shown in the fold margin. Null hides the margin.
		/// </summary>
		[DefaultValue(null)]
		[Editor(typeof(FoldingPropertyEditor), typeof(UITypeEditor))]
		public IFoldingParameters FoldingParameters
		{
			get
			{
				return _FoldingParameters;
			}

			set
			{
				_FoldingParameters = value;
				// Null sets the flags and the margin width to 0. The margin's type, mask and click
				// sensitivity are set either way.
				SendEditor(ScintillaCommand.SCI_SETFOLDFLAGS, value == null ? 0 : (int)value.DrawFlags);
				SendEditor(ScintillaCommand.SCI_SETMARGINTYPEN, s_FoldMargin, (int)MarginStyle.Symbol);
				SendEditor(ScintillaCommand.SCI_SETMARGINMASKN, s_FoldMargin, (int)MarkStyle.Folding);
				SendEditor(ScintillaCommand.SCI_SETMARGINSENSITIVEN, s_FoldMargin, 1);
				SendEditor(ScintillaCommand.SCI_SETMARGINWIDTHN, s_FoldMargin, value == null ? 0 : s_FoldMarginWidth);

				if (value != null)
				{
					// Each FoldingMarkersType value is used as the marker number, and the indexer
					// maps it to that set's marker.
					foreach (FoldingMarkersType type in Enum.GetValues(typeof(FoldingMarkersType)))
					{
						FoldingMarker marker = value[type];
						SendEditor(ScintillaCommand.SCI_MARKERDEFINE, (int)type, (int)marker.Style);
						SendEditor(ScintillaCommand.SCI_MARKERSETFORE, (int)type, ColorTranslator.ToWin32(marker.ForeColor));
						SendEditor(ScintillaCommand.SCI_MARKERSETBACK, (int)type, ColorTranslator.ToWin32(marker.BackColor));
					}
				}
			}
		}

		/// <summary>
		/// The embedded language whose name matches, ignoring case; null when none does.
		/// </summary>
		public static ILanguage GetStandardLanguage(string name)
		{
			Assembly assembly = typeof(ScintillaEditor).Assembly;
			// Every resource ending in .properties is parsed in full until one matches, so each
			// call builds a new StandardLanguage.
			foreach (string resourceName in assembly.GetManifestResourceNames())
			{
				if (resourceName.EndsWith(".properties"))
				{
					StandardLanguage language = new StandardLanguage(assembly.GetManifestResourceStream(resourceName));
					if (string.Compare(language.Name, name, true, CultureInfo.InvariantCulture) == 0)
						return language;
				}
			}
			return null;
		}

		/// <summary>
		/// Names of the predefined folding parameter sets.
		/// </summary>
		public static string[] GetPredefinedFoldStyles()
		{
			// The type name is written in full because inside this class FoldingParameters means
			// the property.
			string[] names = new string[Talvoria.Scintilla.FoldingParameters.Predefined.Length];
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = Talvoria.Scintilla.FoldingParameters.Predefined[i].Name;
			}
			return names;
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == (int)Win32Api.WM_PAINT)
			{
				// The native window paints itself.
				DefWndProc(ref m);
			}
			else if (m.Msg == (int)Win32Api.OCM_NOTIFY)
			{
				SCNotification notification = (SCNotification)Marshal.PtrToStructure(m.LParam, typeof(SCNotification));
				switch (notification.NotifyHeader.Code)
				{
					case ScintillaApi.SCN_STYLENEEDED:
						if (StyleNeeded != null)
							StyleNeeded(this, new StyleNeededEventArgs(SendEditor(ScintillaCommand.SCI_GETENDSTYLED), notification.Position));
						break;
					case ScintillaApi.SCN_MODIFIED:
						if (Modified != null)
							Modified(this, new ModifiedEventArgs(notification));
						break;
					case ScintillaApi.SCN_MARGINCLICK:
						// The fold toggled is the one on the line that holds the notification's
						// position.
						SendEditor(ScintillaCommand.SCI_TOGGLEFOLD, _TextModel.LineFromPosition(notification.Position));
						break;
					case ScintillaApi.SCN_HOTSPOTCLICK:
						if (EditorClick != null)
							EditorClick(this, new EditorClickEventArgs(notification.Position));
						break;
				}
			}
			else
			{
				base.WndProc(ref m);
			}
		}
	}
}
