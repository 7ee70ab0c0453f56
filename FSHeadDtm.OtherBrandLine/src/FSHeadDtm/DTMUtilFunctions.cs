namespace FSHeadDtm
{
    #region USING

    using CyleNor;
    using System;
    using System.Runtime.InteropServices;

    #endregion


    #region CLASS

    /// <summary>
    /// This class contains functions with general interest.
    /// </summary>
    [ComVisible(false)]
    public class DTMUtilFunctions
    {
        #region Static

        /// <summary>
        /// Returns the resource label of the entry, or the default value if the resource has none.
        /// </summary>
        internal static string GetLabel(PacResource resource, string entryname, string defvalue, bool doxmltagging)
        {
            // A null or empty resource label falls back to defvalue. If defvalue is also null and
            // doxmltagging is set, Replace throws.
            string label = "";

            label = resource.GetResourceLabel(entryname);

            // first try, use label from resource manager
            if (null == label)
            {
                // second try, use default value from call

                label = defvalue;
            }
            else
            if (label == "")
            {
                // empty label, use default value from call

                label = defvalue;
            }

            // Lastly check for xml tagging and do tagging process if needed
            if (doxmltagging == true)
            {
                // Only double quotes are escaped, so the label can sit inside a quoted XML
                // attribute; other XML characters are left as they are.
                label = label.Replace("\"", "&quot;");
            }

            return label;
        }

        /// <summary>
        /// Returns the resource label of the entry, or "#entry#" if the resource has none.
        /// </summary>
        internal static string GetLabel(PacResource resource, string menustr)
        {
            // The entry name in hashes is the fallback, so a missing resource stays visible in the
            // UI, for example "#Menu#".
            return GetLabel(resource, menustr, "#" + menustr + "#", true);
        }

        #endregion

    }
    #endregion
}
