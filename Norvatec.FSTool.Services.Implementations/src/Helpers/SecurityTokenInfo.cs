/*
 * Declares the advapi32 import and the two enums needed to ask a Windows access token for its
 * elevation type.
 */
using System;
using System.Runtime.InteropServices;

namespace Norvatec.FSTool.Services.Implementations.Helpers
{
    /// <summary>
    /// advapi32 declarations used by SecurityInfoService to read a token's elevation type (Windows only).
    /// </summary>
    internal static class SecurityTokenInfo
    {
        internal enum TokenInformationClass
        {
            /// <summary>
            /// Passing this value asks GetTokenInformation for the elevation type.
            /// </summary>
            TokenElevationType = 18
        }

        internal enum TokenElevationType
        {
            TokenElevationTypeDefault = 1,
            /// <summary>
            /// Full and Limited take 2 and 3 by implicit numbering after Default = 1.
            /// </summary>
            TokenElevationTypeFull,
            TokenElevationTypeLimited
        }

        /// <summary>
        /// With SetLastError = true, Marshal.GetLastWin32Error gives the failure cause after a
        /// false return.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool GetTokenInformation(IntPtr tokenHandle, TokenInformationClass tokenInformationClass,
            IntPtr tokenInformation, int tokenInformationLength, out int returnLength);
    }
}
