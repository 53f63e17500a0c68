using C2Wpf.Common;
using C2Wpf.Common.Converters;
using System;
using System.Windows.Data;

namespace EVVEREL.LogicSentenceControl.BindingConverters
{
    /// <summary>
    /// Converts objects to boolean. If the object is not null, true value is returned.
    /// </summary>
    public class NullToBooleanConverter : ValueConverter<object, bool>
    {
        /// <summary>
        /// True for any non-null value, including an empty string or a boxed false.
        /// </summary>
        public override bool Convert(object value)
        {
            return value != null;
        }

        /// <summary>
        /// Unsupported conversion back.
        /// </summary>
        /// <param name="value">The comparison result - if false then the value was null. This does not uniquipy
        /// the original object to return.</param>
        /// <returns>Not defined. Throws.</returns>
        public override object ConvertBack(bool value)
        {
            // One-way only. A binding that writes back throws.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Replaces provided enumeration value with the type of the enumeration.
    /// </summary>
    public class TypeOfConverter : IValueConverter
    {
        /// <summary>
        /// Returns the runtime type, for example LogicOperator.And gives typeof(LogicOperator).
        /// Null gives null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (null != value)
            {
                return value.GetType();
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only.
            throw new NotSupportedException();
        }
    }

}
