/*
 * Keeps the gateway's process-image group in step with the gateway. On build-up it creates a group
 * of input bytes followed by direct output bytes, sets their bit availabilities and registers the
 * group, all inside one change transaction. On tear-down it unregisters the group. When the module
 * address changes, the sort index follows it. If the input source type no longer matches the one
 * the bytes were made with, the group is unregistered and rebuilt.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Norvatec.SyteVo.FSModule.G485Module.Module;
using Norvatec.SyteVo.FSModule.Gateway.Common.PI.Provider.DirectOut;
using Norvatec.SyteVo.FSModule.Gateway.Common.PI.Provider.InputObjectsOfGateway;
using SolsaTra.V1.Implementations.PI;
using SolsaTra.V1.PI;
using SolsaTra.V1.Station.PI;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.PI
{
    /// <summary>
    /// The gateway's group in the station's process image: its input bytes and its direct output bytes.
    /// When the gateway moves to the other slot the group is made anew in that slot's areas.
    /// </summary>
    public class GWProcessImage : IBuilderAware
    {
        /// <summary>
        /// The group currently registered. A rebuild replaces it.
        /// </summary>
        private PIGroup _group;

        [ServiceDependency]
        public IProcessImageEvents ProcessImageEvents { get; set; }

        [ServiceDependency]
        public IProcessImageExtensions ProcessImageExtensions { get; set; }

        [ServiceDependency]
        public G485BackplaneModule Gateway { get; set; }

        [ServiceDependency]
        public InputObjectOfGatewayByteProvider InputBytes { get; set; }

        [ServiceDependency]
        public InputObjectOfGatewayBitProvider InputBits { get; set; }

        [ServiceDependency]
        public DirectOutByteProvider DirectOutBytes { get; set; }

        [ServiceDependency]
        public DirectOutBitProvider DirectOutBits { get; set; }

        public void OnBuiltUp(string id)
        {
            CreateGroup();
            Gateway.ModuleAddressChanged += Gateway_ModuleAddressChanged;
        }

        public void OnTearingDown()
        {
            Gateway.ModuleAddressChanged -= Gateway_ModuleAddressChanged;
            ProcessImageExtensions.UnregisterExtension(_group);
        }

        private void CreateGroup()
        {
            // The transaction ends when the using block exits, even if an exception is thrown.
            using (ProcessImageEvents.BeginChangeTransaction())
            {
                _group = new PIGroup(ProcessImageEvents, Gateway)
                {
                    Title = Gateway.UIInfo.Title,
                    Image = Gateway.UIInfo.PIImage,
                    SortIndex = Gateway.ModuleAddress,
                    CanEditTagName = true
                };
                // Bytes must exist before they are added to the group, and the bit updates below
                // read these same Bytes lists.
                InputBytes.CreateBytes();
                DirectOutBytes.CreateBytes();
                // The group lists input bytes first, then direct output bytes.
                _group.Bytes.AddRange(InputBytes.Bytes);
                _group.Bytes.AddRange(DirectOutBytes.Bytes);
                InputBits.UpdateBitAvailabilities();
                DirectOutBits.UpdateBitAvailabilities();
                ProcessImageExtensions.RegisterExtension(_group);
            }
        }

        private void Gateway_ModuleAddressChanged(object sender, EventArgs e)
        {
            // The sort index is updated even when no rebuild follows.
            _group.SortIndex = Gateway.ModuleAddress;
            // Compares against the first input byte, so at least one input byte must exist. An
            // address change that keeps the source type only re-sorts the group.
            if (InputBytes.Bytes[0].Location.SourceType != Gateway.InputSourceType)
            {
                // The old group is unregistered before CreateGroup registers the new one.
                ProcessImageExtensions.UnregisterExtension(_group);
                CreateGroup();
            }
        }
    }
}
