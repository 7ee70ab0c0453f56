/*
 * Looks up a label in a PacResource, falls back to a default when the entry is null or empty, and
 * optionally escapes double quotes for XML.
 */
using System;


namespace Norvatec.CommDtm.RK512CommDtm
{
    /// <summary>
    /// Summary description for DTMUtilFunctions.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DTMUtilFunctions
    {
        internal static string GetLabel(CyleNor.PacResource resource, string entryname, string defvalue, bool doxmltagging)
        {
            string label = "";
            label = resource.GetResourceLabel(entryname);
            if (label == null)
            {
                label = defvalue;
            }
            else if (label == "")
            {
                label = defvalue;
            }
            if (doxmltagging)
            {
                // Only double quotes are replaced, each with &quot;.
                label = label.Replace("\"", "&quot;");
            }
            return label;
        }

        internal static string GetLabel(CyleNor.PacResource resource, string menustr)
        {
            // The default wraps the entry name in hashes, so a missing "Connect" entry yields
            // "#Connect#"; quote escaping is always on in this overload.
            return GetLabel(resource, menustr, "#" + menustr + "#", true);
        }
    }
}
