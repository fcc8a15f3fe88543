using System;
using System.Collections;
using System.Linq;

namespace TWS_Database
{
    /// <summary>
    /// Lightens objects before they are sent: every public property not named in the list is cleared.
    /// </summary>
    public static class CObjectsShrinker
    {
        /// <summary>
        /// Clears, in o itself (or in each item of o when o is a collection), the properties not in keepProperties.
        /// </summary>
        public static void KeepProperties(ref object o, string[] keepProperties)
        {
            if (o == null || keepProperties == null)
                return;
            if (o is IEnumerable items && !(o is string))
            {
                foreach (object item in items)
                    Shrink(item, keepProperties);
            }
            else
                Shrink(o, keepProperties);
        }

        static void Shrink(object item, string[] keepProperties)
        {
            if (item == null)
                return;
            foreach (var property in item.GetType().GetProperties().Where(p => p.CanWrite && p.GetIndexParameters().Length == 0 && !keepProperties.Contains(p.Name)))
                property.SetValue(item, property.PropertyType.IsValueType ? Activator.CreateInstance(property.PropertyType) : null);
        }
    }
}
