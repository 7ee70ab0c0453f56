/*
 * Static helpers for the DTM code, with no state besides one constant table, so they can be called
 * in any order. They map each bus category to a GUID string and a name, and convert between bytes,
 * hex text and big-endian 16-bit words. They also pack and unpack 6-bit characters, reverse
 * strings and byte ranges, fill an XmlNamespaceManager from a node's declarations and escape text
 * for XML. The pack and unpack pair share pckASCII_tab, so a character's index there is its 6-bit
 * code in both directions.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Text;
using System.Resources;
using System.Windows.Forms;
using CWBASEINTERFACESLib;
using Jigfdt.Fdt100;


namespace CWBaseDefinitions
{
	/// <summary>
	/// Summary description for BaseFunctions.
	/// </summary>
	public class BaseFunctions
	{
		/// <summary>
		/// Table for 6-bit packed characters: a character's index is its code, from '@' at 0
		/// through 'A' to 'Z' at 1 to 26, space at 32 and '0' to '9' at 48 to 57, up to '?' at 63;
		/// lowercase letters are not in it.
		/// </summary>
		private const string pckASCII_tab = "@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_ !\"#$%&'()*+,-./0123456789:;<=>?";

		public BaseFunctions()
		{
		}

		/// <summary>
		/// Win32 FindWindow; it returns IntPtr.Zero when no top-level window matches the class name
		/// and title.
		/// </summary>
		[DllImport("user32.dll", EntryPoint="FindWindow")]
		public static extern System.IntPtr FindWindow(string className, string title);


	    /// <summary>
	    /// Maps the category to its fixed GUID string, written without braces; a value outside the
	    /// ten listed cases falls through the switch and yields an empty string.
	    /// </summary>
	    public static string GetCategoryGUID(BUSCATEGORIES Category)
        {
            string strRet = "";

            switch (Category)
			{
			    case BUSCATEGORIES.FDT_DTM:
                    strRet = "036D1490-387B-11D4-86E1-00E0987270B9";
                    break;
			    case BUSCATEGORIES.FDT_DEVICE:
                    strRet ="036D1491-387B-11D4-86E1-00E0987270B9";
                    break;
			    case BUSCATEGORIES.FDT_MODULE:
                    strRet ="036D1492-387B-11D4-86E1-00E0987270B9";
                    break;
			    case BUSCATEGORIES.FDT_CHANNEL:
                    strRet ="036D1493-387B-11D4-86E1-00E0987270B9";
                    break;
			    case BUSCATEGORIES.FDT_COMMUNICATION:
                    strRet ="036D1494-387B-11D4-86E1-00E0987270B9";
                    break;
			    case BUSCATEGORIES.FDT_PRESENTATIONCONTROL:
                    strRet ="036D1495-387B-11D4-86E1-00E0987270B9";
                    break;
			    case BUSCATEGORIES.FDT_PRESENTATION:
                    strRet ="036D1496-387B-11D4-86E1-00E0987270B9";
                    break;
			    case BUSCATEGORIES.FDT_PROFIBUS_DPV0:
                    strRet ="036D1497-387B-11D4-86E1-00E0987270B9";
                    break;
			    case BUSCATEGORIES.FDT_HART:
                    strRet ="036D1498-387B-11D4-86E1-00E0987270B9";
                    break;
			    case BUSCATEGORIES.FDT_PROFIBUS_DPV1:
                    strRet ="036D1499-387B-11D4-86E1-00E0987270B9";
                    break;
            }
            return strRet;
        }

		/// <summary>
		/// Pairs each category with a name in the same way GetCategoryGUID pairs it with a GUID;
		/// the three bus protocol entries carry no CATID_FDT_ prefix, and unknown values yield an
		/// empty string.
		/// </summary>
		public static string GetCategoryDescription(BUSCATEGORIES Category)
		{
			string strRet = "";
			
			switch (Category)
			{
				case BUSCATEGORIES.FDT_DTM:
					strRet = "CATID_FDT_DTM";
					break;
				case BUSCATEGORIES.FDT_DEVICE:
					strRet = "CATID_FDT_DEVICE";
					break;
				case BUSCATEGORIES.FDT_MODULE:
					strRet = "CATID_FDT_MODULE";
					break;
				case BUSCATEGORIES.FDT_CHANNEL:
					strRet = "CATID_FDT_CHANNEL";
					break;
				case BUSCATEGORIES.FDT_COMMUNICATION:
					strRet = "CATID_FDT_COMMUNICATION";
					break;
				case BUSCATEGORIES.FDT_PRESENTATIONCONTROL:
					strRet = "CATID_FDT_PRESENTATIONCONTROL";
					break;
				case BUSCATEGORIES.FDT_PRESENTATION:
					strRet = "CATID_FDT_PRESENTATION";
					break;
				case BUSCATEGORIES.FDT_PROFIBUS_DPV0:
					strRet = "PROFIBUS_DPV0";
					break;
				case BUSCATEGORIES.FDT_HART:
					strRet = "HART";
					break;
				case BUSCATEGORIES.FDT_PROFIBUS_DPV1:
					strRet = "PROFIBUS_DPV1";
					break;
			}
			return strRet;
		}

		/// <summary>
		/// Builds two lowercase hex digits per byte, so {0x0A, 0xFF} becomes "0aff"; null input
		/// returns null and an empty array returns an empty string.
		/// </summary>
		public static string ConvertByteArrayToString(byte[] ByteArray)
		{
			string str = null;
			if(ByteArray != null)
			{
				str = "";
				foreach(byte bByte in ByteArray)
				{
					// PadLeft keeps a value such as 0x0A at two characters, which
					// ConvertStringToByteArray needs in order to split the text in pairs.
					str += Convert.ToString(bByte,16).PadLeft(2, '0');
				}
			}
			return str;
		}
		/// <summary>
		/// Single-byte form of the same two-digit lowercase hex, so 0x05 gives "05".
		/// </summary>
		public static string ConvertByteToString(byte byData)
		{
			return Convert.ToString(byData, 16).PadLeft(2, '0');
		}
		/// <summary>
		/// Inverse of ConvertByteArrayToString, reading two hex digits at a time: "0aff" gives
		/// {0x0A, 0xFF}. Null or odd-length text returns null, an empty string returns an empty
		/// array, and a non-hex pair makes Convert.ToByte throw a FormatException.
		/// </summary>
		public static byte[] ConvertStringToByteArray(string str)
		{
			byte[] ByteArray = null;
			int iLen = 0;

			if(str != null)
			{
				iLen = str.Length;
				if(iLen >= 0 && iLen %2 == 0)
				{
					iLen /= 2;
					ByteArray = new byte[iLen];
					for(int i=0; i<iLen; i++)
					{
						ByteArray[i] = Convert.ToByte(str.Substring(0,2), 16);
						// Drops the pair just parsed, so the next pair is always at the start of
						// the local copy; the caller's string is not changed.
						str = str.Remove(0,2);
					}
				}
			}
			return ByteArray;
		}
		/// <summary>
		/// Writes each word high byte first, so {0x1234} becomes {0x12, 0x34}; null input returns
		/// null.
		/// </summary>
		public static byte[] ConvertUInt16ArrayToByteArray(UInt16[] wordArray)
		{
			byte[] ByteArray = null;
			if(wordArray != null)
			{
				ByteArray = new byte[wordArray.Length*2];
				for(int i=0; i<wordArray.Length; i++)
				{
					ByteArray[i*2] = (byte)(wordArray[i]>>8);
					ByteArray[i*2 + 1] = (byte)(wordArray[i] & 0xFF);
				}
			}
			return ByteArray;
		}
		/// <summary>
		/// Inverse of ConvertUInt16ArrayToByteArray, reading pairs high byte first: {0x12, 0x34,
		/// 0x56} gives {0x1234}, because halving the length with integer division drops a trailing
		/// odd byte.
		/// </summary>
		public static UInt16[] ConvertByteArrayToUInt16Array(byte[] ByteArray)
		{
			UInt16[] wordArray = null;

			if(ByteArray != null)
			{
				wordArray = new ushort[ByteArray.Length / 2];
				for(int i=0; i< (ByteArray.Length/2); i++)
				{
					wordArray[i] = (UInt16)(ByteArray[i*2] <<8);
					if(ByteArray.Length > (i*2 + 1))
					{
						wordArray[i] += ByteArray[i*2 + 1];
					}
				}
			}
			return wordArray;
		}
		/// <summary>
		/// Appends strSource in reverse order to whatever strTarget already holds: with strTarget
		/// "x" and strSource "abc", strTarget ends as "xcba".
		/// </summary>
		public static void ReverseString(string strSource, ref string strTarget)
		{
			string strRev = strTarget;
			int iLen = strSource.Length;

			for(int i=1; i<=iLen; i++)
			{
				strRev += strSource[iLen-i];
			}
			strTarget = strRev;
		}

		/// <summary>
		/// Turns each 6-bit code back into a character by indexing pckASCII_tab; for example the
		/// bytes 0x04, 0x20, 0xC4 split into the codes 1, 2, 3 and 4 and give "ABCD".
		/// </summary>
		public static string ConvertPackedASCIIToString(byte[] bPackedASCII)
		{
			string strRet = "", strPackedASCII = pckASCII_tab;
			int iOffset = 0;
			// Every 3 bytes hold four 6-bit characters. For example, 6 bytes give 8 characters. A
			// length that is not a multiple of 3 gives only the whole characters its bits hold.
			for(int i=0, iLen=(bPackedASCII.Length*4)/3; i<iLen; i++)
			{
				// Four characters share each group of three bytes, so character i starts in byte
				// (i/4)*3 and i%4 picks which six bits of that group it takes.
				int iArrayPos = (i/4)*3;
				int iBitPos = i%4;
				switch(iBitPos)
				{   // BitPosition
					case 0:
					{
						iOffset = (bPackedASCII[iArrayPos] & 0xFC) >>2 ;
						break;
					}
					case 1:
					{
						// The second code spans two bytes: the low two bits of the first byte,
						// then the high four bits of the second.
						iOffset = ((bPackedASCII[iArrayPos] & 0x03)<<4) + ((bPackedASCII[iArrayPos+1] & 0xF0)>>4);
						break;
					}
					case 2:
					{
						// The third code takes the low four bits of the second byte, then the top
						// two bits of the third.
						iOffset = ((bPackedASCII[iArrayPos+1] & 0x0F)<<2) + ((bPackedASCII[iArrayPos+2] & 0xC0) >> 6);
						break;
					}
					case 3:
					{
						iOffset = bPackedASCII[iArrayPos+2] & 0x3F;
						break;
					}
				}   // BitPosition
				strRet += strPackedASCII[iOffset];
			}
			return strRet;
		}

		/// <summary>
		/// Packs strSource as 6-bit codes after cutting or space-padding it to exactly length
		/// characters; for characters in pckASCII_tab, ConvertPackedASCIIToString gives the text
		/// back.
		/// </summary>
		public static byte[] ConvertStringToPackedASCII(string strSource, int length)
		{
			string strPackedASCII = pckASCII_tab;

			if(strSource.Length > length)
			{
				strSource = strSource.Substring(0,length);
			}
			else
			{
				// Padding adds spaces until the length reaches length. For example, length 8
				// produces an 8-character source.
				for(;strSource.Length < length;)
				{
					strSource += " ";
				}
			}

			// Three bytes per four characters plus length%4 for a partial group: 8 characters give
			// 6 bytes, 5 characters give 3 + 1 = 4.
			byte[] PackedASCII = new byte[(strSource.Length*3)/4+ strSource.Length%4];
			for(int i=0; i<strSource.Length; i++)
			{
				char c = strSource[i];

				// Searches the table from its end for the character; a character not found leaves
				// its six bits at the zero the new array starts with, which unpacks as '@'.
				int iEnd = 63;
				while(iEnd >= 0 && c != strPackedASCII[iEnd] )
				{
					iEnd--;
				}
				if(iEnd >= 0)
				{
					int iArrayPos = (i / 4)*3;
					int iBitPos = i % 4;
					switch(iBitPos)
					{ 		// BitPosition
						case 0:
						{
							// Each case clears only its own bits before OR-ing in the code, so the
							// bits of neighbouring characters in the same byte stay intact.
							PackedASCII[iArrayPos] &= 0x03;

							PackedASCII[iArrayPos] |= (byte)(iEnd << 2);
							break;
						}
						case 1:
						{
							PackedASCII[iArrayPos ] &= 0xFC;
							PackedASCII[iArrayPos + 1] &= 0x0F;
							// iEnd >> 4 gives the code's top two bits to the first byte; the byte
							// cast of iEnd << 4 keeps its low four bits in the high nibble of the
							// next byte.
							PackedASCII[iArrayPos] |= (byte)(iEnd >> 4);
							PackedASCII[iArrayPos + 1] |= (byte)(iEnd << 4);
							break;
						}
						case 2:
						{
							PackedASCII[iArrayPos + 1] &= 0xF0;
							PackedASCII[iArrayPos + 2] &= 0x3F;
							PackedASCII[iArrayPos + 1] |= (byte)(iEnd >> 2);
							PackedASCII[iArrayPos + 2] |= (byte)(iEnd << 6);
							break;
						}
						case 3:
						{
							PackedASCII[iArrayPos + 2] &= 0xC0;
							PackedASCII[iArrayPos + 2] |= (byte)iEnd;
							break;
						}
					} 		// BitPosition
				}
			}
			return PackedASCII;
		}

		public static void ReverseByteArray(byte[] ByteArray)
		{
			BaseFunctions.ReverseByteArray(ByteArray, 0, -1);
		}

		public static void ReverseByteArray(byte[] ByteArray, int iStart)
		{
			BaseFunctions.ReverseByteArray(ByteArray, iStart, -1);
		}

		/// <summary>
		/// Reverses nCount bytes in place, starting at iStart. An iStart outside the array falls
		/// back to 0, and a negative nCount or one running past the end reverses through the last
		/// byte. For example {1,2,3,4,5} with iStart 1 and nCount 3 becomes {1,4,3,2,5}.
		/// </summary>
		public static void ReverseByteArray(byte[] ByteArray, int iStart, int nCount)
		{
			if(iStart < 0 || iStart >= ByteArray.Length)
			{
				iStart = 0;
			}
			byte bTemp;
			int iStop;

			if(nCount < 0 || ByteArray.Length < (iStart + nCount))
			{
				// iStop counts bytes from iStart; it is not an end index.
				iStop = ByteArray.Length - iStart;
		  	}
		  	else
		  	{
		  		iStop = nCount;
		  	}

			for(int i=0; i<iStop/2; i++)
			{
				bTemp = ByteArray[i+iStart];
				ByteArray[i+iStart] = ByteArray[iStop-1-i+iStart];
				ByteArray[iStop-1-i+iStart] = bTemp;   
			}
		}

		
         /// <summary>
        /// initializes a XML namespace manager from XML node with the default prefix 'x' for the default namespace
        /// </summary>
        /// <param name="nsMgr">The namespace manager</param>
        /// <param name="node">The XML node the name spaces are read from</param>
        /// <returns>True if successful</returns>
        public static bool InitializeXMLNSManager(ref XmlNamespaceManager nsMgr, XmlNode node)
        {
            return BaseFunctions.InitializeXMLNSManager(ref nsMgr, node, "x");
        }

        /// <summary>
        /// initializes a XML namespace manager from XML node
        /// </summary>
        /// <param name="nsMgr">The namespace manager</param>
        /// <param name="node">The XML node the name spaces are read from</param>
        /// <param name="DefaultAlias">The prefix which should be used for the default namespace</param>
        /// <returns>True if successful</returns>
        public static bool InitializeXMLNSManager(ref System.Xml.XmlNamespaceManager nsMgr, System.Xml.XmlNode node, string DefaultAlias)
        {
            bool bRet = false;
            bool bDefaultNSFound = false;

            if (DefaultAlias == "")
            {
                DefaultAlias = "x";
            }

            foreach (XmlAttribute attr in node.Attributes)
            {
                if (attr.Prefix == "xmlns")
                {
                    // bRet only records whether the node declares the fdt prefix itself; if it
                    // does not, fdt is mapped to the schema URI below so fdt: queries still
                    // resolve.
                    if (attr.LocalName == "fdt")
                    {
                        bRet = true;
                    }
                    nsMgr.AddNamespace(attr.LocalName, attr.Value);
                }
                else
                {
                    if (attr.LocalName == "xmlns")
                    {
                        bDefaultNSFound = true;
                        nsMgr.AddNamespace(DefaultAlias, attr.Value);
                    }
                }
            }
            if (!bRet)
            {
                nsMgr.AddNamespace("fdt", "x-schema:FDTDataTypesSchema.xml");
            }
            // If the node declares no default namespace, the prefix x is registered with an empty
            // namespace URI.
            if (!bDefaultNSFound)
            {
                nsMgr.AddNamespace("x", "");
            }
            return true;
        }

        /// <summary>
        /// escapes Substrings in a given string that conflict with XML Syntax
        /// </summary>
        /// <param name="strToConvert">Input</param>
        /// <returns>Escaped string</returns>
        public static string XmlEscapeString(string strToConvert)
        {
            System.Text.StringBuilder sbNormalized = new System.Text.StringBuilder(strToConvert);
            sbNormalized.Replace("\x00", " ");
            // & must be replaced before the other entities are inserted; otherwise the & of &lt;
            // would turn into &amp;lt;.
            sbNormalized.Replace("&", "&amp;");
            sbNormalized.Replace("\"", "&quot;");
            sbNormalized.Replace("<", "&lt;");
            sbNormalized.Replace(">", "&gt;");
            return sbNormalized.ToString();
        }
    }
}
