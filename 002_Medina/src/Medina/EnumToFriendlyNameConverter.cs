/*
 * Turns an enum value into display text by reading a description attribute from its enum field,
 * falling back to the value's name when no description is found.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;   

namespace Medina
{
    public class EnumToFriendlyNameConverter
    {
          public EnumToFriendlyNameConverter()
        {
            
        }
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // Only a defined single member has a field of that name; a flags combination or an
                // undefined number does not, so fi is null and an empty string comes back, as for
                // null input.
                FieldInfo fi = value.GetType().GetField(value.ToString());
                if (fi != null)
                {
                    LocalizableDescriptionAttribute[] attributes = (LocalizableDescriptionAttribute[])(fi.GetCustomAttributes(typeof(LocalizableDescriptionAttribute), global::Support.ConstantResources.ReadInt32(960) != 0));
                    // A missing or empty description falls back to the enum name instead of blank
                    // text.
                    if ((attributes.Length == 0) || (string.IsNullOrEmpty(attributes[global::Support.ConstantResources.ReadInt32(964)].Description)))
                    {
                        return value.ToString();
                    }
                    else
                    {
                        return attributes[global::Support.ConstantResources.ReadInt32(968)].Description;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Conversion is one-way; every call throws.
        /// </summary>
        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.Exception(global::Support.StringResources.ReadString(1383));
        }


        public static string GetEnumDescription(Enum value)
        {
            // Unlike Convert, this reads DescriptionAttribute and does not check the field lookup,
            // so a value without a matching field throws NullReferenceException.
            DescriptionAttribute[] attributes =
                (DescriptionAttribute[])(value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), global::Support.ConstantResources.ReadInt32(972) != 0));

            if (attributes != null && attributes.Length > 0)
                return attributes[global::Support.ConstantResources.ReadInt32(976)].Description;
            else
                return value.ToString();
        }

    }
}
