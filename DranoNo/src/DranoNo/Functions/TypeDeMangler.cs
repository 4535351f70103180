using System;

namespace DranoNo.Functions
{
    public static class TypeDeMangler
    {
        //------------------------------------------------------------------------
        public static String DeMangle(Type type)
        {
            // Gives a short display name, for example "DranoNo.Functions.Foo" becomes "Foo". A
            // null type gives "null".
            return (type != null) ? TrimNamespace(type.ToString()) : "null";
        }

        private static String TrimNamespace(String str)
        {
            // Only the leading namespace is removed. Namespaces inside generic arguments are kept.
            if (str.StartsWith(strNamespace))
                str = str.Substring(strNamespace.Length);
            return str;
        }
        static readonly string strNamespace = typeof(TypeDeMangler).Namespace + ".";
    }
}
