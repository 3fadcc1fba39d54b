/*
 * Returns every type, from all assemblies loaded in the current AppDomain, that inherits from
 * aType at any depth; IsSubclassOf leaves out aType itself and types that only implement an
 * interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Assets.External_Assets.Utils {
    public static class ReflectionHelpers {
        public static Type[] GetAllDerivedTypes( Type aType) {
            List<Type> types = new List<Type>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                var vs = assembly.GetTypes();
                foreach (var item in vs.Where(t => t.IsSubclassOf(aType))) {
                    types.Add(item);
                }
            }
            return types.ToArray();
        }
    }
}
