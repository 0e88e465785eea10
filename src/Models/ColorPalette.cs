/*
 * Plain data types for a named palette made of numbered color variants.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml.Serialization;

namespace TelneVia.Ens16xDashboard.Models
{
    public class ColorPalette
    {
        public string Name { get; set; }
        public List<ColorVariant> Variants { get; set; }
    }

    public class ColorVariant
    {
        public int Variant { get; set; }
        public Color Color { get; set; }
        /// <summary>
        /// Derived on each read from Color via Color.ToString, which gives a hex string in
        /// #AARRGGBB form.
        /// </summary>
        public string ColorCode { get => Color.ToString(); }

        public ColorVariant(int variant, Color color)
        {
            Variant = variant;
            Color = color;
        }

        /// <summary>
        /// If the text does not parse as an integer, neither property is assigned and both keep
        /// their default values.
        /// </summary>
        public ColorVariant(string variantText, Color color)
        {
            if (int.TryParse(variantText, out int intVariantValue))
            {
                Variant = intVariantValue;
                Color = color;
            }
        }
    }
}
