/*
 * Turns a numeric air-quality reading into a brush for WPF bindings. Positive readings are placed
 * on a green-to-amber-to-red gradient that is capped at 500. Anything else, including zero,
 * negatives and non-double values, gets a neutral gray. With the converter parameter "foreground"
 * (any letter case), it returns a dark or white text color chosen by the brightness of the
 * gradient color, and transparent for readings that are not positive doubles.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace TelneVia.Ens16xDashboard.Converters
{
    using TelneVia.Devices.Ens16x;
    using TelneVia.Ens16xDashboard.Models;

    public class AirQuality500ToColorConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isForeground = parameter is string str && str.ToLower() == "foreground";

            Color col = isForeground ? Colors.Transparent : System.Windows.Media.Color.FromRgb(157, 157, 157);
            Color col_dark = System.Windows.Media.Color.FromRgb(39, 66, 56);
            Color col_light = Colors.White;

            if (value is double val)
            {
                if (val > 0)
                {
                    // The reading is clamped to 500 and scaled to 0..1. For example, 250 gives
                    // 0.5, which stays in the green-to-amber half because the test below is
                    // strictly greater than 0.5.
                    double ratio = Math.Min(val, 500) / 500;
                    Color c1 = System.Windows.Media.Color.FromRgb(12, 180, 85);
                    Color c2 = System.Windows.Media.Color.FromRgb(255, 192, 0);

                    // The upper half is rescaled between amber and red. For example, 375 gives
                    // 0.75, minus 0.5 is 0.25, doubled to 0.5, which yields (255, 96, 0).
                    if (ratio > 0.5)
                    {
                        c1 = c2;
                        c2 = System.Windows.Media.Color.FromRgb(255, 0, 0);
                        ratio -= 0.5;
                    }
                    ratio *= 2;

                    Color interpolatedColor = System.Windows.Media.Color.FromRgb(
                        LinearInterpolate(c1.R, c2.R, ratio),
                        LinearInterpolate(c1.G, c2.G, ratio),
                        LinearInterpolate(c1.B, c2.B, ratio)
                        );

                    if (isForeground)
                    {
                        // The channel sum is compared with 382, which is 765/2 in integer math.
                        // Amber (255,192,0) sums to 447 and gets dark text, while (255,96,0) sums
                        // to 351 and gets white text.
                        col = interpolatedColor.R + interpolatedColor.G + interpolatedColor.B > (255 + 255 + 255) / 2 ? col_dark : col_light;
                    }
                    else
                    {
                        col = interpolatedColor;
                    }
                }
            }

            return new SolidColorBrush(col);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// A t past 1 would take the int result out of 0..255 before the byte cast, so Convert
        /// caps values at 500.
        /// </summary>
        public byte LinearInterpolate(byte a, byte b, double t)
        {
            return (byte)LinearInterpolate((int)a, (int)b, t);
        }

        /// <summary>
        /// The cast truncates the double result toward zero. For example, a=12, b=255, t=0.5 gives
        /// 133.5, which is returned as 133.
        /// </summary>
        public int LinearInterpolate(int a, int b, double t)
        {
            return (int)(a + t * (b - a));
        }
    }
}
