using SolsaTra.V1.Misc;

namespace SolsaTra.V1.Module.Diagnostics
{
	/// <summary>
	/// The class represents an error with all the information that can be obtained from the library.
	/// </summary>
	public class ErrorClass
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
			// Uses the implicit conversion to the current-culture text; a null Text returns null.
			return Text;
		}
	}
}
