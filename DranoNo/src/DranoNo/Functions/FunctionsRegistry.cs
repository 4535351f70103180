using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.Linq;

namespace DranoNo.Functions
{
    //------------------------------------------------------------------------

    /// <summary>
    /// Functions are associated with unique Guid in a registry.
    /// Instances of functions are CREATED on demand using the Create() method.
    /// For this reason, a string name may NOT be used as the id uniquely defining a function.
    /// When a function is serialized, the id should be serialized and not the name.
    /// In this way, when deserialized, one can use the id to create a new instance of the function.
    /// </summary>
    public static class FunctionsRegistry
    {
        /// <summary>
        /// Builds both lookup tables once, before any member is used, by scanning this assembly's
        /// own namespace for function families.
        /// </summary>
        static FunctionsRegistry()
        {
            dictNameToId = new Dictionary<string, Guid>();
            dictIdToFamily = new Dictionary<Guid, IFunctionFamily>();

            bool bDiscoverFunctions = true;
            if (bDiscoverFunctions)
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                string strNameSpace = typeof(FunctionsRegistry).Namespace;
                DiscoverFunctions(assembly, strNameSpace);
            }
        }

        /// <summary>
        /// Registers every concrete class in exactly the given namespace that implements
        /// IFunctionFamily. Types in nested or other namespaces are skipped.
        /// </summary>
        public static void DiscoverFunctions(Assembly assembly, string strNameSpace)
        {
            Type[] types = assembly.GetTypes();

            foreach (Type type in types)
            {
                // The match is exact, so a family in a sub-namespace is not found.
                if (type.Namespace != strNameSpace)
                    continue;

                if (type.IsAbstract)
                    continue;

                // The interface is looked up by its full name, so only IFunctionFamily from this
                // namespace qualifies.
                Type interfaceType = type.GetInterface(typeof(IFunctionFamily).ToString());

                if (interfaceType == null)
                    continue;

                // At this point, we know that type is a concrete class that implements IFunctionFamily

                IFunctionFamily function = Activator.CreateInstance(type) as IFunctionFamily;

                if (function == null)
                    continue;

                // Duplicates overwrite: a later family with the same name or id replaces the
                // earlier entry without any error.
                dictNameToId[function.Name] = function.Id;
                dictIdToFamily[function.Id] = function;
            }
        }

        /// <summary>
        /// Returns false and Guid.Empty when the name is unknown. Names are matched
        /// case-sensitively.
        /// </summary>
        public static bool Id(string name, out Guid id)
        {
            id = Guid.Empty;
            if (dictNameToId.ContainsKey(name) == false)
                return false;
            id = dictNameToId[name];
            return true;
        }

        /// Create in the sense that the IFunction instance does not already exist; and so must be instantiated.
        public static IFunction Create(string name, Type[] genericArguments)
        {
            Guid id;
            if (!Id(name, out id))
                throw new Exception("Unregistered name: " + name);
            return Create(id, genericArguments);
        }

        /// <summary>
        /// The family's open generic type is closed with the given arguments. A wrong argument
        /// count or an unmet constraint makes MakeGenericType throw.
        /// </summary>
        public static IFunction Create(Guid id, Type[] genericArguments)
        {
            if (!dictIdToFamily.ContainsKey(id))
                throw new Exception("Unregistered id: " + id);

            IFunctionFamily family = dictIdToFamily[id];
            Type type = family.GenericType.MakeGenericType(genericArguments);

            IFunction function = Activator.CreateInstance(type) as IFunction;

            // In debug builds, checks that the new instance reports the same traits as the family
            // that produced it.
            if (function != null)
                Debug.Assert(function.Traits.Equals(family.Traits));

            return function;
        }

        /// <summary>
        /// Each call returns a new array, so the caller may change it without affecting the
        /// registry.
        /// </summary>
        public static Guid[] RegisteredIds()
        {
            return dictIdToFamily.Keys.ToArray();
        }

        public static string[] RegisteredNames()
        {
            return dictNameToId.Keys.ToArray();
        }
        public static IFunctionFamily[] RegisteredFamilies()
        {
            return dictIdToFamily.Values.ToArray();
        }

        static Dictionary<string, Guid> dictNameToId;
        static Dictionary<Guid, IFunctionFamily> dictIdToFamily;
    }
}
