using SolsaTra.V1.Misc;

namespace SolsaTra.V1.Module.Diagnostics
{
	/// <summary>
	/// The class represents an error with all the information that can be obtained from the library.
	/// </summary>
	public class ErrorCode
	{
		private long _fullCode;
		private bool _isModuleFormat;
		private long _number;
		private Localizable<string> _text;

		public long FullCode
		{
			get { return _fullCode; }
			set { _fullCode = value; }
		}

		public bool IsModuleFormat
		{
			get { return _isModuleFormat; }
			set { _isModuleFormat = value; }
		}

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
			// For example, Number 42 with the current text "Overtemperature" gives "#42:
			// Overtemperature". A null Text leaves the part after the colon empty.
			return string.Format("#{0}: {1}", Number, Text);
		}
	}
}
