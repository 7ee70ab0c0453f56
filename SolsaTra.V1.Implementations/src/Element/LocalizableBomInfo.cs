using FSResourceManagement;

namespace SolsaTra.V1.Implementations.Element
{
    /// <summary>The part-list data of a module type, its texts as ids of a resource package.</summary>
    public class LocalizableBomInfo
    {
        public string DescriptionResourceId { get; set; }
        public string ManufacturerResourceId { get; set; }
        public string PartNumberResourceId { get; set; }
        public int PieceCount { get; set; }
        public FSResourcePackage ResourcePackage { get; set; }
    }
}
