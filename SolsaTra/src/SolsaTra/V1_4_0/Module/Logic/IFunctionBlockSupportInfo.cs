/*
 * Answers, for a function block identifier, whether it is supported, using a three-state result
 * where Unknown differs from NotSupported.
 */
namespace SolsaTra.V1_4_0.Module.Logic
{
    public enum FBSupport
    {
        Unknown,
        NotSupported,
        Supported
    }

    public interface IFunctionBlockSupportInfo
    {
        FBSupport IsFBSupported(FBIdentifier fb);
    }
}
