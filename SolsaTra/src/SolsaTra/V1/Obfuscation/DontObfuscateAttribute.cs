using System;

namespace SolsaTra.V1.Obfuscation
{
    /// <summary>Tells the obfuscator to leave the marked type as it is.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class DontObfuscateAttribute : BaseDontObfuscateAttribute
    {
    }
}
