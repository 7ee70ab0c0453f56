using System;

namespace SolsaTra.V1.Obfuscation
{
    /// <summary>Tells the obfuscator to leave the public members of the marked type as they are.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class DontObfuscatePublicMembersAttribute : BaseDontObfuscateAttribute
    {
    }
}
