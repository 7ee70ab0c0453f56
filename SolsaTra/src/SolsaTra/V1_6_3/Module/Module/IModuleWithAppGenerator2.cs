/*
 * Extends IModuleWithAppGenerator to list the LogicEditorPage entries for a given ISubElement.
 */
using System.Collections.Generic;
using SolsaTra.V1.Element;
using SolsaTra.V1_6_1.Module.Head;
using SolsaTra.V1_6_1.Module.Module;

namespace SolsaTra.V1_6_3.Module.Module
{
    public interface IModuleWithAppGenerator2 : IModuleWithAppGenerator
    {
        IList<LogicEditorPage> GetPagesWhereBitIsPlaced(ISubElement subElement);
    }
}
