using System;

namespace Sollavex.Gemeinsam.Basis.Attribute
{
    /// <summary>
    /// Marks a member whose name the obfuscation of the build hides; it changes nothing at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class ObfuscatesAttribute : System.Attribute
    {
    }
}
