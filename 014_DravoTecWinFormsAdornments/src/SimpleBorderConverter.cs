/*
 * Designer converter for SimpleBorder: it writes a constructor call for code serialization and
 * shows the object's own properties as expandable children.
 */
using System;
using System.Xml.Schema;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	class SimpleBorderConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
				return true;
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, 
			object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				// Type and Color are read by reflection, so any value with public properties of
				// those names is handled.
				object type = value.GetType().GetProperty("Type").GetValue(value, null);
				Color color = (Color)value.GetType().GetProperty("Color").GetValue(value, null);

				// An empty color picks the one-argument constructor, e.g. new SimpleBorder(type);
				// otherwise the two-argument one with the color. Both descriptors are complete, so
				// no property assignments follow.
				if (color.IsEmpty)
				{
					ConstructorInfo ci = typeof(SimpleBorder).GetConstructor(new Type[]
                        { typeof(SimpleBorderType) });
					return new InstanceDescriptor(ci, new object[] { type } );
				}
				else
				{
					ConstructorInfo ci = typeof(SimpleBorder).GetConstructor(new Type[] 
                        { typeof(SimpleBorderType), typeof(Color) });
					return new InstanceDescriptor(ci, new object[] { type, color } );
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
			object value, Attribute[] attributes)
		{
			// Returns the value's properties filtered by the given attributes;
			// GetPropertiesSupported returning true makes the grid offer them.
			return TypeDescriptor.GetProperties(value, attributes);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}
