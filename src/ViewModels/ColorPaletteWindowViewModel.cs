/*
 * Builds the palettes shown in the color palette window from a shared dictionary of color
 * resources. Each key is split so that its last three characters name the variant and the rest
 * names the palette. Only entries whose value is a Color and whose key is longer than three
 * characters are used. Palettes keep the order in which their first variant was found, and each
 * palette's variants are sorted before it goes into the bound collection.
 */
using TelneVia.Ens16xDashboard.Models;
using TelneVia.Ens16xDashboard.ViewModels.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace TelneVia.Ens16xDashboard.ViewModels
{
    internal class ColorPaletteWindowViewModel : IColorPaletteWindowViewModel
    {
        public ObservableCollection<ColorPalette> ColorPalettes { get; set; } = new ObservableCollection<ColorPalette>();

        public ColorPaletteWindowViewModel()
        {
            ResourceDictionary dict = new ResourceDictionary();
            // Setting Source loads the dictionary at once, so a resource that cannot be loaded
            // makes the constructor throw.
            dict.Source = new Uri("pack://application:,,,/TelneVia.Common;component/Styles/TelneViaColors.xaml");
            List<ColorPalette> palettes = new List<ColorPalette>();
            // The loop casts every key to string, so the dictionary is expected to hold only
            // string keys.
            foreach(string key in dict.Keys)
            {
                if(key.Length > 3)
                {
                    if (dict[key] is Color c)
                    {
                        // For example, a key "Blue100" gives palette "Blue" and variant "100"; the
                        // length check above keeps the palette name from being empty.
                        string paletteName = key.Substring(0, key.Length - 3);
                        ColorVariant variant = new ColorVariant(key.Substring(key.Length - 3), c);

                        // A linear search by name groups variants of the same palette under the
                        // first palette object created for it.
                        ColorPalette palette = palettes.Where(p => p.Name == paletteName).FirstOrDefault();
                        if(palette == null)
                        {
                            palettes.Add(new ColorPalette() { Name = paletteName, Variants = new List<ColorVariant>() { variant } });
                        }
                        else
                        {
                            palette.Variants.Add(variant);
                        }
                    }
                }
            }

            foreach (ColorPalette p in palettes)
            {
                // Variants are ordered by their suffix, compared as numbers and descending.
                p.Variants = p.Variants.OrderByDescending(v => v.Variant).ToList();
                // Palettes are added only after their variants are complete and sorted, so the
                // view never sees a partly filled palette.
                ColorPalettes.Add(p);
            }
        }
    }
}
