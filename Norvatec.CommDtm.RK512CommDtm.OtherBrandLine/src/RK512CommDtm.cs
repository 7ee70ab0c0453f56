/*
 * Declares two internal enumerations: VAR gives seven named settings the fixed numbers one to
 * seven, and FlexiLinkChannelState lists an idle state and two in-progress operations.
 */
using ConfigStorage;
using CWBaseDefinitions;
using CyleNor;
using CWGenericDiag;
using MessageMng;

using Norvatec.RK512CommServer;
using Norvatec.RK512CommServer.Common;


namespace Norvatec.CommDtm.RK512CommDtm
{
  enum VAR
  {
    DeviceName = 1,
    MenuScan = 2,
    Tagname = 3,
    SerialPort = 4,
    LastBaudrate = 5,
    AuxBaudrate = 6,
    ServerConfiguration = 7,
  }
  enum FlexiLinkChannelState
  {
    None,
    ScanInProcess,
    AddChildInProcess,
  }			
}
