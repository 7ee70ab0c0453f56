/*
 * Static helpers for ASCII byte and string conversion, number parsing that falls back to zero, a
 * two-decimal text format and its reverse, splitting text at a separator, resource label lookup
 * with numbered placeholders, and XML attribute reads. NextString is the tokenizer that
 * ToUltraFloat and both placeholder-filling loops depend on. ToInt is also how the UI wrapper
 * reads the function id from its function call XML.
 */
using System;
using System.Text;
using System.Xml;

using CyleNor;

namespace DTMCommon
{
    internal class CToolFunctions
    {
        public static byte[] StringToByte(string data)
        {
            return Encoding.ASCII.GetBytes(data);
        }

        public static string ByteToString(byte[] data)
        {
            string ret = "";
            if (data != null)
            {
                ret = Encoding.ASCII.GetString(data);
                // Text ends at the first NUL, so a zero-padded buffer holding "AB\0\0" yields
                // "AB".
                int index = ret.IndexOf("\0");
                if (index >= 0)
                {
                    ret = ret.Substring(0, index);
                }
            }
            return ret;
        }

        internal static int ToInt(object data)
        {
            int ret = 0;
            try
            {
                // Any conversion failure, such as bad format or overflow, yields 0, so a result of
                // 0 cannot tell a real zero from bad input.
                ret = Convert.ToInt32(data); 
            }
            catch
            {
                ret = 0;
            }
            return ret;
        }

        internal static float ToFloat(object data)
        {
            float ret = 0f;
            try
            {
                ret = Convert.ToSingle(data); 
            }
            catch
            {
                ret = 0f;
            }
            return ret;
        }

        internal static float ToUltraFloat(string data)
        {
            float ret = 0;
            int prewindow = 0;
            int postwindow = 0;
            try
            {
                // Digits after the point are truncated to two, not rounded: "12.5" gives 12 and
                // "50", so 12.5; "12.345" gives 12.34; "12" leaves data empty and gives 12.
                prewindow = ToInt(NextString(ref data, "."));
                if (data != "")
                {
                    if (data.Length > 1)
                    {
                        data = data.Substring(0, 2); 
                    }
                    else
                    {
                        data = data + "0";
                    }
                    postwindow = ToInt(data);
                }
                ret = prewindow + postwindow / 100f;
            }
            catch
            {
                ret = 0;
            }

            return ret;
        }

        internal static string FloatToUltraString(float data)
        {
            string ret = "";
            int prewindow = 0;
            int postwindow = 0;
            try
            {
                // Rounding to whole hundredths first keeps float error out of the split: 3.456
                // becomes 346, so 3 and 46, giving "3.46".
                long hundredths = (long)Math.Round((double)data * 100);
                prewindow = (int)(hundredths / 100);
                postwindow = (int)(hundredths % 100);
                ret = postwindow.ToString("00").Trim();
                if (ret.Length > 1)
                {
                    ret = ret.Substring(0, 2);
                }
                // A zero fraction drops the point, so 2.0 gives "2", while 2.5 keeps both digits
                // as "2.50".
                if (ToInt(ret) == 0)
                {
                    ret = "";
                }
                else
                {
                    ret = "." + ret;
                }
                ret = prewindow.ToString() + ret;
            }
            catch
            {
                ret = "";
            }

            return ret;
        }

        internal static string FloatToUltraFailureAmpString(float data)
        {
            string ret = "";
            int prewindow = 0;
            int postwindow = 0;
            try
            {
                long hundredths = (long)Math.Round((double)data * 100);
                prewindow = (int)(hundredths / 100);
                postwindow = (int)(hundredths % 100);
                ret = postwindow.ToString("00").Trim();
                // Only the tenths digit is kept, without rounding, and the point is always
                // written: 1.27 gives "1.2" and 3.0 gives "3.0".
                ret = ret.Substring(0, 1);
                ret = "." + ret;
                ret = prewindow.ToString() + ret;
            }
            catch
            {
                ret = "";
            }

            return ret;
        }

        internal static string NextString(ref string txt, string sign)
        {
            int pos;
            string ret = "";

            // Only the first separator splits the text. "a | b|c" with "|" returns "a" and leaves
            // "b|c"; with no separator the whole text is returned and txt becomes empty, which
            // ends the callers' loops.
            pos = txt.IndexOf(sign);
            if (pos >= 0)
            {
                ret = txt.Substring(0, pos);
                txt = txt.Substring(pos + sign.Length);
            }
            else
            {
                ret = txt;
                txt = "";
            }
            txt = txt.Trim();
            return ret.Trim();
        }

        internal static string GetLabel(CyleNor.PacResource resource, string scope, string entryname, string defvalue, string filldata, bool doxmltagging)
        {
            string ret = "";
            int filldataindex = 1;
            ret = resource.GetResourceLabel(scope, entryname);
            if (ret == null)
            {
                ret = defvalue;
            }
            else if (ret == "")
            {
                ret = defvalue;
            }
            // A literal backslash-n pair in the resource text becomes a real line break.
            ret = ret.Replace("\\n", "\n");
            if (doxmltagging)
            {
                ret = ret.Replace("\"", "&quot;");
            }
            // Each "|"-separated piece fills the next numbered placeholder: "x|y" puts x in %s1
            // and y in %s2.
            while (filldata != "")
            {
                ret = ret.Replace("%s" + filldataindex.ToString(), NextString(ref filldata, "|"));
                filldataindex++;
            }
           
            return ret;
        }
        
        internal static string GetLabel(CyleNor.PacResource resource, string entryname, string defvalue, bool doxmltagging)
        {
            string ret = "";
            
            ret = resource.GetResourceLabel(entryname);
            if (ret == null)
            {
                ret = defvalue;
            }
            else if (ret == "")
            {
                ret = defvalue;
            }
            ret = ret.Replace("\\n", "\n");
            if (doxmltagging)
            {
                ret = ret.Replace("\"", "&quot;");
            }
            return ret;
        }




        internal static string GetLabel(CyleNor.PacResource resource, string menustr)
        {
            // A missing or empty label shows as "#name#", with quotes escaped for XML.
            return GetLabel(resource, menustr, "#" + menustr + "#", true);
        }

        internal static void ShowErrorMessage(CWBaseDTM dtm, string entryname, string filldata)
        {
            // This GetLabel overload fills no placeholders, so the loop below does it. Quotes are
            // left unescaped because the text goes straight to the error event.
            string text = GetLabel(dtm.Resource, entryname, "#" + entryname + "#", false);
            int filldataindex = 1;
            while (filldata != "")
            {
                text = text.Replace("%s" + filldataindex.ToString(), NextString(ref filldata, "|"));
                filldataindex++;
            }
            dtm.Events.OnErrorMessage(text);
        }


        internal static string GetXmlAttributeValue(XmlElement xmlelement, string attributeName, string defaultvalue)
        {
            string ret = defaultvalue;

            // The default is used only when the attribute is absent; an attribute that is present
            // but empty returns "".
            if (xmlelement.HasAttribute(attributeName))
            {
                ret = xmlelement.Attributes[attributeName].Value;
            }
            return ret;
        }

        internal static string GetXmlAttributeValue(XmlElement xmlelement, string attributeName)
        {
            return GetXmlAttributeValue(xmlelement, attributeName, System.String.Empty);
        }
    }
}
