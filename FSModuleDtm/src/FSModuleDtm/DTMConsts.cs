using System;
using System.Runtime.InteropServices;

namespace FSModuleDtm
{
  /// <summary>
  /// This class contains all constants that are not meant to change within the source code.
  /// </summary>
  /// <remarks>
  /// Please use constants instead of "miracle" numbers and strings.
  /// </remarks>
  [ComVisible(false)]
  internal class DTMConsts
  {
    /// <summary>
    /// The CDEVDTM_VERSION String
    /// </summary>
    public const string CDEVDTM_VERSION = "1.1.0";
    /// <summary>
    /// A revision consists of a sequential number.
    /// This number is used to set up the device as a whole  together with the version number.
    /// </summary>
    public const string CDEVDTM_REVISION = "12";
    /// <summary> 
    /// The version of the DTM.
    /// Please choose the version numbering scheme to suit your needs.
    /// </summary>
    public const string CDEV_VERSION = CDEVDTM_VERSION + "." + CDEVDTM_REVISION;

    /// <summary> 
    /// The CHART MANUFACTURER_ID.
    /// 
    /// </summary>
    public const byte CHART_MANUFACTURER_ID = 0;
    /// <summary>
    /// The CHART DEVICE_ID.
    /// 
    /// </summary>
    public const byte CHART_DEVICE_ID = 0;
    /// <summary>
    /// The Copyright String.
    /// 
    /// </summary>
    public const string CDEV_COPYRIGHT = "(C) 2008 Melvirix";
    /// <summary>
    /// The company  name the developer is working for.
    /// 
    /// </summary>
    public const string CDEV_COMPANY = "Melvirix";

    /// <summary>
    /// The ClassID
    /// 
    /// </summary>
    public const string CCLASSID = "DB9DB1E4-5A2B-45c7-9CB7-EFF903F11BDF";
    /// <summary>
    /// The ProgID
    /// 
    /// </summary>
    public const string CPROGID = "QuaviTia";
    public static readonly DateTime CDEV_DATE = new DateTime(2008, 2, 18);
  }
}
