/*
 * Reads the strings attached to enum members through ToStringAttribute, either for one value or
 * for a whole enum as a text-to-number dictionary. Each lookup resolves the value to its member by
 * name, reads the first attribute found, and picks one string by position, defaulting to the
 * first. Members without the attribute yield an empty string.
 */
using System;
using System.Collections.Generic;
namespace Utils
{
    public static class Enums
    {
        public static string ToString(Enum Value)
        {
            // Value must be a single named member; an undefined or combined value prints as digits
            // or a comma list, GetMember finds nothing, and indexing the empty result throws.
            var info = Value.GetType().GetMember(Value.ToString())[0];
            var objs = (ToStringAttribute[])info.GetCustomAttributes(typeof(ToStringAttribute), true);
            if (objs.Length == 0)
                return string.Empty;

            return objs[0].StringsList[0];
        }

        public static string ToString(Enum Value, int index)
        {
            var info = Value.GetType().GetMember(Value.ToString())[0];
            var objs = (ToStringAttribute[])info.GetCustomAttributes(typeof(ToStringAttribute), true);
            if (objs.Length == 0)
                return string.Empty;
            // index must lie within the attribute's string list, otherwise the list throws; for
            // [ToString("a","b")], index 1 gives "b".
            return objs[0].StringsList[index];
        }

        public static string ToString(System.Type enumType, int Value)
        {
            // Enum.ToObject accepts any int, so an undefined number such as 99 prints as "99",
            // matches no member and triggers the exception below.
            var m = enumType.GetMember(Enum.ToObject(enumType, Value).ToString());
            if (m.Length == 0)
                throw new Exception("Enum value not supported in this enum");

            var objs = (ToStringAttribute[])m[0].GetCustomAttributes(typeof(ToStringAttribute), true);
            if (objs.Length == 0)
                return string.Empty;

            return objs[0].StringsList[0];
        }

        public static string ToString(System.Type enumType, int Value, int index)
        {
            var m = enumType.GetMember(Enum.ToObject(enumType, Value).ToString());
            if (m.Length == 0)
                throw new Exception("Enum value not supported in this enum");

            var objs = (ToStringAttribute[])m[0].GetCustomAttributes(typeof(ToStringAttribute), true);
            if (objs.Length == 0)
                return string.Empty;
            return objs[0].StringsList[index];
        }

        /// <summary>
        /// Convert Enum Types to Dictionary
        /// First String is Value Of ToString(val,index),Second is value Of the Enum
        /// </summary>
        /// <param name="enumType"></param>
        /// <returns></returns>
        public static Dictionary<string, int> ToNameKeyPaires(System.Type enumType)
        {
            var dic = new Dictionary<string, int>();
            // Unboxing each value to int needs an enum whose underlying type is int. Add throws on
            // a repeated key, such as two members that both lack the attribute and so share the
            // empty-string key.
            foreach (int id in Enum.GetValues(enumType))
            {
                var m = enumType.GetMember(Enum.ToObject(enumType, id).ToString())[0];
                var objs = (ToStringAttribute[])m.GetCustomAttributes(typeof(ToStringAttribute), true);
                if (objs.Length == 0)
                    dic.Add(string.Empty, id);
                else
                    dic.Add(objs[0].StringsList[0], id);
            }
            return dic;
        }

        public static Dictionary<string, int> ToNameKeyPaires(System.Type enumType,int index)
        {
            var dic = new Dictionary<string, int>();
            foreach (int id in Enum.GetValues(enumType))
            {
                var m = enumType.GetMember(Enum.ToObject(enumType, id).ToString())[0];
                var objs = (ToStringAttribute[])m.GetCustomAttributes(typeof(ToStringAttribute), true);
                if (objs.Length == 0)
                    dic.Add(string.Empty, id);
                else
                    dic.Add(objs[0].StringsList[index], id);
            }
            return dic;
        }
    }
}
