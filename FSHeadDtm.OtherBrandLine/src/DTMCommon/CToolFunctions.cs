using System;
using CyleNor;
using System.Text;
using System.Xml;
namespace DTMCommon
{
	///////////////////////////////////////////////////////////
	/// <summary>
	/// This class includes functions to convert byte value to string or vice versa.
	/// </summary>
	///////////////////////////////////////////////////////////
	internal class CToolFunctions
	{
		#region "StringToByte"
		///////////////////////////////////////////////////////////
		/// <summary>
		/// Convert the input string value to byte value.
		/// </summary>
		/// <param name="data">
		/// Input string value.
		/// </param>
		/// <returns>
		/// Output byte value.
		/// </returns>
		///////////////////////////////////////////////////////////
		public static byte[] StringToByte(string data) 
		{
			// Every character outside the ASCII range becomes '?', so non-ASCII text cannot be
			// recovered from the result.
			return System.Text.ASCIIEncoding.ASCII.GetBytes(data);
		}
		#endregion

		#region "ByteToString"
		///////////////////////////////////////////////////////////
		/// <summary>
		/// Convert the input byte value to string value.
		/// </summary>
		/// <param name="data">
		/// Input byte value.
		/// </param>
		/// <returns>
		/// Output string value.
		/// </returns>
		///////////////////////////////////////////////////////////
		public static string ByteToString(byte[] data)
		{
			String result = "";
			if(data != null)
			{
				result = System.Text.ASCIIEncoding.ASCII.GetString(data);
				// The text is cut at the first NUL, so a zero-padded buffer yields only the part
				// before the padding. A null array gives an empty string.
				int divPos = result.IndexOf("\0") ;
				if (divPos >= 0)
				{
					result = result.Substring(0, divPos);
				}
			}
			return result;
		}
		#endregion

		#region "ToInt"
		///////////////////////////////////////////////////////////
		/// <summary>
		/// Convert an object type data to an integer value.
		/// </summary>
		/// <param name="data">
		/// object type data.
		/// </param>
		/// <returns>
		/// Integer value.
		/// </returns>
		///////////////////////////////////////////////////////////
		internal static int ToInt(Object data) 
		{
			// Null, text that does not parse, and values outside the Int32 range all come back as
			// 0. A real 0 cannot be told apart from a failure.
			int result = 0;
			try 
			{
				result = System.Convert.ToInt32(data);
			} 
			catch 
			{
				result = 0;
			}
			return result;
		}
		#endregion

		#region "ToFloat"
		///////////////////////////////////////////////////////////
		/// <summary>
		/// Convert an object type data to a float value.
		/// </summary>
		/// <param name="data">
		/// object type data.
		/// </param>
		/// <returns>
		/// Float value.
		/// </returns>
		///////////////////////////////////////////////////////////
		internal static float ToFloat(Object data) 
		{
			// Null and any value that cannot be converted give 0.0F, the same as a real zero.
			float result=0.0F;
			try 
			{
				result = System.Convert.ToSingle(data);
			} 
			catch 
			{
				result = 0.0F;
			}
			return result;
		}

		///////////////////////////////////////////////////////////
		/// <summary>
		/// Convert a string type data to a ultrasonic value.
		/// </summary>
		/// <param name="data">
		/// string type data.
		/// </param>
		/// <returns>
		/// Float value.
		/// </returns>
		///////////////////////////////////////////////////////////
		internal static float ToUltraFloat(string data) 
		{
			float result=0.0F;
			int tmpint1 = 0;
			int tmpint2 = 0;

			try 
			{
				// NextString removes the integer part from data and leaves only the text after the
				// first '.'.
				tmpint1 = ToInt(NextString(ref data,"."));
				if (data != "")
				{
					if (data.Length > 1 ) 
					{
						// Only the first two fraction digits are kept and read as hundredths. For
						// example "3.456" becomes 3 + 45/100 = 3.45, and "3.5" is padded to "50"
						// and gives 3.50.
						data = data.Substring(0, 2) ;
					}
					else 
					{
						data += "0" ;
					}
					tmpint2 = ToInt(data);
				}
				// There is no dot when data is now empty, so "7" gives 7.0. A non-numeric part
				// counts as 0 through ToInt and does not throw.
				result = tmpint1 + tmpint2/100F;
			} 
			catch 
			{
				result = 0.0F;
			}
			return result;
		}
		#endregion

		#region "FloatToUltraString"
		///////////////////////////////////////////////////////////
		/// <summary>
		/// Convert an float type data to a ultrasonic value.
		/// </summary>
		/// <param name="data">
		/// float type data.
		/// </param>
		/// <returns>
		/// String value.
		/// </returns>
		///////////////////////////////////////////////////////////
		internal static string FloatToUltraString(float data) 
		{
			string result = "";
			int tmpint1 = 0;
			int tmpint2 = 0;

			try 
			{
				// The value is rounded to whole hundredths, so float error does not lose a
				// hundredth: 2.3F gives 30.
				long hundredths = (long)Math.Round((double)data * 100);
				tmpint1 = (int)(hundredths / 100);
				tmpint2 = (int)(hundredths % 100);

				result = tmpint2.ToString("00").Trim();
				// A single digit is padded with a zero, so 1.05 gives "1.05". ToUltraFloat then
				// reads that back as 1.05.
				if (result.Length > 1) 
				{
					result = result.Substring(0, 2);
				}
				// A zero fraction drops the dot, so 4.0 gives "4".
				if (ToInt(result) == 0) 
				{
					result = "";
				}
				else 
				{
					result = "." + result;
				}
				result = tmpint1.ToString() + result;
			} 
			catch 
			{
				result = "";
			}
			return result;
		}

