/*
 * Reads a label from a PAC resource, substitutes a default when the entry is null or empty, and
 * can escape double quotes as &quot; for use in XML.
 */
using System;
using System.Runtime.InteropServices;

namespace FSModuleDtm
{
  /// <summary>
  /// Helper functions for reading labels from the resources.
  /// </summary>
  [ComVisible(false)]
  public class DTMUtilFunctions
  {
    internal static string GetLabel(CyleNor.PacResource resource, string entryname, string defvalue, bool doxmltagging)
    {
      string result = "";
      result = resource.GetResourceLabel(entryname);
      if (result == null)
        result = defvalue;
      else if (result == "")
        result = defvalue;
      // The escaping also applies to the default value.
      if (doxmltagging)
        result = result.Replace("\"", "&quot;");
      return result;
    }

    internal static string GetLabel(CyleNor.PacResource resource, string menustr)
    {
      // The default wraps the entry name in # signs, so a missing "Tag" entry returns "#Tag#".
      return GetLabel(resource, menustr, "#" + menustr + "#", true);
    }
  }
}
