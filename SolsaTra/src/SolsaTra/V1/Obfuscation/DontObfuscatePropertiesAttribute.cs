using System;

namespace SolsaTra.V1.Obfuscation
{
    /// <summary>Tells the obfuscator to leave the property names of the marked type as they are (data binding).</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class DontObfuscatePropertiesAttribute : BaseDontObfuscateAttribute
    {
    }
}
