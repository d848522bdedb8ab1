/*
 * Converts a raw value to a target type, returning "" or null for DBNull, depending on whether the
 * target is string.
 */
using System;

namespace Common
{
    public class TypeConvertor
    {
        public static object ConvertType(object obj, Type type)
        {
            // 如果为空值，字符串返回空白字符串，其他类型返回null
            if (obj == DBNull.Value)
            {
                if (type == typeof(string))
                {
                    return "";
                }
                return null;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                // Nullable targets are unwrapped first, so 5L with typeof(int?) is converted to
                // int and returns a boxed 5.
                type = type.GetGenericArguments()[0];
            }
            if (type == typeof(Guid))
            {
                // Guid targets are parsed from the value's text, because Convert.ChangeType cannot
                // produce a Guid.
                return new Guid(obj.ToString());
            }
            return Convert.ChangeType(obj, type);
        }
    }
}
