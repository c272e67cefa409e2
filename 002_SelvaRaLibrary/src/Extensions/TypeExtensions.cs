namespace SelvaRa.Library.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public static class TypeExtensions
    {
        private const string ProxyNamespace = "System.Data.Entity.DynamicProxies";

        public static bool IsNullableValueType(this Type type)
        {
            return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        /// <summary>
        /// The type itself when it is IEnumerable&lt;T&gt;, else the first IEnumerable&lt;T&gt; it
        /// implements, or null.
        /// </summary>
        public static Type GetEnumerableInterface(this Type type)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                return type;
            }

            return type.GetInterfaces().FirstOrDefault(p => p.IsGenericType && p.GetGenericTypeDefinition() == typeof(IEnumerable<>));
        }

        /// <summary>
        /// The element type T of a type that is or implements IEnumerable&lt;T&gt;; null for other
        /// types and for string, so text is never taken as a collection.
        /// </summary>
        public static Type GetEnumerableGenericType(this Type type)
        {
            return type == typeof(string) ? null : type.GetEnumerableInterface()?.GetGenericArguments()[0];
        }

        /// <summary>
        /// The generic method of that name closed over typeArgs whose parameters accept argTypes.
        /// </summary>
        public static MethodBase GetGenericMethod(this Type type, string name, Type[] typeArgs, Type[] argTypes,
            BindingFlags flags)
        {
            var methods = type.GetMethods()
                .Where(m => m.Name == name && m.GetGenericArguments().Length == typeArgs.Length && m.GetParameters().Length == argTypes.Length)
                .Select(m => m.MakeGenericMethod(typeArgs));

            return Type.DefaultBinder.SelectMethod(flags, methods.ToArray(), argTypes, null);
        }

        /// <summary>
        /// The entity type of an object, looking through an Entity Framework change-tracking proxy
        /// to the class it derives from.
        /// </summary>
        public static Type GetNonProxyType(this object entity)
        {
            var type = entity.GetType();
            return type.BaseType != null && type.Namespace == ProxyNamespace ? type.BaseType : type;
        }
    }
}
