/*
 * Module type that returns its attached elements, given the available element templates.
 */
using System.Collections.Generic;
using SolsaTra.V1.Element;
using SolsaTra.V1.Module.ModuleType;

namespace SolsaTra.V1_6_2.Module
{
    public interface IModuleTypeWithAttachedElements : IModuleType
    {
        IEnumerable<IElement> GetAttachedElements(IEnumerable<IElement> availableElementTemplates);
    }
}
