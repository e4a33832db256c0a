/*
 * Converts an array of bound values into one value of the target type, using a given culture.
 */
using System;
using System.Globalization;

namespace BraviNor.UI.Core.Extensions.Converters
{
    public interface IMultiValueConverter
    {
        object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);
    }
}
