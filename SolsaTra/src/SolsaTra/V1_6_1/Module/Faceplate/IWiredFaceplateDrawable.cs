/*
 * Contract for objects that draw a wire described by DrawWireParams.
 */
namespace SolsaTra.V1_6_1.Module.Faceplate
{
    public interface IWiredFaceplateDrawable
    {
        void DrawWire(DrawWireParams drawWireParams);
    }
}
