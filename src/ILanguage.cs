using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace Talvoria.Scintilla
{
	/// <summary>
	/// Shows a language as its name in the property grid and writes it into designer code as a call
	/// to GetStandardLanguage.
	/// </summary>
	public class ILanguageTypeConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// An empty string means no language and gives null.
			if (value.ToString().Length != 0)
			{
				return ScintillaEditor.GetStandardLanguage((string)value);
			}

			return null;
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || destinationType == typeof(InstanceDescriptor);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value != null)
				{
					return ((ILanguage)value).Name;
				}
				else
				{
					// A null language is shown as "(none)".
					return "(none)";
				}
			}
			else if (destinationType == typeof(InstanceDescriptor))
			{
				// The method is found by name as public and static, so renaming it or changing its
				// visibility breaks the generated code.
				MethodInfo mInfo = typeof(ScintillaEditor).GetMethod("GetStandardLanguage", BindingFlags.Static | BindingFlags.Public);
				return new InstanceDescriptor(mInfo, new object[] { ((ILanguage)value).Name });
			}

			// Other destination types give null and do not fall back to the base converter.
			return null;
		}
	}

	/// <summary>
	/// Base interface for language implementation.
	/// </summary>
	[TypeConverter(typeof(ILanguageTypeConverter))]
	public interface ILanguage
	{
		/// <summary>
		/// Scintilla lexer style.
		/// </summary>
		SciLexer Lexer
		{
			get;
		}

		// The client writer should be carefully follow the next rule:
		// 1. Use as many keyword lists as needed and Scintilla lexer plugin support.
		// 2. Use the same order of keyword lists as your input file contains.
		// 3. If there are missed keyword lists, fill this list with nulls to place next lists corectly.
		StringCollection[] GetKeyWords();

		/// <summary>
		/// This name is what the converter stores and passes back to GetStandardLanguage when the
		/// designer code runs.
		/// </summary>
		string Name
		{
			get;
		}

		StyleAndWords StatementIndent
		{
			get;
		}

		StyleAndWords StatementEnd
		{
			get;
		}

		StyleAndWords BlockStart
		{
			get;
		}

		StyleAndWords BlockEnd
		{
			get;
		}

		// Optional compiler preprocessor support
		char PreprocessorSymbol
		{
			get;
		}

		StringCollection PreprocessorConditionStart
		{
			get;
		}

		// Middle statement for multipart statement (e.g. #If #Else #EndIf)
		StringCollection PreprocessorConditionMiddle
		{
			get;
		}

		StringCollection PreprocessorConditionEnd
		{
			get;
		}

		// Foreach default style should be filled by language
		TextStyleCollection Styles
		{
			get;
		}

		// Additional language attributes. Foreach lexer properties should be documented.
		NameValueCollection ExtendedProperties
		{
			get;
		}
	}
}
