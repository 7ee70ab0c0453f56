/*
 * Runs the gateway's plausibility check. It builds a report chapter titled with the module
 * address, and CheckRoutingsForPlausibility adds its findings to it. A true return from that call
 * marks the result invalid. Only an invalid result is added to the returned collection, so a valid
 * configuration yields an empty collection. The class owns an ImageResourceHelper, which is
 * released in Dispose.
 */
using System;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.PlausibilityCheck;
using SolsaTra.V1_9_0.Module.ModuleVariant;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSModule.Gateway.Common.Configuration;
using Norvatec.SyteVo.FSModule.Gccl.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Gccl.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSModule.Gccl.Properties;

namespace Norvatec.SyteVo.FSModule.Gccl.PlausibilityCheck
{
    internal sealed class GcclPlausibilityCheck : GWPlausibilityCheck, IDisposable
    {
        private readonly ImageResourceHelper _images = new ImageResourceHelper();
        /// <summary>
        /// Backing field for the injected WorkItem.
        /// </summary>
        private WorkItem _wi;

        #region Service Dependency Properties
        [ServiceDependency]
        public WorkItem WI
        {
            get { return _wi; }
            set { _wi = value; }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Releases the image helper.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if(disposing)
            {
                _images.Dispose();
            }
        }
        #endregion

        public override PlausibilityResultCollection CheckPlausibility(PlausibilityOptions options)
        {
             var results = new PlausibilityResultCollection();

            var gatewaySettings = CheckGatewayPlausibility();

            // A valid result is dropped, not added, so callers see findings only when something is
            // invalid.
            if(gatewaySettings != null && gatewaySettings.State == PlausibilityState.Invalid)
            {
                results.Add(gatewaySettings);
            }

            return results;
        }

        private PlausibilityResult CheckGatewayPlausibility()
        {
            bool isInvalid;
            // Object-initializer assignments run in order, so ReportXml is computed, and isInvalid
            // set, before State reads it.
            PlausibilityResult result = new PlausibilityResult
            {
                ReportXml = CheckConfiguration(out isInvalid),
                State = isInvalid? PlausibilityState.Invalid : PlausibilityState.Valid
            };

            return result;
        }

        private string CheckConfiguration(out bool isInvalid)
        {
            // Starts as valid and turns invalid only if the routing check reports a problem.
            isInvalid = false;
            var chapter = new FSReporting.Infrastructure.Chapter();
            chapter.ChapterTitle = Misc.Utils.StringHelper.Format(
                ResourceHelper.cl1Reporting_GatewayPlausibilityConfiguration,
                Gateway.ModuleAddress);

            if(CheckRoutingsForPlausibility(chapter))
                isInvalid = true;

            // The generated chapter text becomes the result's ReportXml.
            return chapter.Generate();
        }
    }
}
