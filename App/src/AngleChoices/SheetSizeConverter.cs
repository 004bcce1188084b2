/*
 * Provides the TypeConverter attached to SheetSize. Every member hands off to the base
 * TypeConverter except ConvertFrom, which builds a new SheetSize from an existing one.
 */
using System;
using System.ComponentModel;

namespace AngleChoices
{
    internal sealed class SheetSizeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// The value must already be a SheetSize: a null value throws NullReferenceException and
        /// any other type throws InvalidCastException. Its ToString text becomes the description,
        /// which the new instance parses. Its material and four edge spacings are copied.
        /// DefaultSize, MinRestockDimension and ExternalReference take the constructor defaults
        /// instead.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            return new AtlasManaged.SheetSize(value.ToString(), ((AtlasManaged.SheetSize)value).MaterialThickness, ((AtlasManaged.SheetSize)value).TopEdgeSpacing, ((AtlasManaged.SheetSize)value).BottomEdgeSpacing, ((AtlasManaged.SheetSize)value).LeftEdgeSpacing, ((AtlasManaged.SheetSize)value).RightEdgeSpacing);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            return base.IsValid(context, value);
        }
    }
}
