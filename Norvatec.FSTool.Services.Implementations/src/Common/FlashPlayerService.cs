/*
 * Creates a Flash ActiveX wrapper control by reflection, places it in a host control and starts
 * playback of a local file. The interop assembly is loaded from the executing assembly's folder.
 * The player is driven through reflected Stop, Movie and Play members, so no compile-time
 * reference to the wrapper types is needed. Any failure is logged and returned as null, and the
 * host is left without the new control.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Norvatec.FSTool.Services.Interfaces;

namespace Norvatec.FSTool.Services.Implementations.Common
{
    public class FlashPlayerService: IFlashPlayerService
    {
        #region Private fields
        private ILog _logger;
        #endregion

        #region Ctor
        public FlashPlayerService()
        {
            _logger = LogManager.GetLogger(typeof(FlashPlayerInfoService));
        }
        #endregion

        #region IFlashPlayerService implementation
        public Control PlayFlashFile(string path, Control flashHost)
        {
            // A missing file is not treated as an error; it returns null before any assembly is
            // loaded.
            if (!File.Exists(path))
            {
                _logger.Warn("Flashfile does not exist");
                return null;
            }
            Control flashControl;
            try
            {
                //load  dll from location of executing assembly (else we get an exception when file is loaded)!
                var currentPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                                               "AxInterop.ShockwaveFlashObjects.dll");
                var assemblyDll = Assembly.LoadFrom(currentPath);
                var instance =assemblyDll.CreateInstance("AxShockwaveFlashObjects.AxShockwaveFlash");
                // If CreateInstance finds no such type it returns null and the cast keeps null. An
                // object that is not a Control makes the cast throw, which the outer catch turns
                // into null.
                flashControl = (Control)instance;
                if (flashControl == null)
                {
                    return null;
                }
                // The control is attached to the host before any of its members are called.
                flashHost.Controls.Add(flashControl);
                try
                {
                   
                    //get type from instance
                    var type = instance.GetType();
                    //invoke Stop() and Movie property set and Play()
                    var stopMethod = type.GetMethod("Stop");
                    // If a member is missing on the type, GetMethod or GetProperty returns null
                    // and the next call throws, which leads to the removal below.
                    stopMethod.Invoke(instance, new object[] { });
                    var movieProperty = type.GetProperty("Movie");
                    movieProperty.SetValue(instance, path, new object[] { });
                    var playMethod = type.GetMethod("Play");
                    playMethod.Invoke(instance, new object[] { });
                   
                    _logger.DebugFormat("Flashfile '{0}' was played back",path);
                }
                catch (Exception)
                {
                    //remove control controls if an error occurs
                    flashHost.Controls.Remove(flashControl);
                    // Rethrowing after removal lets the outer catch log the error and return null.
                    throw;
                }               
            }
            catch(Exception ex)
            {
                _logger.Error(ex);
                return null;
            }
            return flashControl;
        }
        #endregion
    }
}
