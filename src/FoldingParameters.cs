using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Talvoria.Scintilla
{
	/// <summary>
	/// A predefined set of fold draw flags and markers, as Scintilla's four fold symbol styles.
	/// </summary>
	public class FoldingParameters : IFoldingParameters
	{
		/// <summary>
		/// The predefined sets. Each gives the symbols of FoldingMarkersType FoldEnd to FoldOpen in
		/// that order.
		/// </summary>
		internal static readonly FoldingParameters[] Predefined = new FoldingParameters[]
		{
			new FoldingParameters("Arrows", Color.Black, Color.Black,
				MarkStyle.Empty, MarkStyle.Empty, MarkStyle.Empty, MarkStyle.Empty, MarkStyle.Empty, MarkStyle.Arrow, MarkStyle.ArrowDown),
			new FoldingParameters("Plus/Minus", Color.White, Color.Black,
				MarkStyle.Empty, MarkStyle.Empty, MarkStyle.Empty, MarkStyle.Empty, MarkStyle.Empty, MarkStyle.Plus, MarkStyle.Minus),
			new FoldingParameters("Circle tree", Color.White, Color.FromArgb(0x40, 0x40, 0x40),
				MarkStyle.PlusInCircleConnected, MarkStyle.MinusInCircleConnected, MarkStyle.TopCornerCurve, MarkStyle.LeftCornerCurve,
				MarkStyle.VerticalLine, MarkStyle.PlusInCircle, MarkStyle.MinusInCircle),
			new FoldingParameters("Box tree", Color.White, Color.FromArgb(0x80, 0x80, 0x80),
				MarkStyle.PlusInBoxConnected, MarkStyle.MinusInBoxConnected, MarkStyle.TopCorner, MarkStyle.LeftCorner,
				MarkStyle.VerticalLine, MarkStyle.PlusInBox, MarkStyle.MinusInBox),
		};

		private string _Name;
		private FoldingMarker[] _Markers;

		private FoldingParameters(string name, Color foreColor, Color backColor, params MarkStyle[] styles)
		{
			_Name = name;
			_Markers = new FoldingMarker[styles.Length];
			for (int i = 0; i < styles.Length; i++)
			{
				_Markers[i] = new FoldingMarker(FoldingMarkersType.FoldEnd + i, styles[i], foreColor, backColor);
			}
		}

		public string Name
		{
			get
			{
				return _Name;
			}
		}

		public FoldDraws DrawFlags
		{
			get
			{
				return FoldDraws.LineAfterFolded;
			}
		}

		public FoldingMarker this[FoldingMarkersType type]
		{
			get
			{
				return _Markers[type - FoldingMarkersType.FoldEnd];
			}
		}
	}

	/// <summary>
	/// Shows folding parameters as the name of the set, and "(none)" for null.
	/// </summary>
	public class IFoldingParametersConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// A name gives the predefined set of that name; any other string gives null.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				foreach (FoldingParameters parameters in FoldingParameters.Predefined)
				{
					if (parameters.Name == (string)value)
						return parameters;
				}
				return null;
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return value == null ? "(none)" : ((IFoldingParameters)value).Name;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
