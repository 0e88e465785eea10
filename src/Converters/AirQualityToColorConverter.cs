/*
 * Maps a discrete ENS160 air-quality index to a brush. Each of the five UBA levels has its own
 * background color. With the parameter "foreground" (any letter case), it returns a text color
 * instead: dark for the first four levels and white for Poor. Values of other types, or levels
 * outside the five cases, keep a gray background or a transparent foreground.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace TelneVia.Ens16xDashboard.Converters
{
    using TelneVia.Devices.Ens16x;
    using TelneVia.Ens16xDashboard.Models;

    public class AirQualityToColorConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isForeground = parameter is string str && str.ToLower() == "foreground";

            Color col = isForeground ? Colors.Transparent : System.Windows.Media.Color.FromRgb(157, 157, 157);
            Color col_dark = System.Windows.Media.Color.FromRgb(39, 66, 56);
            Color col_light = Colors.White;

            // Both index enum types are accepted and reduced to their integer value, so a WHO
            // value is matched by number against the UBA cases below.
            if (value is ENS160.AirQualityIndex_UBA || value is ENS160.AirQualityIndex_WHO)
            {
                int val = System.Convert.ToInt32(value);
                switch (val)
                {
                    case (int)ENS160.AirQualityIndex_UBA.Excellent:
                        col = isForeground ? col_dark : System.Windows.Media.Color.FromRgb(135, 222, 255);
                        break;
                    case (int)ENS160.AirQualityIndex_UBA.Good:
                        col = isForeground ? col_dark : System.Windows.Media.Color.FromRgb(144, 238, 144);
                        break;
                    case (int)ENS160.AirQualityIndex_UBA.Fair:
                        col = isForeground ? col_dark : System.Windows.Media.Color.FromRgb(254, 215, 0);
                        break;
                    case (int)ENS160.AirQualityIndex_UBA.Moderate:
                        col = isForeground ? col_dark : System.Windows.Media.Color.FromRgb(255, 160, 0);
                        break;
                    case (int)ENS160.AirQualityIndex_UBA.Poor:
                        col = isForeground ? col_light : System.Windows.Media.Color.FromRgb(255, 79, 79);
                        break;
                }
            }

            return new SolidColorBrush(col);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
