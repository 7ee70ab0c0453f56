/*
 * Declares the delegate signature that turns a GenericNode into a TnmItem.
 */
namespace Norvatec.SyteVo.FSTagNameManager.BL
{
    internal delegate TnmItem CreateUIItem(GenericNode node);
}
