/*
 * Extends IFlexiLoopXT to return FlexiLoopConnectInfo for a given FlexiLoop element.
 */
using SolsaTra.V1.Element;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1_6_1.Module.FlexiLoop;

namespace SolsaTra.V1_6_2.Module.FlexiLoop
{
    public interface IFlexiLoopXT2 : IFlexiLoopXT
    {
        FlexiLoopConnectInfo GetInfoAboutFlexiLoopElement(IElement flexiLoopElement);
    }
}
