/*
 * Lists the display strings of an enum type's defined values for filling combo boxes.
 * GetEnumDescriptions runs each value through IsEnumSelectable, skipping the member named
 * UnknownEnumValue and any member marked Browsable(false), and converts the rest with the type's
 * converter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Mivotor.Common.Controls
{
    class EnumComboBoxHelper
    {
        public static bool IsEnumSelectable(Type enumType, string enumName)
        {
            bool IsSelectable = enumName != "UnknownEnumValue";
            if (IsSelectable)
            {
                // The attribute is read from the enum field with this name; when the field has no
                // BrowsableAttribute, the member stays selectable.
                BrowsableAttribute ba = Attribute.GetCustomAttribute(enumType.GetField(enumName),
                    typeof(BrowsableAttribute)) as System.ComponentModel.BrowsableAttribute;
                if (null != ba && !ba.Browsable)
                {
                    IsSelectable = false;
                }
            }
            return IsSelectable;
        }

        public static IEnumerable<String> GetEnumDescriptions(Type enumType)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(enumType);

            // The sequence is produced lazily by yield, so callers call ToArray to build their
            // item list once.
            foreach (Enum value in Enum.GetValues(enumType))
            {
                if (!IsEnumSelectable(enumType, value.ToString()))
                {
                    continue;
                }

                yield return converter.ConvertToString(value);
            }
        }
    }
}
