using SolsaTra.V1.PI;
using SolsaTra.V1.Module.Module;

namespace SolsaTra.V1.Station.PI
{
    /// <summary>
    /// Extensions of process image groups from logic view are Services. They
    /// must provide the IModuleInstance interface. Even if a service does not
    /// provide process image groups itself, it can obtain them by adding an
    /// extension to the SolsaTra.V1.Service.Process image.IProcessImageExtensions
    /// interface.
    /// If a service provides process image groups, it must also provide the
    /// interface IProcessImageGroup.
    /// Connectable as well as chainable elements are also Modules. If they do not
    /// provide process image groups itself, but input or output objects that provide
    /// the process images, they can also register extensions.
    /// </summary>
    public interface IProcessImageExtensions
    {
        /// <summary>
        /// Registers an extension that might provide process image groups.
        /// The IModuleInstance interface is provided mandatory.
        /// If an extension provides IProcessImageGroup, it will be appended to the
        /// process image of the extended module.
        /// IProcessImageGroups may also be access by calling ExtensionInterface&lt;IProcessImageGroup>.
        /// </summary>
        /// <param name="extension"></param>
        void RegisterExtension(object extension);

        /// <summary>
        /// Unregisters an extension that might provide process image groups.
        /// </summary>
        /// <param name="extension"></param>
        void UnregisterExtension(object extension);
    }
}
