using System;
using System.Drawing;
using System.ComponentModel;

namespace Talvoria.Scintilla
{
	/// <summary>
	/// Defines color for markers used by folding feature.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public struct FoldingMarker
	{
		#region Members

		/// <summary>
		/// Being a struct, a default FoldingMarker has every field zeroed, including Color.Empty
		/// for both colours.
		/// </summary>
		private FoldingMarkersType	_Type;
		private MarkStyle			_Style;
		/// <summary>
		/// The fields are set only by the constructor and exposed read-only, so a marker is changed
		/// by replacing the whole value.
		/// </summary>
		private Color				_ForeColor;
		private Color				_BackColor;

		#endregion
		#region Constructors

		/// <summary>
		/// Instantiate .
		/// </summary>
		public FoldingMarker(FoldingMarkersType type, MarkStyle style, Color foreColor, Color backColor)
		{
			_Type		= type;
			_Style		= style;
			_ForeColor	= foreColor;
			_BackColor	= backColor;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Folding marker type.
		/// </summary>
		/// <value>Folding marker.</value>
		public FoldingMarkersType	Type		{ get{return _Type;}}

		/// <summary>
		/// The most visual attribute of the folding marker, responsible for an overall 
		/// the look. Check MSDN for the detailed explanation.
		/// </summary>
		/// <value>Marker's appearance style.</value>
		public MarkStyle			Style		{ get{return _Style;}}
		
		/// <summary>
		/// Gets the folding marker's foreground color.
		/// </summary>
		/// <value>Foreground color.</value>
		public Color				ForeColor	{ get{return _ForeColor;}}

		/// <summary>
		/// Gets the folding marker's background color.
		/// </summary>
		/// <value>Background color.</value>
		public Color				BackColor	{ get{return _BackColor;}}
		#endregion
	}
}
