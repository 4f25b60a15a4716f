// Stand-in for the trading server: fills and reads the framework's message classes by property
// name, so that one order book serves the equity, crypto and futures twins of each message.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace TradingServer
{
    /// <summary>
    /// Builds and reads messages by property name. A value is converted to the target property's
    /// type: numbers by <see cref="Convert"/>, enums by member name, sequences into a list of the
    /// target's element type. Names the target does not have are skipped.
    /// </summary>
    internal static class Packets
    {
        #region Building

        public static object Create(Type type, IDictionary<string, object> values)
        {
            return Fill(Activator.CreateInstance(type), values);
        }

        public static T Fill<T>(T target, IDictionary<string, object> values)
        {
            foreach (var pair in values)
            {
                var property = target.GetType().GetProperty(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                if (property == null || !property.CanWrite || property.GetSetMethod() == null)
                {
                    continue;
                }

                property.SetValue(target, Convert(pair.Value, property.PropertyType));
            }

            return target;
        }

        /// <summary>
        /// Converts a value to the given type, keeping null for reference and nullable types.
        /// </summary>
        public static object Convert(object value, Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null)
            {
                return underlying.IsValueType && underlying == type ? Activator.CreateInstance(type) : null;
            }

            if (underlying.IsInstanceOfType(value))
            {
                return value;
            }

            if (underlying.IsEnum)
            {
                return value is string || value is Enum
                    ? Enum.Parse(underlying, value.ToString(), true)
                    : Enum.ToObject(underlying, value);
            }

            if (value is IEnumerable sequence && !(value is string) && underlying.IsGenericType)
            {
                var elementType = underlying.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                foreach (var item in sequence)
                {
                    list.Add(Convert(item, elementType));
                }

                return list;
            }

            if (underlying == typeof(Guid))
            {
                return Guid.TryParse(value.ToString(), out var guid) ? guid : Guid.Empty;
            }

            return System.Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Reading

        public static object Get(object source, string name)
        {
            return source?.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)?.GetValue(source);
        }

        public static string Text(object source, string name)
        {
            return Get(source, name)?.ToString();
        }

        public static decimal Number(object source, string name)
        {
            var value = Get(source, name);
            return value == null ? 0m : System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        public static long Long(object source, string name)
        {
            var value = Get(source, name);
            return value == null ? 0L : System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        public static List<string> Names(object source, string name)
        {
            return (Get(source, name) as IEnumerable)?.Cast<object>().Select(item => item?.ToString()).ToList();
        }

        #endregion
    }
}
