using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Talvoria.Scintilla
{
	/// <summary>
	/// Editor click event data.
	/// </summary>
	public delegate void EditorClickEventHandler(object sender, EditorClickEventArgs e);

	/// <summary>
	/// Modifier bits sit above bit 16 so they can be OR-ed with a key code in the low 16 bits.
	/// Ctrl+A is 0x41 | 0x20000 = 0x20041.
	/// </summary>
	[Flags]
	public enum SciKeyModifiers
	{
		Shift = 1 << 16, //SCMOD_SHIFT	
		Ctrl = 1 << 17, //SCMOD_CTRL	 
		Alt = 1 << 18 //SCMOD_ALT	 
	} 
	
	/// <summary>
	/// The left and right margins
	/// </summary>
	public enum MarginStyle
	{
		Symbol = 0,
		Number = 1,
	}

	/// <summary>
	/// Font case of a text style.
	/// </summary>
	public enum CaseMode
	{
		Mixed = 0,
		Upper = 1,
		Lower = 2,
	}

	/// <summary>
	/// Indentation state of a line.
	/// </summary>
	public enum IndentationStatus
	{
		None = 0,
		BlockStart = 1,
		BlockEnd = 2,
		KeyWordStart = 3,
	}

	/// <summary>
	/// Range of characters in the document.
	/// </summary>
	internal struct CharacterRange
	{
		/// <summary>
		/// Field order mirrors the native character range and must not change.
		/// </summary>
		public int Min;
		public int Max;
	}
	
	/// <summary>
	/// Predefined style numbers are set by ScintillaEditor.
	/// All styles from 32 to 39 are interface parts of the editor.
	/// </summary>
	public enum PredefinedStyle
	{
        /// <summary>
        /// Values are the Scintilla style numbers used as TextStyle.Number. None (-1) marks an
        /// ordinary style whose name and number stay editable.
        /// </summary>
        None            = -1,
        Default         = 32,
        LineNumber      = 33,
        BraceLight      = 34,
        BraceBad        = 35,
        ControlChar     = 36, // Used is you have your accented char in the range 128..255
        IndentGuide     = 37, // Turned off by default
	}
	
	/// <summary>
	/// Fold levels art two part: flags and number.
	/// </summary>
	[Flags]
	public enum FoldLevels
	{
		/// <summary>
		/// A fold level keeps its number in the low 12 bits, starting at Base, with the flags
		/// above. 0x2402 &amp; 0xFFF is 0x402, two levels below Base, and it carries the header
		/// flag.
		/// </summary>
		Base            = 0x400, // Just number of level
		OnWhiteSpace    = 0x1000, // Line is blank.
		OnHeadersFlag   = 0x2000, // Folding at line is "header" or "title" line.
		OnBoxHeader     = 0x4000, // Folding at line is "box" header
		OnBoxFooter     = 0x8000, // Folding at line is "box" footer
		OnFolded        = 0x10000, // Folding at line is folded at this moment.
		OnUnindent      = 0x20000,
	}

	/// <summary>
	/// Mask constants for fold level parts.
	/// </summary>
	public enum FoldLevelsMask
	{
		NumberMask      = 0xFFF,
	}

	/// <summary>
	/// Draw flags to modify customize optimitial folding marker obtaining mode.
	/// </summary>
	[Flags]
	public enum FoldDraws
	{
		Box = 1,
		LineBeforeExpanded = 2,
		LineBeforeFolded = 4,
		LineAfterExpanded = 8,
		LineAfterFolded = 16,
		ShowLevels = 1 << 6,
	}

	/// <summary>
	/// Types of default folding markers. In editor can be overwrited or created another.
	/// </summary>
	public enum FoldingMarkersType
	{
		FoldEnd = 25,
		FoldMidOpened = 26,
		FoldMidTail = 27,
		FoldTail = 28,
		SubFold = 29,
		Fold = 30,
		FoldOpen = 31,
	}

	/// <summary>
	/// Folding parameters: draw flags and markers.
	/// </summary>
	[TypeConverter(typeof(IFoldingParametersConverter))]
	public interface IFoldingParameters
	{
		string Name
		{
			get;
		}

		FoldDraws DrawFlags
		{
			get;
		}

		FoldingMarker this[FoldingMarkersType type]
		{
			get;
		}
	}

	/// <summary>
	/// How to highlight text that goes beyond the edge column.
	/// </summary>
	public enum EdgeMode
	{
		None = 0, // VisualEdgeNone
		Line = 1, // VisualEdgeLine
		Background = 2, // VisualEdgeBackground
	}


	/// <summary>
	/// Set of symbols displayed in the margin for each marker number.
	/// </summary>
	public enum MarkStyle
	{
		/// <summary>
		/// Bits 25 to 31, one for each marker number in FoldingMarkersType 25 to 31.
		/// </summary>
		Folding = unchecked((int)0xFE000000),	// SC_MASK_FOLDERS
		MaxMarkers = 31, // MARKER_MAX

		Circle = 0, //SC_MARK_CIRCLE
		RoundRectangle = 1, //SC_MARK_ROUNDRECT
		Arrow = 2, //SC_MARK_ARROW
		SmallRectangle = 3, //SC_MARK_SMALLRECT
		ShortArrow = 4, //SC_MARK_SHORTARROW
		Empty = 5, //SC_MARK_EMPTY	

		// Markers used for outlining column.	
		ArrowDown = 6, //SC_MARK_ARROWDOWN
		Minus = 7, //SC_MARK_MINUS	
		Plus = 8, //SC_MARK_PLUS	

		// Markers used for outlining column.	(http://www.scintilla.org/ScintillaDoc.html#SCI_MARKERDEFINE)	
		VerticalLine = 9, //SC_MARK_VLINE	
		LeftCorner = 10, //SC_MARK_LCORNER	
		TopCorner = 11, //SC_MARK_TCORNER	
		PlusInBox = 12, //SC_MARK_BOXPLUS	
		PlusInBoxConnected = 13, //SC_MARK_BOXPLUSCONNECTED	
		MinusInBox = 14, //SC_MARK_BOXMINUS	
		MinusInBoxConnected = 15, //SC_MARK_BOXMINUSCONNECTED	
		LeftCornerCurve = 16, //SC_MARK_LCORNERCURVE	
		TopCornerCurve = 17, //SC_MARK_TCORNERCURVE	
		PlusInCircle = 18, //SC_MARK_CIRCLEPLUS	
		PlusInCircleConnected = 19, //SC_MARK_CIRCLEPLUSCONNECTED	
		MinusInCircle = 20, //SC_MARK_CIRCLEMINUS	
		MinusInCircleConnected = 21, //SC_MARK_CIRCLEMINUSCONNECTED	

		// Invisible mark that only sets the line background colour.
		Background = 22, //SC_MARK_BACKGROUND	

		// Markers for arbitrary user operations. Disabled by default.
		DotDotDot = 23, //SC_MARK_DOTDOTDOT	
		Arrows = 24, //SC_MARK_ARROWS	
		PixelMap = 25, //SC_MARK_PIXMAP	

		// A character marker is a marker in the margin that displays an arbitrary ASCII
		// character in the display font. This marker provides no with the same variations
		// as the symbol markers, but can be used as symbols to change
		// the display of text in the document window. 
		// (http://www.scintilla.org/ScintillaDoc.html#CharacterMargins).
		Char = 10000 // SC_MARK_CHARACTER
	}


	/// <summary>
	/// Notifications that the editor sends to it's container.
	/// </summary>
	[Flags]
	public enum ModificationTypes
	{
		/// <summary>
		/// Flags combine in one notification. A typed character arrives as InsertText |
		/// PerformedUser = 0x11.
		/// </summary>
		InsertText = 0x01,
		DeleteText = 0x02,
		ChangeStyle = 0x04,
		ChangeFold = 0x08,
		PerformedUser = 0x10, // inserting / deleting by users
		PerformedUndo = 0x20, // inserting / deleting by undo or redo
		PerformedRedo = 0x40,
		LastSetInUndoRedo = 0x100,
		ChangeMarker = 0x200, //SC_MOD_CHANGEMARKER
		BeforeInsert = 0x400, //SC_MOD_BEFOREINSERT	 
		BeforeDelete = 0x800, //SC_MOD_BEFOREDELETE	 
	}

	/// <summary>
	/// Delegate for processing events by host program.
	/// </summary>
	public delegate void ModifiedEventHandler(object sender, ModifiedEventArgs e);

	/// <summary>
	/// Helper struct to implement WndProc callback.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct NotifyHeader
	{
		public IntPtr HWndFrom;
		public IntPtr IdFrom;
		public uint Code;
	}

	/// <summary>
	/// Scintilla constants read by the editor.
	/// </summary>
	internal class ScintillaApi
	{
		/// <summary>
		/// Value for a message parameter that Scintilla does not read.
		/// </summary>
		public const int UnusedParam = 0;

		public const uint SCN_STYLENEEDED = 2000;
		public const uint SCN_MODIFIED = 2008;
		public const uint SCN_MARGINCLICK = 2010;
		public const uint SCN_HOTSPOTCLICK = 2019;

		private ScintillaApi()
		{
		}
	}

	/// <summary>
	/// Scintilla lexers used by the languages.
	/// </summary>
	public enum SciLexer
	{
		Container = 0, //SCLEX_CONTAINER
		Cpp = 3, //SCLEX_CPP
		VB = 8, //SCLEX_VB
	}

	/// <summary>
	/// Options of TextModel.FindText.
	/// </summary>
	[Flags]
	public enum SearchFlags
	{
		None = 0,
		WholeWord = 2, //SCFIND_WHOLEWORD
		MatchCase = 4, //SCFIND_MATCHCASE
		WordStart = 0x100000, //SCFIND_WORDSTART
		RegExp = 0x200000, //SCFIND_REGEXP
	}

	/// <summary>
	/// Range and buffer of SCI_GETTEXTRANGE.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct TextRange
	{
		public CharacterRange Range;
		public IntPtr Text;
	}

	/// <summary>
	/// Search range, pattern and found range of SCI_FINDTEXT.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct TextToFind
	{
		public CharacterRange SearchRange;
		public string SearchPattern;
		public CharacterRange FoundText;
	}

	/// <summary>
	/// Result of TextModel.FindText.
	/// </summary>
	public struct FindTextResult
	{
		private int _StartPosition;
		private int _EndPosition;
		private bool _Found;

		public FindTextResult(int start, int end, bool found)
		{
			_StartPosition = start;
			_EndPosition = end;
			_Found = found;
		}

		/// <summary>
		/// Start of the found text.
		/// </summary>
		public int StartPosition { get { return _StartPosition; } }

		/// <summary>
		/// End of the found text.
		/// </summary>
		public int EndPosition { get { return _EndPosition; } }

		/// <summary>
		/// Whether the text was found.
		/// </summary>
		public bool Found { get { return _Found; } }
	}

	/// <summary>
	/// Notification that Scintilla sends to its container, with int positions.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct SCNotification
	{
		public NotifyHeader NotifyHeader;
		public int Position;
		public int Ch;
		public int Modifiers;
		public int ModificationType;
		public IntPtr Text;
		public int Length;
		public int LinesAdded;
		public int Message;
		public IntPtr WParam;
		public IntPtr LParam;
		public int Line;
		public int FoldLevelNow;
		public int FoldLevelPrev;
	}

	/// <summary>
	/// Data of the ScintillaEditor.Modified event.
	/// </summary>
	public class ModifiedEventArgs : EventArgs
	{
		private SCNotification _Notification;

		internal ModifiedEventArgs(SCNotification notification)
		{
			_Notification = notification;
		}

		public int Position { get { return _Notification.Position; } }

		public ModificationTypes ModificationType { get { return (ModificationTypes)_Notification.ModificationType; } }

		public int Length { get { return _Notification.Length; } }

		public int LinesAdded { get { return _Notification.LinesAdded; } }

		public int Line { get { return _Notification.Line; } }

		public FoldLevels FoldLevelNow { get { return (FoldLevels)_Notification.FoldLevelNow; } }

		public FoldLevels FoldLevelPrev { get { return (FoldLevels)_Notification.FoldLevelPrev; } }
	}

	/// <summary>
	/// Data of the ScintillaEditor.EditorClick event.
	/// </summary>
	public class EditorClickEventArgs : EventArgs
	{
		private int _Position;

		internal EditorClickEventArgs(int position)
		{
			_Position = position;
		}

		/// <summary>
		/// Position of the clicked text.
		/// </summary>
		public int Position { get { return _Position; } }
	}
}
