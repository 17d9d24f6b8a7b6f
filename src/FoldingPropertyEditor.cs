using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace Talvoria.Scintilla
{
	/// <summary>
	/// Folding properties list selector.
	/// </summary>
	public class FoldingPropertyEditor : UITypeEditor 
	{
        /// <summary>
        /// Folding properties list selector window.
        /// </summary>
		private Selector _Selector;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// A drop-down list rather than a modal dialog, so the designer shows the Selector
			// under the property grid cell.
			return UITypeEditorEditStyle.DropDown; // Мы хотим иметь выпадающий список
		}

		///<summary>
		///		Резово разворачивает список свойств для сворачивания/разворачивания блоков.
		///</summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object editedValue = value;
		
			if (provider != null)
			{
				IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				

				if (edSvc != null)
				{
					// The Selector is created once per editor instance and reused; Start resets
					// its state before every drop-down.
					if (_Selector == null)
					{
						_Selector = new Selector(this);
					}				
					_Selector.Start(edSvc);

					// Blocks until CloseDropDown is called from a selection, Escape, or the user
					// clicking away; in the last case Success stays false and the value is
					// unchanged.
					edSvc.DropDownControl(_Selector);

					if (_Selector.Success)
					{
						editedValue = _Selector.Value;
					}
				}
			}
			return editedValue;
		}

		/// <summary>
		/// List box for selecting predefined folding property sets.
		/// </summary>
		private class Selector : ListBox
		{
			private FoldingPropertyEditor				_Editor;
			private string								_SelectedValue;
			private IWindowsFormsEditorService			_EdSvc;
			private bool								_Success;

			public Selector(FoldingPropertyEditor editor)
			{
				BorderStyle = BorderStyle.None;
				_Editor = editor;
				FillValues();
			}

			/// <summary>
			/// Fills select list with predefined folding property sets.
			/// </summary>
			private void FillValues()
			{
				try
				{
					BeginUpdate();
					// Добавляем пустой стиль сворачивания
					Items.Add(TypeDescriptor.GetConverter(typeof(IFoldingParameters)).ConvertToString(null));
					// Добавляем предустановленные схемы сворачивания блоков
					foreach(String item in ScintillaEditor.GetPredefinedFoldStyles())
					{
						Items.Add(item);
					}
				}
				finally
				{
					EndUpdate();
				}
			}

			///<summary>
			///		Обработка нажатия клавиш выбора свойств сворачивания.
			///</summary>
			protected override void OnSelectedIndexChanged(EventArgs e)
			{
				if (SelectedItem != null)
				{
					_SelectedValue = SelectedItem.ToString();
					_Success = true; 
					// Closing on any index change means keyboard arrows also commit the first item
					// they move to.
					_EdSvc.CloseDropDown();
				}
				base.OnSelectedIndexChanged(e);
			}

			///<summary>
			///		Обработка нажатия клавиш выбора свойств сворачивания.
			///</summary>
			protected override void OnKeyDown(KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Escape)
				{
					// Escape keeps the value the property had before the drop-down opened.
					_Success = false; 
					_EdSvc.CloseDropDown();
				}
			
				base.OnKeyDown (e);
			}

			/// <summary>
			/// Start work with the folding editor.
			/// </summary>
			public void Start(IWindowsFormsEditorService edSvc)
			{
				_SelectedValue		= null;
				_EdSvc				= edSvc;
				_Success			= false;
			}

			/// <summary>
			/// Indicates whether properties list selection performed.
			/// </summary>
			public bool Success
			{
				get
				{
					return _Success;
				}
			}

			/// <summary>
			/// Select folding properties.
			/// </summary>
			public IFoldingParameters Value
			{
				get
				{	
					// The empty entry and a missing selection both yield null; any other text is
					// parsed back by the same converter that produced the list.
					if (_SelectedValue != null && _SelectedValue != TypeDescriptor.GetConverter(typeof(IFoldingParameters)).ConvertToString(null))
					{ 
						return (IFoldingParameters)TypeDescriptor.GetConverter(typeof(IFoldingParameters)).ConvertFromString(_SelectedValue);
					}
					return null;
				}
			}
		}
	}

	/// <summary>
	/// Содержит данные, необходимые обработчику события <see cref="Talvoria.Scintilla.ScintillaEditor.StyleNeeded"/>.
	/// </summary>
	public class StyleNeededEventArgs : EventArgs
	{
		private int _StartPosition;
		private int _EndPosition;

		///<summary>
		///		Инициализация экземпляра объекта на основании переданных свойств.
		///</summary>
		internal StyleNeededEventArgs(int startPos, int endPos)
		{
			// Positions are passed through as given; no check that start does not exceed end.
			_StartPosition = startPos;
			_EndPosition = endPos;
		}

		/// <summary>
		/// Gets the position at which the style updating should start.
		/// </summary>
		public int StartPosition
		{
			get
			{
				return _StartPosition;
			}
		}
		/// <summary>
		/// Gets the position at which the style updating should end.
		/// </summary>
		public int EndPosition
		{
			get
			{
				return _EndPosition;
			}
		}
	}
}
