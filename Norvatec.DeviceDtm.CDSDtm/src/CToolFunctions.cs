/*
 * Static helpers shared by the DTM: ASCII conversion between strings and byte arrays, lenient
 * number parsing that falls back to 0, conversion between floats and a text form with up to two
 * decimals, splitting text at a separator, resource label lookup with placeholder filling, and
 * reading XML attributes with defaults. NextString is the common building block: ToUltraFloat,
 * GetLabel and ShowErrorMessage take their input apart one piece at a time through it.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using Norvatec.DeviceDtm.CDSDtm;
using CyleNor;
using FDTCDSModuleWrapperInterface;

namespace Norvatec.DeviceDtm.CDSDtm
{
	/// <summary>
	/// Summary description for CToolFunctions.
	/// </summary>
	internal class CToolFunctions
	{
		public static byte[] StringToByte(string data)
		{
			return System.Text.Encoding.ASCII.GetBytes(data);
		}

		/// <summary>
		/// Decodes as ASCII and cuts at the first NUL character, so a zero-padded fixed-size buffer
		/// yields only its text; null gives an empty string.
		/// </summary>
		public static string ByteToString(byte[] data)
		{
			string val = "";

			if (data!=null)
			{

				val = System.Text.Encoding.ASCII.GetString(data);
				int pos = val.IndexOf("\0");

				if (pos >= 0)
				{
					val = val.Substring(0,pos);
				}
			}
			
			return val;
		}


		/// <summary>
		/// Any value Convert cannot turn into an int, such as text that is not a number, yields 0
		/// instead of an exception.
		/// </summary>
		internal static int ToInt(object data)
		{
			int val = 0;

			try
			{
				val = Convert.ToInt32(data);
			}
			catch
			{
				val=0;
			}

			return val;
		}

		internal static float ToFloat(object data)
		{
			float val = 0;

			try
			{
				val = Convert.ToSingle(data);
			}
			catch
			{
				val=0;
			}

			return val;
		}

		/// <summary>
		/// Reads the text before the first dot as the whole part and at most two following digits
		/// as hundredths; a single digit counts as tenths. Example: "1.5" gives 1 and "50", so 1.5;
		/// "1.234" gives 1.23; "7" gives 7.
		/// </summary>
		internal static float ToUltraFloat(string data)
		{

			float val = 0;
			int left=0;
			int right=0;

			try
			{
				left = CToolFunctions.ToInt(CToolFunctions.NextString(ref data, "."));				
				
				if (data!="")
				{
					if (data.Length>1)
						data = data.Substring(0,2);
					else
						data = data + "0";

					right = CToolFunctions.ToInt(data);				
				}
				
				val = left + ((float) right/100);
			}
			catch
			{
				val = 0;
			}
			return val;
		}

		internal static string FloatToUltraString(float data)
		{
			string val;
			int left;
			int right;

			try
			{
				// Rounds to hundredths before splitting, so 2.499 becomes 250, whole part 2 and
				// remainder 50.
				long hundredths = (long)Math.Round((double)data * 100);
				left = (int)(hundredths / 100);
				right = (int)(hundredths % 100);
				val = right.ToString("00").Trim();

				if (val.Length>1)
					val = val.Substring(0,2);

				// A zero fraction drops the decimals: 3.0 gives "3", 2.5 gives "2.50" and 2.05
				// gives "2.05".
				if (ToInt(val)==0)
					val = "";
				else
					val = "." + val;
				
				val = left.ToString() + val;
			}
			catch
			{
				val = "";
			}
			return val;
		}

		internal static string FloatToUltraFailureAmpString(float data)
		{
			string val;
			int left;
			int right;

			try
			{
				long hundredths = (long)Math.Round((double)data * 100);
				left = (int)(hundredths / 100);
				right = (int)(hundredths % 100);
				val = right.ToString("00").Trim();
				// Keeps only the tenths digit, without rounding, and always writes one decimal:
				// 2.57 gives "2.5", 3.0 gives "3.0".
				val = val.Substring(0,1);
				
				val = "." + val;			
				
				val = left.ToString() + val;
			}
			catch
			{
				val = "";
			}
			return val;
		}

		/// <summary>
		/// Returns the trimmed text before the first separator and leaves the trimmed rest in txt;
		/// without a separator it returns all of txt and empties it, so loops that run until txt is
		/// "" end. Example: "a | b" with "|" returns "a" and leaves "b".
		/// </summary>
		internal static string NextString(ref string txt, string sign)
		{
			int pos;
			string val = "";

			pos = txt.IndexOf(sign);
			if (pos >= 0)
			{
				val = txt.Substring(0,pos);
				txt = txt.Substring(pos + sign.Length);
			}
			else
			{
				val = txt;
				txt = "";
			}

			txt = txt.Trim();

			return val.Trim();
		}

		internal static string GetLabel(PacResource resource, string scope, string entryname, string defvalue, string filldata, bool doxmltagging)
		{
			string Label = "";
			int count = 1;

			Label = resource.GetResourceLabel(scope,entryname);
			if (Label==null)
			{
				Label=defvalue;
			}
			else if (Label=="")
			{
				Label=defvalue;
			}

			// Turns a literal backslash-n in the resource text into a real line break.
			Label = Label.Replace("\\n","\n");

			if (doxmltagging)
				Label = Label.Replace("\"","&quot;");

			// filldata is a |-separated list whose n-th item replaces %sn, e.g. "A|B" fills %s1
			// with A and %s2 with B.
			while(filldata != "")
			{
				Label = Label.Replace("%s" + count.ToString(),CToolFunctions.NextString(ref filldata,"|"));
				count++;
			}
			return Label;
		}

		
		internal static string GetLabel(PacResource resource, string entryname, string defvalue, bool doxmltagging)
		{
			string Label = "";
			Label = resource.GetResourceLabel(entryname);

			if (Label==null)
			{
				Label=defvalue;
			}
			else if (Label=="")
			{
				Label=defvalue;
			}

			Label = Label.Replace("\\n","\n");
			
			if (doxmltagging)
				Label = Label.Replace("\"","&quot;");

			return Label;
		}

		/// <summary>
		/// A missing label shows as the entry name between # signs, with quotes escaped for XML.
		/// </summary>
		internal static string GetLabel(PacResource resource, string menustr)
		{
			return GetLabel(resource,menustr,"#" + menustr + "#",true);
		}

		/// <summary>
		/// Builds the message without XML escaping, fills %s placeholders from filldata the same
		/// way GetLabel does, and raises it through the DTM's error message event.
		/// </summary>
		internal static void ShowErrorMessage(CWBaseDTM dtm, string entryname, string filldata)
		{	
			string text = "";
			int count = 1;
			text = GetLabel(dtm.Resource,entryname,"#" + entryname + "#",false);
			
			while(filldata != "")
			{
				text = text.Replace("%s" + count.ToString(),CToolFunctions.NextString(ref filldata,"|"));
				count++;
			}

			dtm.Events.OnErrorMessage(text);

		}

		internal static string GetXmlAttributeValue(XmlElement xmlelement, string attributeName, string defaultvalue)
		{
			string val = defaultvalue;

			if (xmlelement.HasAttribute(attributeName))
			{
				val = xmlelement.Attributes[attributeName].Value;
			}

			return val;
		}

		internal static string GetXmlAttributeValue(XmlElement xmlelement, string attributeName)
		{
			return GetXmlAttributeValue(xmlelement,attributeName,string.Empty);
		}

		internal static DateTime GetXmlAttributeValue(XmlElement xmlelement, string attributeName, DateTime defaultvalue)
		{
			DateTime val = defaultvalue;

			if (xmlelement.HasAttribute(attributeName))
			{
				string tempdate = xmlelement.Attributes[attributeName].Value;

				try
				{
					// Expects eight digits as yyyyMMdd; a short string, non-digits or an
					// impossible date leave the default value.
					val = new DateTime((int)(Convert.ToInt16(tempdate.Substring(0,4))),(int)(Convert.ToInt16(tempdate.Substring(4,2))),(int)(Convert.ToInt16(tempdate.Substring(6,2))));
				}
				catch
				{}
			}

			return val;
		}
	}
}
