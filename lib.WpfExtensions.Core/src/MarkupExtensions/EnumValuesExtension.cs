/*
 * XAML markup extension that supplies the array of values of EnumType, given either as the
 * constructor argument or as the property.
 */
using System;
using System.Windows.Markup;

namespace lib.WpfExtensions.Core.MarkupExtensions
{
    [MarkupExtensionReturnType(typeof(object[]))]
    public class EnumValuesExtension : MarkupExtension
    {
        public EnumValuesExtension()
        {

        }

        public EnumValuesExtension(Type enumType)
        {
            EnumType = enumType;
        }

        [ConstructorArgument("enumType")]
        public Type EnumType { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A missing type throws, and Enum.GetValues throws for a type that is not an enum.
            if (EnumType == null) throw new ArgumentException("The enum type is not set");
            return Enum.GetValues(EnumType);
        }
    }
}
