/*
 * Gives the tests reflection access to members of the program's classes. Call invokes a method
 * found by name and argument count, and takes a Type as its target for static methods. Field and
 * StaticField read a field's value cast to the requested type.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace SyneRix.Tests
{
    /// <summary> Reaches the private members of the program's classes. </summary>
    internal static class Private
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Call(object target, string name, params object[] args)
        {
            var type = target as Type ?? target.GetType();
            // Overloads are told apart only by parameter count, so the first match wins, and First
            // throws if nothing matches.
            var method = type.GetMethods(All).First(m => m.Name == name && m.GetParameters().Length == args.Length);
            try
            {
                return method.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the invoked method's own exception with its stack trace kept, so tests
                // see that exception and not the reflection wrapper. Throw never returns, so the
                // plain throw after it only completes the catch block.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public static T Field<T>(object target, string name)
        {
            // Walks up the base types because GetField does not return private fields declared on
            // a base class.
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, All);
                if (field != null)
                {
                    return (T)field.GetValue(target);
                }
            }

            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static T StaticField<T>(Type type, string name)
        {
            return (T)type.GetField(name, All).GetValue(null);
        }
    }
}
