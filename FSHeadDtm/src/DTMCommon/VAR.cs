/*
 * Names the device and station values the DTM works with as int-backed identifiers numbered 1 to
 * 15, so no member equals the default value 0.
 */
using System;


namespace DTMCommon
{
    enum VAR : int
    {
        DeviceName = 1,
        MenuAbout = 2,
        Manufacturer = 3,
        Version = 4,
        InstallPath = 5,
        Copyright = 6,
        MenuParameter = 7,
        Address = 8,
        Tagname = 9,
        ChangeIndicator = 10,
        HeadDeviceName = 11,
        CDSCommunicationParentType = 12,
        MenuScan = 13,
        DeviceSpecificData = 14,
        StationVersionInformation = 15
    }
}
