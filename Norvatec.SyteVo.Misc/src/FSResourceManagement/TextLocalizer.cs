using System.ComponentModel;

namespace FSResourceManagement
{
    /// <summary>
    /// A <see cref="GenericLocalizer"/> that writes the texts into the "Text" property.
    /// </summary>
    public class TextLocalizer : GenericLocalizer
    {
        public TextLocalizer(IContainer container)
            : base(container)
        {
        }

        protected override string GetPropertyName(object obj)
        {
            return "Text";
        }
    }
}
