/*
 * Converts between ASCII text and byte buffers, turns objects into int or float with zero on any
 * failure, and formats floats with two or one decimal digits. NextString cuts the leading token
 * off a delimited string. ToUltraFloat uses it to parse numbers, and the label code uses it to
 * fill %s1, %s2 and so on from a "|"-separated list. GetLabel fetches a resource label, falls back
 * to a default and can escape quotes for XML; ShowErrorMessage builds on it to raise an error
 * event.
 */
using System;
using System.Text;

namespace DTMCommon {
  internal class CToolFunctions {
    public static byte[] StringToByte(string data) {
      return System.Text.Encoding.ASCII.GetBytes(data);
    }

    public static string ByteToString(byte[] data) {
      string result = "";
      if (data != null) {
        result = System.Text.Encoding.ASCII.GetString(data);
        // Cutting at the first NUL means a zero-padded buffer yields only the text before the
        // padding.
        int idx = result.IndexOf("\0");
        if (idx >= 0) result = result.Substring(0, idx);
      }
      return result;
    }

    /// <summary>
    /// Any conversion failure, such as overflow or unparsable text, is swallowed and gives 0.
    /// </summary>
    internal static int ToInt(object data) {
      int result = 0;
      try {
        result = System.Convert.ToInt32(data);
      } catch {
        result = 0;
      }
      return result;
    }

    internal static float ToFloat(object data) {
      float result = (float)0.0;
      try {
        result = System.Convert.ToSingle(data);
      } catch {
        result = 0;
      }
      return result;
    }

    /// <summary>
    /// Keeps at most two fraction digits without rounding: "3.456" gives 3 + 45/100 = 3.45, and
    /// "3.5" is padded to "50", giving 3.5.
    /// </summary>
    internal static float ToUltraFloat(string data) {
      float result = (float)0.0;
      int normNum = 0;
      int subFloatPart = 0;
      try {
        normNum = ToInt(NextString(ref data, "."));
        if (data != "") {
          if (data.Length > 1) data = data.Substring(0, 2);
          else data += "0";
          subFloatPart = ToInt(data);
        }
        result = (float)normNum + (float)subFloatPart / (float)100.0;
      } catch {
        result = (float)0.0;
      }
      return result;
    }

    internal static string FloatToUltraString(float data) {
      string result = "";
      int floatPart = 0;
      int subFloatPart = 0;
      try {
        // Rounding to whole hundredths before the split means 1.07f becomes 107, so floatPart is 1
        // and subFloatPart is 7 ("07").
        long hundredths = (long)Math.Round((double)data * 100);
        floatPart = (int)(hundredths / 100);
        subFloatPart = (int)(hundredths % 100);
        result = subFloatPart.ToString("00").Trim();
        if (result.Length > 1) result = result.Substring(0, 2);
        // A zero fraction is dropped, so 3.0 formats as "3" while 2.5 formats as "2.50".
        if (ToInt(result) == 0) result = ""; else result = "." + result;
        result = floatPart.ToString() + result;
      } catch {
        result = "";
      }
      return result;
    }

    internal static string FloatToUltraFailureAmpString(float data) {
      string result = "";
      int floatPart = 0;
      int subFloatPart = 0;
      try {
        long hundredths = (long)Math.Round((double)data * 100);
        floatPart = (int)(hundredths / 100);
        subFloatPart = (int)(hundredths % 100);
        result = subFloatPart.ToString("00").Trim();
        // Keeps only the tenths digit, so 1.27 (fraction "27") formats as "1.2" and 4.0 as "4.0".
        result = result.Substring(0, 1);
        result = "." + result;
        result = floatPart.ToString() + result;
      } catch {
        result = "";
      }
      return result;
    }

    /// <summary>
    /// Returns the trimmed text before the first sign and leaves the trimmed rest in txt; "a | b|c"
    /// with "|" returns "a" and leaves "b|c". Without a sign it returns everything and empties txt,
    /// which ends the callers' loops.
    /// </summary>
    internal static string NextString(ref string txt, string sign) {
      int idx;
      string result = "";
      idx = txt.IndexOf(sign);
      if (idx >= 0) {
        result = txt.Substring(0, idx);
        txt = txt.Substring(idx + sign.Length);
      } else {
        result = txt;
        txt = "";
      }
      txt = txt.Trim();
      return result.Trim();
    }


    internal static string GetLabel(CyleNor.PacResource resource, string scope, string entryname, string defvalue, string filldata, bool doxmltagging) {
      string result = "";
      int idx = 1;
      result = resource.GetResourceLabel(scope, entryname);
      if (result == null)
        result = defvalue;
      else if (result == "")
        result = defvalue;

      // Turns the two-character sequence backslash-n into a real newline.
      result = result.Replace("\\n", "\n"); // Needed for network scan
      if (doxmltagging) {
        result = result.Replace("\"", "&quot;");
      }
        // Pieces replace %s1, %s2 and so on in order; "COM1|5" puts "COM1" in %s1 and "5" in %s2,
        // and any placeholders beyond the pieces stay as they are.
        while (filldata != "") {
          result = result.Replace("%s" + idx.ToString(), NextString(ref filldata, "|"));
          idx++;
        }
      return result;
    }

    internal static string GetLabel(CyleNor.PacResource resource, string entryname, string defvalue, bool doxmltagging) {
      string result = "";
      result = resource.GetResourceLabel(entryname);
      if (result == null)
        result = defvalue;
      else if (result == "")
        result = defvalue;
      result = result.Replace("\\n", "\n"); // Needed for network scan
      if (doxmltagging)
        result = result.Replace("\"", "&quot;");
      return result;
    }

    internal static string GetLabel(CyleNor.PacResource resource, string menustr) {
      // A missing label shows as its key in hash marks, such as "#Save#", with quotes escaped.
      return GetLabel(resource, menustr, "#" + menustr + "#", true);
    }

    internal static void ShowErrorMessage(CyleNor.CWBaseDTM dtm, string entryname, string filldata) {
      // Quotes stay unescaped here, and the placeholders are filled as in GetLabel before the text
      // goes to the error event.
      string message = GetLabel(dtm.Resource, entryname, "#" + entryname + "#", false);
      int idx = 1;
      while (filldata != "") {
        message = message.Replace("%s" + idx.ToString(), NextString(ref filldata, "|"));
        idx++;
      }
      dtm.Events.OnErrorMessage(message);
    }
  }
}
