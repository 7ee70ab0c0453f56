/*
 * Pairs a numeric error code with localizable text. ToString yields only the text, through an
 * implicit conversion from Localizable<string> to string, so the number never appears in it.
 */
using SolsaTra.V1.Misc;

namespace SolsaTra.V1.Module.Diagnostics
{
    public class ErrorType
    {
        private long _number;
        private Localizable<string> _text;

        public long Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public Localizable<string> Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