		internal static string FloatToUltraFailureAmpString(float data) 
		{
			string result = "";
			int tmpint1 = 0;
			int tmpint2 = 0;

			try 
			{
				long hundredths = (long)Math.Round((double)data * 100);
				tmpint1 = (int)(hundredths / 100);
				tmpint2 = (int)(hundredths % 100);

				result = tmpint2.ToString("00").Trim();
				// Only the first digit of the hundredths is kept, and a dot is always added. 2.75
				// gives "2.7" and 2.0 gives "2.0". A single-digit value such as 5 hundredths gives
				// "2.0".
				result = result.Substring(0, 1);
				result = "." + result;
				result = tmpint1.ToString() + result;
			} 
			catch 
			{
				result = "";
			}
			return result;
		}
		#endregion

		#region "NextString"
		///////////////////////////////////////////////////////////
		/// <summary>
		/// Divide the string.
		/// </summary>
		/// <param name="txt">
		/// The string will be deal.
		/// </param>
		/// <param name="sign">
		/// Separate sign.
		/// </param>
		/// <returns>
		/// Separated string.
		/// </returns>
		///////////////////////////////////////////////////////////
		internal static string NextString(ref string txt ,string sign)
		{
			int divPos;
			string tmptxt = "";
			// Only the first occurrence of sign splits the text. When sign is missing, the whole
			// text is returned and txt becomes empty, which ends callers' loops.
			divPos=txt.IndexOf(sign);
			if (divPos >= 0)
			{
				tmptxt = txt.Substring(0,divPos);
				txt = txt.Substring(divPos + sign.Length);
			}
			else
			{
				tmptxt = txt;
				txt ="";
			}
			// Both the token and the remaining text are trimmed, so spaces around separators are
			// dropped.
			txt = txt.Trim();
			return tmptxt.Trim();
		}
		#endregion

		#region "GetLabel"
		///////////////////////////////////////////////////////////
		/// <summary>
		/// Get the language label from the resource file.
		/// </summary>
		/// <param name="resource">
		/// PAC resource class.
		/// </param>
		/// <param name="entryname">
		/// Label entry name.
		/// </param>
		/// <returns>
		/// Label concappted in the resource file.
		/// </returns>
		///////////////////////////////////////////////////////////
		internal static string GetLabel(PacResource resource, string scope ,string entryname ,string defvalue ,string filldata , bool doxmltagging)
		{
			string str = "";
			int cnt = 1 ;

			//Get string.
			str = resource.GetResourceLabel( scope ,entryname);
			// A missing label and an empty label both fall back to defvalue.
			if (str == null ) 
			{
				str = defvalue;
			}
			else if (str == "") 
			{
				str = defvalue;
			}
			// A literal backslash-n in the resource text becomes a real line break.
			str = str.Replace("\\n" ,"\n");
			if (doxmltagging)
			{
				// Quotes are escaped so the label can go into an XML attribute value.
				str = str.Replace("\"" ,"&quot;");
			}

			// Each '|'-separated piece of filldata replaces the placeholders "%s1", "%s2" and so
			// on, in order. Replace works on plain text, so "%s1" also matches the start of
			// "%s10". An empty filldata replaces nothing.
			while (filldata != "")
			{
				str= str.Replace("%s" + cnt.ToString() ,NextString(ref filldata ,"|"));
				cnt++;
			}
			return str;
		}

		internal static string GetLabel(PacResource resource, string entryname ,string defvalue ,bool doxmltagging)
		{
			string str = "";

			//Get string.
			str = resource.GetResourceLabel(entryname);
			if (str == null ) 
			{
				str = defvalue;
			}
			else if (str == "") 
			{
				str = defvalue;
			}
			str = str.Replace("\\n" ,"\n");
			if (doxmltagging)
			{
				str = str.Replace("\"" ,"&quot;");
			}

			return str;
		}

		internal static string  GetLabel(PacResource resource, string menustr) 
		{
			// The fallback "#name#" makes a missing label show up in the UI.
			return GetLabel(resource, menustr, "#" + menustr + "#", true);
		}
		#endregion

		#region "ShowErrorMessage"
		///////////////////////////////////////////////////////////
		/// <summary>
		/// Show the error message.
		/// </summary>
		/// <param name="dtm">
		/// DTM class.
		/// </param>
		/// <param name="entryname">
		/// Error label name.
		/// </param>
		/// <param name="filldata">
		/// Filled value for the error message.
		/// </param>
		///////////////////////////////////////////////////////////
		internal static void ShowErrorMessage(CWBaseDTM dtm ,string entryname ,string filldata)
		{
			string errstr;
			int cnt = 1 ;
			// Get error message string
			errstr = GetLabel(dtm.Resource , entryname, "#" + entryname + "#", false);

			// Generate error message string
			while (filldata != "")
			{
				errstr= errstr.Replace("%s" + cnt.ToString() ,NextString(ref filldata ,"|"));
				cnt++;
			}

			// Show error message
			dtm.Events.OnErrorMessage(errstr);
		}
		#endregion

		#region "XmlDocument Functions"
		internal static string GetXmlAttributeValue(XmlElement xmlelement ,string attributeName, string defaultvalue)
		{
			string strvalue = defaultvalue;
			// The default is returned only when the attribute is missing. An attribute that is
			// present but empty returns an empty string.
			if(xmlelement.HasAttribute(attributeName))
			{
				strvalue = xmlelement.Attributes[attributeName].Value;
			}
			return strvalue;
		}

		internal static string GetXmlAttributeValue(XmlElement xmlelement ,string attributeName)
		{
			return GetXmlAttributeValue(xmlelement, attributeName, string.Empty);
		}
		#endregion
	}
}
