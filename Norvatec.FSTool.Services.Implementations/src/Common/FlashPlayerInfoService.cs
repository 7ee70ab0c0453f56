/*
 * Reads the installed Flash Player version from the local machine registry once, in the
 * constructor, and serves it afterwards from currentVersion. Only the major and minor parts are
 * kept, as a double. When the key or value is missing, or parsing fails, the field keeps its
 * default 0 and IsFlashPlayerAvailable reports false.
 */
using System;
using System.Globalization;
using Microsoft.Win32;
using log4net;
using Norvatec.FSTool.Services.Interfaces;

namespace Norvatec.FSTool.Services.Implementations.Common
{
    public class FlashPlayerInfoService : IFlashPlayerInfoService
    {
        #region Private fields
        private ILog logger;
        private double currentVersion;
        #endregion

        #region Ctor
        public FlashPlayerInfoService()
        {
            logger = LogManager.GetLogger(typeof(FlashPlayerInfoService));
            try
            {                
                GenerateFlashPlayerVersion();
                // Also logged when nothing was found, in which case the version shown is 0.
                logger.DebugFormat("FlashPlayer version '{0}' was retrieved from registry", currentVersion);
            }
            catch (Exception ex)
            {
                // Registry errors are only logged, and the instance is still created with version
                // 0.
                logger.Error("Access to registry to retrieve flashplayer version failed", ex);
            }
        }
        #endregion

        #region IFlashPlayerInfoService implementation
        public double GetFlashPlayerVersion()
        {
            return currentVersion;
        }       

        public bool IsFlashPlayerAvailable
        {
            get { return currentVersion > 0; }
        }
        #endregion

        #region Private methods
        private void GenerateFlashPlayerVersion()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"Software\Macromedia\FlashPlayer"))
            if (key != null)
            {
                var data = key.GetValue("CurrentVersion") as string;
                if (!string.IsNullOrEmpty(data))
                {
                    //The version number is separated by commas and includes the major and minor version numbers 
                    //and the subsequent point release number (for example, "9,0,28,0").
                    string[] splittedValues = data.Split(',');
                    if (splittedValues.Length >= 2)
                    {
                        // Joins the first two comma-separated parts with a dot, so "9,0,28,0"
                        // becomes "9.0" and parses to 9.0, and "10,3,181,14" gives 10.3.
                        var text = string.Join(".", splittedValues, 0, 2);
                        double version;
                        // Invariant culture keeps the dot as the decimal separator whatever the
                        // user's locale.
                        var sucessfull = double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out version);
                        if (sucessfull)
                        {
                            currentVersion = version;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
