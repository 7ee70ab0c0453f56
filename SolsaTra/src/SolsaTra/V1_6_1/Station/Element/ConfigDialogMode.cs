/*
 * Config dialog modes: normal, read-only, or read-only with the tag name still editable.
 */
namespace SolsaTra.V1_6_1.Station.Element
{
    public enum ConfigDialogMode
    {
        Normal,
        ReadOnly,
        ReadOnlyButTagNameEditable,
    }
}
