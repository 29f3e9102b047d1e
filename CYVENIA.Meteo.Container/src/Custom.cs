using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CYVENIA.Meteo.Service;

namespace CYVENIA.Meteo.Container
{
    static class Custom
    {
        public static void Beep()
        {
            System.Media.SystemSounds.Beep.Play();
        }

        /// <summary>
        /// Типы обработчиков программы: открытые неабстрактные окна и элементы дерева с IHandler,
        /// из exe программы и библиотек рядом с ним.
        /// </summary>
        public static List<Type> GetHandlerTypes()
        {
            // The program's own assembly is always searched first.
            List<Assembly> assemblies = new List<Assembly> { typeof(Custom).Assembly };
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                try
                {
                    // Files that are not .NET assemblies or fail to load are skipped silently.
                    assemblies.Add(Assembly.Load(AssemblyName.GetAssemblyName(file)));
                }
                catch (Exception)
                {
                }
            }

            List<Type> types = new List<Type>();
            foreach (Assembly assembly in assemblies)
            {
                Type[] exportedTypes;
                try
                {
                    // An assembly whose exported types cannot be read is skipped entirely.
                    exportedTypes = assembly.GetExportedTypes();
                }
                catch (Exception)
                {
                    continue;
                }

                // A handler is a concrete class that implements IHandler and is a Form or a
                // TreeNode.
                foreach (Type type in exportedTypes)
                    if (type.IsClass && !type.IsAbstract && typeof(IHandler).IsAssignableFrom(type)
                        && (typeof(Form).IsAssignableFrom(type) || typeof(TreeNode).IsAssignableFrom(type)))
                        types.Add(type);
            }
            return types;
        }

        public static Type GetType(string name)
        {
            // This rescans on every call and matches the short name. The first match wins and the
            // program's exe comes first. It returns null if no type matches.
            return GetHandlerTypes().Find(type => type.Name == name);
        }
    }
}
