// Stand-in for the maker's TelneVia.Common library: written from the program's calls.
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace TelneVia.Common.Converters
{
    /// <summary>
    /// Turns an enum type into its values, in declaration order.
    /// </summary>
    public class EnumToItemsSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Type type && type.IsEnum ? Enum.GetValues(type).Cast<object>() : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
