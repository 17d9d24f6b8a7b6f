using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;

namespace Talvoria.Scintilla
{
	/// <summary>
	/// Class <c>TextStyle</c> Defines text style. This class is specific to Scintilla.
	/// </summary>
	[TypeConverter(typeof(TextStyleTypeConverter))]
	[DesignTimeVisible(true)]
	public class TextStyle : Component
	{
		/// <summary>
		/// Used by the designer. The field initialisers supply the values named in the DefaultValue
		/// attributes.
		/// </summary>
		public TextStyle()
		{
		}

		/// <summary>
		/// The <c>Changed</c> event occurs when the Style property value has changed.
		/// </summary>
		internal event EventHandler Changed;

		/// <summary>
		/// Raised by each property setter. The full constructor assigns the fields directly and
		/// raises nothing.
		/// </summary>
		private void OnChanged()
		{
			if (Changed != null)
			{
				Changed(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <c>TextStyle</c> class.
		/// </summary>
		/// <param name="name">Style name.</param>
		/// <param name="number">Style number. <see cref="Scintilla.PredefinedStyle"/> or <see cref="Scintilla.SciLexer"/>.</param>
		/// <param name="font">Font of the style.</param>
		/// <param name="foreColor">Fore color of the style.</param>
		/// <param name="backColor">Back color of the style.</param>
		/// <param name="eolFilled">true to fill eol for the style(end of document line style); otherwise, false.</param>
		/// <param name="caseMode">Font case.</param>
		/// <param name="visible">true to show text line in the editor; otherwise, false.</param>
		/// <param name="hotSpot">true to selectable like a link, otherwise, false.</param>
		/// <param name="predefinedStyle">Predefined style value.</param>
		public TextStyle(string name, int number, Font font, Color foreColor, Color backColor, bool eolFilled, CaseMode caseMode, bool visible, bool hotSpot, PredefinedStyle predefinedStyle)
		{
			// Fields are set directly, so the name and number are accepted even when a predefined
			// style is given.
			m_Name = name;
			m_Number = number;
			m_Font = font;
			m_ForeColor = foreColor;
			m_BackColor = backColor;
			m_EolFilled = eolFilled;
			m_CaseMode = caseMode;
			m_Visible = visible;
			m_HotSpot = hotSpot;
			m_PredefinedStyle = predefinedStyle;
		}

		[DefaultValue("Default")]
		public string StyleName
		{
			get
			{
				return m_Name;
			}

			set
			{
				// Once a predefined style is set, the name and number are fixed and further
				// assignments are ignored without error.
				if (PredefinedStyle == PredefinedStyle.None)
				{
					m_Name = value;
					OnChanged();
				}
			}
		}

		[DefaultValue(0)]
		public int Number
		{
			get
			{
				return m_Number;
			}

			set
			{
				if (PredefinedStyle == PredefinedStyle.None)
				{
					m_Number = value;
					OnChanged();

				}
			}
		}

		[DefaultValue(typeof(Font), "Arial; 10pt")]
		public Font Font
		{
			get
			{
				return m_Font;
			}

			set
			{
				m_Font = value;
				OnChanged();
			}
		}

		// Default BlackText style in Scintilla
		[DefaultValue(typeof(Color), "black")]
		public Color ForeColor
		{
			get
			{
				return m_ForeColor;
			}

			set
			{
				m_ForeColor = value;
				OnChanged();
			}
		}

		// Default BlackText style in Scintilla
		[DefaultValue(typeof(Color), "white")]
		public Color BackColor
		{
			get
			{
				return m_BackColor;
			}

			set
			{
				m_BackColor = value;
				OnChanged();
			}
		}

		[DefaultValue(false)]
		public bool EolFilled
		{
			get
			{
				return m_EolFilled;
			}

			set
			{
				m_EolFilled = value;
				OnChanged();
			}
		}

		[DefaultValue(CaseMode.Mixed)]
		public CaseMode CaseMode
		{
			get
			{
				return m_CaseMode;
			}

			set
			{
				m_CaseMode = value;
				OnChanged();
			}
		}

		[DefaultValue(true)]
		public bool Visible
		{
			get
			{
				return m_Visible;
			}

			set
			{
				m_Visible = value;
				OnChanged();
			}
		}

		[DefaultValue(false)]
		public bool HotSpot
		{
			get
			{
				return m_HotSpot;
			}

			set
			{
				m_HotSpot = value;
				OnChanged();
			}
		}

		[DefaultValue(PredefinedStyle.None)]
		public PredefinedStyle PredefinedStyle
		{
			get
			{
				return m_PredefinedStyle;
			}

			set
			{
				// StyleName and Number are assigned before the field changes, because their
				// setters accept values only while the style is still None. Default therefore
				// gives "PredefinedDefault" and number 32. Switching from one predefined style to
				// another keeps the first name and number, and going back to None keeps them too.
				if (value != PredefinedStyle.None)
				{
					StyleName = "Predefined" + value;
					Number = (int)value;
				}

				m_PredefinedStyle = value;
			}
		}

		public override string ToString()
		{
			return StyleName;
		}

		private string m_Name = "Default";
		private int m_Number;

		// Default BlackText style in Scintilla
		private Font m_Font = (Font)(new FontConverter()).ConvertFromString(null, CultureInfo.InvariantCulture, "Arial, 10pt");
		private Color m_ForeColor = Color.Black;
		private Color m_BackColor = Color.White;

		private bool m_EolFilled;
		private CaseMode m_CaseMode = CaseMode.Mixed;
		private bool m_Visible = true;
		private bool m_HotSpot;

		private PredefinedStyle m_PredefinedStyle = PredefinedStyle.None;
	}

	/// <summary>
	/// Lets the designer write a style into generated code as a call to the ten-argument
	/// constructor.
	/// </summary>
	public class TextStyleTypeConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				TextStyle style = (TextStyle)value;
				// The type list and the value list must both follow that constructor's parameter
				// order. Otherwise the lookup fails or values land in the wrong parameters.
				return new InstanceDescriptor(
					typeof(TextStyle).GetConstructor(new Type[] { typeof(string), 
						typeof(int), 
						typeof(Font), 
						typeof(Color), 
						typeof(Color), 
						typeof(bool), 
						typeof(CaseMode), 
						typeof(bool), 
						typeof(bool),
						typeof(PredefinedStyle)
					}), 
					new object[] { style.StyleName,
						style.Number,
						style.Font,
						style.ForeColor,
						style.BackColor,
						style.EolFilled,
						style.CaseMode,
						style.Visible,
						style.HotSpot,
						style.PredefinedStyle
					}, true);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
