/*
 * Reports whether FlexiLoop is supported and the count of FlexiLoop elements.
 */
namespace SolsaTra.V1_6_1.Module.FlexiLoop
{
    public interface IFlexiLoopXT
    {
        bool SupportsFlexiLoop { get; }
        int NumberOfFlexiLoopElements { get; }
    }
}
