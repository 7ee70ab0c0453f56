/*
 * Bundles the generated HTML text and XML text of a summary report with a flag saying whether the
 * report contains errors. All three are plain settable values.
 */
namespace SolsaTra.V1.Module.Report
{
    public class OnlineSummaryDocumentationData
    {
        private bool _containsErrors;
        private string _htmlDocumentation;
        private string _xmlDocumentation;

        /// <summary>Если true, то отчет содержит ошибки</summary>
        public bool ContainsErrors { get { return _containsErrors; } set { _containsErrors = value; } }

        /// <summary>Сгенерированный html текст</summary>
        public string HtmlDocumentation { get { return _htmlDocumentation; } set { _htmlDocumentation = value; } }

        /// <summary>Сгенерированный xml текст</summary>
        public string XmlDocumentation { get { return _xmlDocumentation; } set { _xmlDocumentation = value; } }

        public OnlineSummaryDocumentationData()
        {
        }

        /// <summary>
        /// Note the argument order: HTML, then XML, then the flag. This differs from the order of
        /// the fields.
        /// </summary>
        public OnlineSummaryDocumentationData(string htmlDocumentation, string xmlDocumentation, bool containsErrors)
        {
            _containsErrors = containsErrors;
            _htmlDocumentation = htmlDocumentation;
            _xmlDocumentation = xmlDocumentation;
        }

        public override string ToString()
        {
            // Returns the HTML text as it is, so the result is null until that text is set.
            return HtmlDocumentation;
        }
    }
}
