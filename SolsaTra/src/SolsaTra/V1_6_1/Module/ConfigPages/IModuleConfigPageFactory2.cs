/*
 * Extends IModuleConfigPageFactory with a method that builds config pages for a connection
 * endpoint, given both the original sub-element and a cloned one.
 */
using System.Collections.Generic;
using SolsaTra.V1.Element;
using SolsaTra.V1.Module.ConfigPages;
using SolsaTra.V1.Module.ConnectableModule;

namespace SolsaTra.V1_6_1.Module.ConfigPages
{
    public interface IModuleConfigPageFactory2 : IModuleConfigPageFactory
    {
        IEnumerable<IConfigPage> CreateConfigPages(ConnectionEndpoint endpoint,
        ISubElement originalSubElement, ISubElement clonedSubElement);   
    }
}
