using System;
using System.Reflection;
using System.ComponentModel;

namespace FENVIBEX.Common
{
	public static class EnumExtension
	{
		// Used for converting to the enum to strings for usage in the analytics...
		public static string GetDescription(this Enum value)
		{
			// Flag combinations or undefined values have no matching field, which leaves GetField
			// null.
			FieldInfo valueStructField = value.GetType().GetField(value.ToString());
			DescriptionAttribute attribute = valueStructField == null ? null : Attribute.GetCustomAttribute(valueStructField, typeof(DescriptionAttribute)) as DescriptionAttribute;

			// Falls back to the enum name when no field or Description attribute is present.
			return attribute == null ? value.ToString() : attribute.Description;
		}
	}	// EnumExtension class
}	// FENVIBEX.Common namespace
