/*
 * Splits a help string into a list of styled TextBlocks for an items control. Text inside square
 * brackets becomes a headline using the HelpTextHeadline resource style, and the text after it
 * becomes a body block using HelpText. Non-string values return Binding.DoNothing, so the target
 * keeps its current value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TelneVia.Ens16xDashboard.Converters
{
    public class HelpSourceToItemsSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string str)
            {
                Style headlineStyle = (Style)Application.Current.Resources["HelpTextHeadline"];
                Style textStyle = (Style)Application.Current.Resources["HelpText"];

                List<TextBlock> blocks = new List<TextBlock>();

                // For "[Intro] Hi [Usage] Go", the pieces are "Intro] Hi " and "Usage] Go", and
                // each yields a headline and a body. Text before the first bracket becomes one
                // body block. So does a piece like "Title]" whose split leaves a single part, and
                // it keeps its bracket.
                var textSections = str.Split(new char[] { '[' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var textSection in textSections)
                {
                    var sections = textSection.Split(new char[] { ']' }, StringSplitOptions.RemoveEmptyEntries);

                    if (sections.Length == 2)
                    {
                        blocks.Add(new TextBlock() { Text = sections[0].Trim(), Style = headlineStyle });
                        blocks.Add(new TextBlock() { Text = ParseEscape(sections[1]), Style = textStyle });
                    }
                    else
                    {
                        blocks.Add(new TextBlock() { Text = ParseEscape(textSection), Style = textStyle });
                    }
                }

                return blocks;
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        protected string ParseEscape(string str)
        {
            // Trims the text and turns the placeholders __1__ and __2__ back into literal
            // brackets, since raw brackets delimit headlines. A null input stays null.
            return str?.Trim().Replace("__1__", "[").Replace("__2__", "]");
        }
    }
}
