using System.Reflection;

namespace Norvatec.SyteVo.Misc.Utils
{
    /// <summary>
    /// Names an XML schema that is embedded as a resource, with the target namespace it declares.
    /// </summary>
    public class SchemaInfo
    {
        public SchemaInfo(Assembly assembly, string resourceName, string targetNamespace)
        {
            Assembly = assembly;
            ResourceName = resourceName;
            TargetNamespace = targetNamespace;
        }

        public Assembly Assembly { get; private set; }

        public string ResourceName { get; private set; }

        public string TargetNamespace { get; private set; }
    }
}
