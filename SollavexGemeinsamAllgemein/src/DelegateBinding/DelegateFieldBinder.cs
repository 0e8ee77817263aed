/*
 * Fills each public static field of a delegate type, found by token in this assembly's module,
 * with a delegate to a method found from that field's token.
 */
using System;
using System.Reflection;
namespace DelegateBinding
{
    internal class DelegateFieldBinder
    {
        internal static Module AssemblyModule;

        internal delegate void ValueSetter(object o);

        internal static void BindDelegateFields(int typemdt)
        {
            // For example, typemdt 5 gives token 0x02000005.
            Type delegateType = AssemblyModule.ResolveType(0x2000000 + typemdt);
            foreach (var field in delegateType.GetFields())
            {
                // Field token 0x04000005 yields 0x0A000005.
                var method = (MethodInfo)AssemblyModule.ResolveMethod(field.MetadataToken + 0x06000000);
                field.SetValue(null, Delegate.CreateDelegate(delegateType, method));
            }
        }
        static DelegateFieldBinder()
        {
            AssemblyModule = typeof(DelegateFieldBinder).Assembly.ManifestModule;
        }
    }
}
