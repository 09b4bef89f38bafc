/*
 * Lets the property grid show CustomButtonAppearance as an expandable node. It reports that
 * properties are supported and always returns the type's own properties, ignoring the value and
 * attribute filter passed in.
 */
using System;
using System.ComponentModel;

namespace CommClassLib.Controls
{
    public class CustomButtonAppearanceTypeConverter : System.ComponentModel.TypeConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext? context)
        {
            return true;
        }
        public override PropertyDescriptorCollection? GetProperties(ITypeDescriptorContext? context, object value, Attribute?[]? attributes)
        {
            return TypeDescriptor.GetProperties(typeof(CustomButtonAppearance));
        }
    }
}
