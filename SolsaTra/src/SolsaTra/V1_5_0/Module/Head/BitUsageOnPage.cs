/*
 * Records where a PI bit is used: the bit id, a page name and an FB description, all as settable
 * properties.
 */
namespace SolsaTra.V1_5_0.Module.Head
{
    public class BitUsageOnPage
    {
        public int PIBitId { get; set; }
        public string Page { get; set; }
        public string FBDescription { get; set; }

        public override string ToString()
        {
            return "Usage for PI bit " + PIBitId;
        }
    }
}
