using SolsaTra.V1.Element;using SolsaTra.V1.Module.Configuration;using SolsaTra.V1.Module.Module;using SolsaTra.V1.Module.Online;using SolsaTra.V1.Module.Versions;using SolsaTra.V1.Report;using SolsaTra.V1.Station.Cml;using SolsaTra.V1.Station.Configuration;
using System;

namespace SolsaTra.V1.Module.Head{public interface IHeadModule:IModule,IObjectWithBomInfo,IDisposable,IModuleConfiguration<HeadModuleConfigurationData>
{IHeadCmlOperations CmlOperations
{get;}FirmwareVersion DmlFirmwareVersion{get;}IDataRecorder DataRecorder{get;}bool SupportsDataRecorder{get;}int EfiAddress{get;}ILogicEditor LogicEditor{get;}IHeadOnlineOperations OnlineOperations{get;}void PrepareDownload(PrepareDownloadContext context
);void DropVerifyFlag();}}
