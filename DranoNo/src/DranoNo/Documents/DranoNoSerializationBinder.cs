/*
 * Resolves type names during binary deserialization by redirecting names recorded against one
 * fixed legacy assembly identity to the running assembly's version. If that fails, it falls back
 * to any loaded assembly with the same simple name.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace DranoNo.Documents
{
    /// <summary>
    /// Maps types serialized by an older assembly version onto the currently loaded assembly.
    /// </summary>
    public class DranoNoSerializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type boundType = null;
            string currentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string legacyAssemblyName = "DranoNo, Version=2.2.1234.0, Culture=neutral, PublicKeyToken=e089236e812ddb4a";

            // Only an exact match of the whole legacy identity string is rewritten; any other
            // assembly name passes through unchanged.
            if (assemblyName == legacyAssemblyName)
            {
                assemblyName = assemblyName.Replace("2.2.1234.0", currentVersion);
                assemblyName = assemblyName.Replace("e089236e812ddb4a", "6ab3e4392eef5b10");
            }

            // Type names can embed assembly-qualified names, as generic type arguments do, so the
            // same version and token substitution is applied here.
            if (typeName.Contains("DranoNo") && typeName.Contains("2.2.1234.0"))
            {
                typeName = typeName.Replace("2.2.1234.0", currentVersion);
                typeName = typeName.Replace("e089236e812ddb4a", "6ab3e4392eef5b10");
            }

            boundType = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));

            // The fallback takes the first loaded assembly whose simple name matches; if that
            // assembly's GetType also finds nothing, the method returns null.
            if (boundType == null)
            {
                string shortName = assemblyName.Split(',')[0];
                foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (loaded.FullName.Split(',')[0] == shortName)
                    {
                        boundType = loaded.GetType(typeName);
                        break;
                    }
                }
            }

            return boundType;
        }
    }
}
