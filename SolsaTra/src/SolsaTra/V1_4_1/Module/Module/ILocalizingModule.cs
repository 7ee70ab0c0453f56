/*
 * Lets a module be handed a new CultureInfo to apply.
 */
using System.Globalization;
using SolsaTra.V1.Module.Module;

namespace SolsaTra.V1_4_1.Module.Module
{
    public interface ILocalizingModule
    {
        void SetCulture(CultureInfo newCulture);
    }
}
