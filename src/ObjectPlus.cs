using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Web.UI.WebControls;

namespace Common
{
	public class ObjectPlus
	{
		/// <summary>
		/// Copies each public property of source to the target property of the same name. SetValue
		/// throws if the types differ or the target has no setter.
		/// </summary>
		public static void CloneSameProperties(object source, object target)
		{
			PropertyInfo[] propertyInfoArray = source.GetType().GetProperties();
			foreach (PropertyInfo sourcePropertyInfo in propertyInfoArray)
			{
				PropertyInfo targetPropertyInfo = target.GetType().GetProperty(sourcePropertyInfo.Name);

				if (targetPropertyInfo != null)
				{
					targetPropertyInfo.SetValue(target, sourcePropertyInfo.GetValue(source, null), null);
				}
			}
		}
		public static List<T> CloneSameProperties<T>(IList source) where T : new()
		{
			List<T> result = new List<T>();
			foreach (object sourceItem in source)
			{
				// default(T) is null only for reference types, so each of those items gets a fresh
				// instance. The item is boxed once, so a value type keeps the copied properties.
				object targetItem = default(T) == null ? new T() : default(T);
				CloneSameProperties(sourceItem, targetItem);
				result.Add((T)targetItem);
			}
			return result;
		}
		public static IList EnumToList(Type enumType)
		{
			ArrayList items = new ArrayList();
			foreach (Enum value in Enum.GetValues(enumType))
			{
				// The item text is the member name, and its value is the number as text, whatever
				// the enum's underlying type.
				ListItem item = new ListItem(Enum.GetName(enumType, value), value.ToString("D"));
				items.Add(item);
			}
			return items;
		}
	}
}
