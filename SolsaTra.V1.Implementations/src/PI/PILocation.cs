/*
 * An immutable location under which bytes are shown: its title, its image and a kind string (see
 * PILocationKind), all set once in the constructor.
 */
using SolsaTra.V1.Misc;
using SolsaTra.V1.PI;

namespace SolsaTra.V1.Implementations.PI
{
    public class PILocation : IPILocation
    {
        public PILocation(string title, IImageAccess image, string kind)
        {
            Title = title;
            Image = image;
            Kind = kind;
        }

        public string Title { get; private set; }
        public IImageAccess Image { get; private set; }
        public string Kind { get; private set; }
    }
}
