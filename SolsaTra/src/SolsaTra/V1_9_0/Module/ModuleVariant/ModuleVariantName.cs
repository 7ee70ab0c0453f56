/*
 * Holds the name string of the standard module variant.
 */
namespace SolsaTra.V1_9_0.Module.ModuleVariant
{
    public static class ModuleVariantName
    {
        public const string Standard = "Standard";
    }
}
