/*
 * Maps between enum members and the text held in their attributes, using reflection.
 * GetXmlEnumValue and the string overload of GetValueFromDescription search T's fields for a
 * matching XmlEnumAttribute or DescriptionAttribute. Both call CheckEnum first, so a non-enum T
 * fails early. The extension GetValueFromDescription works in the other direction and returns a
 * value's XmlEnum name. ParseEnum parses by member name.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace zenvara.sat.uteis
{
    public static class HelperEnum
    {
        public static T GetXmlEnumValue<T>(string name)
        {
            var type = CheckEnum<T>();
            var x = from f in type.GetFields()
                    let a = f.GetCustomAttributes(typeof(XmlEnumAttribute), true).FirstOrDefault() as XmlEnumAttribute
                    where a != null && a.Name == name
                    select (T)f.GetValue(null);

            // The LINQ query is lazy, so Count() and First() each run the reflection scan again.
            if (x.Count() == 0)
                throw new ArgumentException(string.Format("{0} is not a valid XmlEnumAttribute for {1}", name, typeof(T).FullName), "name");

            return x.First();
        }

        public static T GetValueFromDescription<T>(string description)
        {
            var type = CheckEnum<T>();
            var x = from f in type.GetFields()
                    let a = f.GetCustomAttributes(typeof(DescriptionAttribute), true).FirstOrDefault() as DescriptionAttribute
                    where a != null && a.Description == description
                    select (T)f.GetValue(null);

            if (x.Count() == 0)
                throw new ArgumentException(string.Format("{0} is not a valid description for {1}", description, typeof(T).FullName), "description");

            return x.First();
        }

        public static string GetValueFromDescription<T>(this T value)
        {
            // Enum.GetName returns null for a value that is not a named member, which makes
            // GetField throw. A member without an XmlEnumAttribute leaves attribs empty, and
            // attribs[0] then throws IndexOutOfRangeException.
            System.Reflection.FieldInfo fieldInfo = value.GetType().GetField(Enum.GetName(typeof(T), value));
            XmlEnumAttribute[] attribs = (XmlEnumAttribute[])fieldInfo.GetCustomAttributes(typeof(XmlEnumAttribute), false);
            return attribs[0].Name;
        }

        private static Type CheckEnum<T>()
        {
            var type = typeof(T);
            if (!type.IsEnum)
                throw new InvalidOperationException(string.Format("{0} is not an enum", typeof(T)));

            return type;
        }

        public static T ParseEnum<T>(string value)
        {
            // The comparison ignores case, so "cfe" and "CFE" both parse. An unknown name, or a
            // non-enum T, throws ArgumentException.
            return (T)Enum.Parse(typeof(T), value, true);
        }
    }
}
