// Stand-in for the C2Common library: only the members this project calls.
using System;
using System.Reflection;

namespace C2Common.EnumExtensions
{
    /// <summary>
    /// Text that stands for an enum value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDescriptionAttribute : Attribute
    {
        public string Description { get; }

        public EnumDescriptionAttribute(string strDescription)
        {
            Description = strDescription;
        }
    }

    /// <summary>
    /// Maps enum values to their EnumDescription text and back.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// A value without the attribute gives its name.
        /// </summary>
        public static string ToDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            EnumDescriptionAttribute attribute = field?.GetCustomAttribute<EnumDescriptionAttribute>();

            return attribute != null ? attribute.Description : value.ToString();
        }

        /// <summary>
        /// A text that no value of T carries gives defaultValue.
        /// </summary>
        public static T FromDescription<T>(T defaultValue, string strDescription, bool bIgnoreCase) where T : struct
        {
            StringComparison comparison = bIgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                EnumDescriptionAttribute attribute = field.GetCustomAttribute<EnumDescriptionAttribute>();

                if (attribute != null && string.Equals(attribute.Description, strDescription, comparison))
                {
                    return (T)field.GetValue(null);
                }
            }

            return defaultValue;
        }
    }
}
