/*
 * Static helpers used across the DTM: ASCII byte/string conversion, number parsing that returns 0
 * instead of throwing, two-decimal text formats for floats, resource-label lookup with numbered
 * placeholder filling, and XML attribute reads with defaults. NextString is the shared tokenizer;
 * ToUltraFloat and the label and error-message methods consume their input through it piece by
 * piece.
 */
using System;
using System.Xml;

namespace Norvatec.CommDtm.RK512CommDtm
{
    class CToolFunctions
    {
        #region Convert functions

        public static byte[] StringToByte(string data)
        {
            return System.Text.Encoding.ASCII.GetBytes(data);
        }

        /// <summary>
        /// Returns an empty string for null, otherwise text up to the first NUL character, so
        /// fixed-size buffers padded with zeros give only their content.
        /// </summary>
        public static string ByteToString(byte[] data)
        {
            string txt = "";

            if (data != null)
            {
                txt = System.Text.Encoding.ASCII.GetString(data);
                // Nullterminierte Strings behandeln
                int found = txt.IndexOf("\0");
                if (found >= 0)
                {
                    txt = txt.Substring(0, found);
                }
            }

            return txt;
        }

        /// <summary>
        /// Any value Convert.ToInt32 rejects yields 0; Init in RK512UIWrapper reads functionId
        /// through this, so a non-numeric id such as "12.5" becomes function 0.
        /// </summary>
        internal static int ToInt(object data)
        {
            int num = 0;
            try
            {
                num = Convert.ToInt32(data);
            }
            catch
            {
                num = 0;
            }
            return num;
        }

        internal static float ToFloat(object data)
        {
            float num = 0;
            try
            {
                num = Convert.ToSingle(data);
            }
            catch
            {
                num = 0;
            }
            return num;
        }

        /// <summary>
        /// Parses at most two decimals by hand, truncating rather than rounding: "12.5" splits into
        /// "12" and "5", padded to "50", giving 12.5; "3.456" keeps "45", giving 3.45; "7" has no
        /// fraction and gives 7.
        /// </summary>
        internal static float ToUltraFloat(string data)
        {
            float num = 0;
            int intpart = 0;
            int decpart = 0;
            try
            {
                intpart = ToInt(NextString(ref data, "."));
                if (data != "")
                {
                    if (data.Length > 1)
                    {
                        data = data.Substring(0, 2);
                    }
                    else
                    {
                        data += "0";
                    }
                    decpart = ToInt(data);
                }
                num = intpart + decpart / 100f;
            }
            catch
            {
                num = 0;
            }
            return num;
        }

        /// <summary>
        /// Rounds to hundredths first, then drops a zero fraction: 2.5 gives 250 hundredths, so
        /// "2.50"; 3.0 gives decpart 0, so just "3".
        /// </summary>
        internal static string FloatToUltraString(float data)
        {
            string str = "";
            int intpart = 0;
            int decpart = 0;

            try
            {
                long hundredths = (long)Math.Round((double)data * 100);
                intpart = (int)(hundredths / 100);
                decpart = (int)(hundredths % 100);
                str = decpart.ToString("00").Trim();
                if (str.Length > 1)
                {
                    str = str.Substring(0, 2);
                }
                if (ToInt(str) == 0)
                {
                    str = "";
                }
                else
                {
                    str = "." + str;
                }
                str = intpart + str;
            }
            catch
            {
                str = "";
            }
            return str;
        }
        
        /// <summary>
        /// Always keeps one decimal digit, taken from the rounded hundredths without rounding
        /// again: 2.57 gives "57", cut to "5", so "2.5"; 3.0 gives "3.0".
        /// </summary>
        internal static string FloatToUltraFailureAmpString(float data)
        {
            string str = "";
            int intpart = 0;
            int decpart = 0;

            try
            {
                long hundredths = (long)Math.Round((double)data * 100);
                intpart = (int)(hundredths / 100);
                decpart = (int)(hundredths % 100);
                str = decpart.ToString("00").Trim();
                str = str.Substring(0, 1);
                str = "." + str;
                str = intpart + str;
            }
            catch
            {
                str = "";
            }
            return str;
        }

