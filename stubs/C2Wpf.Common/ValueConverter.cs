// Stand-in for the C2Wpf.Common library: only the members this project calls.
using System;
using System.Globalization;
using System.Windows.Data;

namespace C2Wpf.Common.Converters
{
    /// <summary>
    /// A binding converter written as a typed pair of conversions.
    /// </summary>
    public abstract class ValueConverter<TSource, TTarget> : IValueConverter
    {
        public abstract TTarget Convert(TSource value);

        public abstract TSource ConvertBack(TTarget value);

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert((TSource)value);
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBack((TTarget)value);
        }
    }
}
