/*
 * Converters that derive an enabled flag or a Visibility from the device operating mode.
 * OpModeToIsEnsEnabledConverter reports true for the Standard, Test and Custom modes. It reports
 * false for other modes and for values that are not an operating mode. The Visibility subclass
 * maps that result to Visible or Collapsed.
 */
using TelneVia.Devices.Ens16x;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TelneVia.Ens16xDashboard.Converters
{
    public class OpModeToIsEnabledConverter : IMultiValueConverter
    {
        public bool Invert { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return !Invert;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// This converter returns 'Visible' when enabled, otherwise 'Collapsed'
    /// 
    /// <code>
    /// <TextBlock Visibility="{Binding OpMode, Converter={local:OpModeToIsEnsEnabledVisibilityConverter}}" />
    /// </code>
    /// </summary>
    public class OpModeToIsEnsEnabledVisibilityConverter : OpModeToIsEnsEnabledConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The base result already includes any inversion, so an inverted instance shows the
            // element only for modes other than Standard, Test and Custom.
            return (bool)base.Convert(value, targetType, parameter, culture) ? Visibility.Visible : Visibility.Collapsed;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }


    }

    public class OpModeToIsEnsEnabledConverter : IValueConverter
    {
        public bool Invert { get; set; }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Either the Invert property or the exact, case-sensitive parameter "invert" flips the
            // result. This includes the false that a null or non-mode value produces.
            bool flipOutput = Invert || parameter != null && parameter.ToString() == "invert";

            bool isEnabled = false;
            if (value is ENS160.OperatingMode opMode)
            {
                isEnabled = opMode == ENS160.OperatingMode.Standard || opMode == ENS160.OperatingMode.Test || opMode == ENS160.OperatingMode.Custom;
            }

            return flipOutput ? !isEnabled : isEnabled;
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
