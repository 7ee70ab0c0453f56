using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text.RegularExpressions;
using FSResourceManagement;

namespace Norvatec.SyteVo.FSReporting.Infrastructure
{
    /// <summary>A report part made of an XML template and variables.</summary>
    public abstract class ReportingGenerator : IContentGenerator
    {
        public string Generate()
        {
            return CreateTemplate().Fill(CreateVariables());
        }

        protected abstract ReportTemplate CreateTemplate();

        protected abstract ReportingGeneratorVariableList CreateVariables();
    }

    /// <summary>Values of the template variables ("$Name$").</summary>
    public class ReportingGeneratorVariableList
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public string GetValue(string name)
        {
            string value;
            return _values.TryGetValue(name, out value) ? value : null;
        }

        public void SetValue(string name, string value)
        {
            _values[name] = value;
        }
    }

    /// <summary>
    /// An XML template embedded in an assembly. "$Name$" is replaced by the variable's value or, without
    /// such a variable, by the text of that resource id.
    /// </summary>
    public class ReportTemplate
    {
        private readonly string _text;
        private readonly FSResourcePackage _resourcePackage;

        public ReportTemplate(Assembly assembly, string resourceName, FSResourcePackage resourcePackage)
        {
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(resourceName)))
            {
                _text = reader.ReadToEnd();
            }
            _resourcePackage = resourcePackage;
        }

        public string Fill(ReportingGeneratorVariableList variables)
        {
            return Regex.Replace(_text, @"\$\w+\$", m => SecurityElement.Escape(variables.GetValue(m.Value) ?? _resourcePackage.GetString(m.Value.Trim('$'))));
        }
    }
}
