using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Data;
using System.Globalization;
using System.Xml;

namespace Lornevia.FormsAndControls.CommonWpfForms
{
	/// <summary>
	/// Helper Converter to workaround limitation in .NET for data binding 
	/// to Radio Button Controls. Currently no direct support for 
	/// binding to Radio Buttons.
	/// </summary>
	public class EnumMatchToBooleanConverter : IValueConverter
	{
		#region IValueConverter Members

        /// <summary>
        /// Converts the value to a Boolean
        /// </summary>
        /// <param name="value"> Value to convert</param>
        /// <param name="targetType">Not used, clients expect a Boolean</param>
        /// <param name="parameter">Value to compare with</param>
        /// <param name="culture">Not used</param>
        /// <returns> Returns true if match, false if not</returns>
		public object Convert(object value, Type targetType, object parameter, 
                              CultureInfo culture)
		{
			if (value == null || parameter == null)
				return false;

			var checkValue = value.ToString();

			var targetValue = parameter.ToString();

			// For example, the value Warning with the parameter "warning" gives true.
			return checkValue.Equals(targetValue, StringComparison.InvariantCultureIgnoreCase);
		}

        /// <summary>
        /// Converts a true value back to the enum value named by the parameter.
        /// </summary>
		public object ConvertBack(object value, Type targetType, object 
                                  parameter, CultureInfo culture)
		{
			if (value == null || parameter == null)
				return null;

            var useValue = (bool)value;
            var targetValue = parameter.ToString();

            // An unchecked button returns Binding.DoNothing, so only the button that becomes checked
            // writes a value back. Enum.Parse throws when the parameter does not name a member of
            // targetType.
            if (useValue)
                return Enum.Parse(targetType, targetValue);

            return Binding.DoNothing;
		}

		#endregion
	}

    /// <summary>
    /// Inverts boolean values
    /// </summary>
    public class BooleanInverseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not Boolean, including null, gives false. ConvertBack runs the same
            // inversion.
            if ( !(value is Boolean) )
                return false;

            var booleanValue = (bool)value;
            return !booleanValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter,CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }

    /// <summary>
    /// Converts a DateTime object to a string
    /// </summary>
    public class DateFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The default format "00" pads integers to two digits, for example 5 gives "05".
            var dateFormat = "00";

            if (parameter != null)
            {
                dateFormat = parameter.ToString().Trim();
            }

            if (value is int)
            {
                // Integers are formatted with the invariant-independent composite format and
                // ignore the culture.
                return string.Format("{0:" + dateFormat + "}", value);
            }

            if (!(value is DateTime))
            {
                return string.Empty;
            }

            return ((DateTime)value).ToString(dateFormat, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(DateTime))
                return null;

            // A null value throws here, and input that cannot be parsed gives DateTime.MinValue.
            string inputString = value.ToString();
            var resultValue = DateTime.MinValue;
            if( ! DateTime.TryParse(inputString, culture, DateTimeStyles.None, out resultValue))
            {
                return DateTime.MinValue;
            }

            return resultValue;
        }
    }

    /// <summary>
    /// Converts an XML string to an XmlDocument
    /// </summary>
    public class XmlStringToXmlDocumentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, like an empty string, gives no document.
            var xmlString = value == null ? null : value.ToString();
            if (string.IsNullOrEmpty(xmlString))
                return null;

            var document = new System.Xml.XmlDocument();
            // With no resolver, external entities and DTDs are not fetched while loading.
            document.XmlResolver = null;
            document.LoadXml(xmlString);

            return document;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var document = value as XmlDocument;
            if (document == null)
                return string.Empty;

            return document.OuterXml;
        }
    }

    public class ConcatenateStringsMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var resultString = string.Empty;
            // The parameter must be the delimiter and must not be null.
            var delimiter = parameter.ToString();

            foreach (var s in values)
            {
                // Because the check looks at the text built so far, no delimiter is added while it
                // is still empty. For example, "", "a", "b" with "," gives "a,b". A null value adds
                // nothing, as an empty string does.
                if( resultString != string.Empty )
                    resultString += delimiter;

                resultString += s == null ? string.Empty : s.ToString();
            }

            return resultString;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
