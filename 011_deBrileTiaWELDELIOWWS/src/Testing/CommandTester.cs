/*
 * Finds every concrete, non-generic ICommandTest type in the application assembly that lacks
 * NoTestAttribute and turns it into test commands. Types that fail to construct or initialise
 * become one FailedTestCommand each; the others yield one QueryTestCommand per query.
 */
using de.BrileTia.Core;
using System;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.Testing
{
    public static class CommandTester
    {
        /// <summary>
        /// This is a lazy iterator, so types are created and initialised only as the caller
        /// enumerates, one type at a time.
        /// </summary>
        public static IEnumerable<ITestCommand> FindAllTestCommands()
        {
            foreach (Type t in typeof(App).Assembly.GetTypes())
            {
                //Bestimmte Typen überspringen
                if (!t.ImplementsInterface(typeof(ICommandTest)))
                    continue;
                if (t.IsAbstract)
                    continue;
                if (Attribute.IsDefined(t, typeof(NoTestAttribute)))
                    continue;
                if (t.ContainsGenericParameters)
                    continue;

                //Instanz erzeugen, falls es nicht geht Fehlermeldung zurückgeben
                ICommandTest instance = null;
                Exception instantieError = null;
                // An exception from either the constructor or InitForTesting is caught here and
                // reported as a failed command, not thrown to the caller.
                try
                {
                    instance = ReflectionExtensions.CreateInstance<ICommandTest>(t);
                    instance.InitForTesting();
                }
                catch (Exception ex)
                {
                    instantieError = ex;
                }
                if (instantieError != null)
                {
                    yield return new FailedTestCommand(t, instantieError);
                }

                //Queries auflisten und einzeln zurückgeben
                if (instance != null && instantieError == null)
                    foreach (var query in instance.GetCommandsForTesting())
                    {
                        // Each query is paired with its shared instance, so several commands can
                        // point to the same test object.
                        yield return new QueryTestCommand(query, instance);
                    }

                instance = null;
                instantieError = null;
            }

        }
    }
    /// <summary>
    /// Marks a class that CommandTester should skip.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    class NoTestAttribute : Attribute
    {
    }
}