        /// <summary>
        /// Splits off the text before the first separator and leaves the rest in txt, both trimmed:
        /// "a | b" with "|" returns "a" and leaves "b". With no separator the whole text is
        /// returned and txt becomes empty, which ends the fill loops in GetLabel and
        /// ShowErrorMessage.
        /// </summary>
        internal static string NextString(ref string txt, string sign)
        {
            int found;
            string ntxt = "";
            found = txt.IndexOf(sign);
            if (found >= 0)
            {
                ntxt = txt.Substring(0, found);
                txt = txt.Substring(found + sign.Length);
            }
            else
            {
                ntxt = txt;
                txt = "";
            }
            txt = txt.Trim();
            return ntxt.Trim();
        }

        #endregion

        #region Label functions

        /// <summary>
        /// A missing or empty resource falls back to defvalue, and a literal backslash-n pair
        /// becomes a real line break. When doxmltagging is set, double quotes become &amp;quot;.
        /// </summary>
        internal static string GetLabel(CyleNor.PacResource resource, string scope, string entryname, string defvalue, string filldata, bool doxmltagging)
        {
            string resource_text = "";
            int fillcounter = 1;

            resource_text = resource.GetResourceLabel(scope, entryname);
            if (resource_text == null)
            {
                resource_text = defvalue;
            }
            else if (resource_text == "")
            {
                resource_text = defvalue;
            }
            resource_text = resource_text.Replace("\\n", "\n");
            if (doxmltagging)
            {
                resource_text = resource_text.Replace("\"", "&quot;");
            }

            // Each "|"-separated piece replaces the next numbered placeholder: filldata "x|y" puts
            // x into %s1 and y into %s2.
            while (filldata != "")
            {
                resource_text = resource_text.Replace("%s" + fillcounter, NextString(ref filldata, "|"));
                fillcounter++;
            }


            return resource_text;
        }

        internal static string GetLabel(CyleNor.PacResource resource, string entryname, string defvalue, bool doxmltagging)
        {
            string resource_text = "";

            resource_text = resource.GetResourceLabel(entryname);
            if (resource_text == null)
            {
                resource_text = defvalue;
            }
            else if (resource_text == "")
            {
                resource_text = defvalue;
            }
            resource_text = resource_text.Replace("\\n", "\n");
            if (doxmltagging)
            {
                resource_text = resource_text.Replace("\"", "&quot;");
            }
            return resource_text;
        }

        /// <summary>
        /// The fallback wraps the key in '#' so that a missing resource entry shows up as its key.
        /// </summary>
        internal static string GetLabel(CyleNor.PacResource resource, string menustr)
        {
            return GetLabel(resource, menustr, "#" + menustr + "#", true);
        }

        /// <summary>
        /// Looks up the text in the DTM's resources, fills %s1, %s2 and so on from filldata as
        /// GetLabel does, and raises it as an error message through the DTM's events.
        /// </summary>
        internal static void ShowErrorMessage(CyleNor.CWBaseDTM dtm, string entryname, string filldata)
        {
            string resource_text = GetLabel(dtm.Resource, entryname, "#" + entryname + "#", false);
            int fillcounter = 1;

            while (filldata != "")
            {
                resource_text = resource_text.Replace("%s" + fillcounter, NextString(ref filldata, "|"));
                fillcounter++;
            }

            dtm.Events.OnErrorMessage(resource_text);
        }

        #endregion


        #region XML functions

        /// <summary>
        /// The default applies only when the attribute is absent; an attribute that is present but
        /// empty returns an empty string.
        /// </summary>
        internal static string GetXmlAttributeValue(XmlElement xmlelement, string attributeName, string defaultvalue)
        {
            string rstval = defaultvalue;
            if (xmlelement.HasAttribute(attributeName))
            {
                rstval = xmlelement.Attributes[attributeName].Value;
            }
            return rstval;
        }

        internal static string GetXmlAttributeValue(XmlElement xmlelement, string attributeName)
        {
            return GetXmlAttributeValue(xmlelement, attributeName, string.Empty);
        }

        /// <summary>
        /// Expects the first eight characters as four year digits, two month digits and two day
        /// digits; text that is too short or not a valid date leaves the default.
        /// </summary>
        internal static DateTime GetXmlAttributeValue(XmlElement xmlelement, string attributeName, DateTime defaultvalue)
        {
            DateTime rstval = defaultvalue; ;
            if (xmlelement.HasAttribute(attributeName))
            {
                string val = xmlelement.Attributes[attributeName].Value;
                try
                {
                    rstval = new DateTime(Convert.ToInt16(val.Substring(0, 4)), Convert.ToInt16(val.Substring(4, 2)), Convert.ToInt16(val.Substring(6, 2)));
                }
                catch { }
            }
            return rstval;
        }

        #endregion
    }
}
