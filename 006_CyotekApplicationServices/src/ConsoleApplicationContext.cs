/*
 * Sits on the command-line runner and, when the runner calls its parameterless Main, creates the
 * console application by reflection and passes it to the subclass's typed Main. The constructor
 * installs the plugin assembly resolver before any application type is built. After the typed Main
 * returns, the session is saved and its exit code is returned.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Cyotek.CLI;

namespace Cyotek.ApplicationServices
{
    public abstract class ConsoleApplicationContext<TApplication> : ConsoleRunner
        where TApplication : ConsoleApplication
    {
        protected abstract int Main(TApplication application);

        protected ConsoleApplicationContext(IEnumerable<string> args)
            : base(args)
        {
            PluginManager.InitializeAssemblyResolver();
        }

        public void AddAssemblyPath(string path)
        {
            PluginManager.AddAssemblyPath(path);
        }

        /// <summary>
        /// Sealed so that subclasses cannot skip creating the application or saving the session.
        /// </summary>
        protected sealed override int Main()
        {
            ConstructorInfo constructor;
            TApplication application;
            int result;
            TypeInjector typeInjector;

            // Type.GetConstructor with a type array finds only public instance constructors, so
            // TApplication needs a public constructor taking exactly these two parameter types.
            constructor = typeof(TApplication).GetConstructor(new[] { typeof(StartupMode), typeof(TypeInjector) });

            if (constructor == null)
            {
                throw new MissingMethodException($"{nameof(TApplication)} does not have a constructor that accepts StartupMode and TypeInjector instances.");
            }

            typeInjector = new TypeInjector();
            // Console runs always start as Unattended, each with a new, empty injector.
            application = (TApplication)constructor.Invoke(new object[] { StartupMode.Unattended, typeInjector });
            result = Main(application);
            // If the typed Main throws, this save never runs.
            Session.Save();

            return result;
        }
    }
}
