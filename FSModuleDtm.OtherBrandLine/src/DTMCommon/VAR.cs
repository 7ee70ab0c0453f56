using System;

using CWBaseDefinitions;
using CyleNor;

namespace DTMCommon
{
    /// <summary>
    /// VAR: Constants for VariableServer
    /// </summary>
    enum VAR : int
    {
        /// <summary>
        /// Numbering starts at 1 and the members after it follow in order, so Address is 8 and
        /// Tagname is 9; inserting a member shifts every later value.
        /// </summary>
        DeviceName = 1,     // only for defaultconfig
        MenuAbout,
        Manufacturer,
        Version,
        InstallPath,
        Copyright,
        MenuParameter,
        Address,
        Tagname
    }
}
