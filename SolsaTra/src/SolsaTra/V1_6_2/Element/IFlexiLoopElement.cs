/*
 * Element with a loop address and separate safety and standard input sub-elements.
 */
using SolsaTra.V1.Element;

namespace SolsaTra.V1_6_2.Element
{
    public interface IFlexiLoopElement : IElement
    {
        int LoopAddress { get; }
        ISubElement SafetyInput { get; }
        ISubElement StandardInput { get; }
    }
}
