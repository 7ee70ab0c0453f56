using SolsaTra.V1.Station.FlexiLink;

namespace SolsaTra.V1.Dtm
{
    /// <summary>
    /// letter is nullable, so InitStation must handle a station that has no FlexiLink letter.
    /// </summary>
    public interface IHeadDtm
    {
        /// <summary>
        /// This instance holds a reference to the Station-DTM that's underneath the head.
        /// </summary>
        Station.Fdt.IStation Station { get; }

        /// <summary>
        /// This method will be called directly after your dtm has been added to the station-structure.
        /// 
        /// Do any initialization work here, e.g. to derive information from the station dtm, etc.
        /// </summary>
        void InitStation(string scanXmlParameter, FlexiLinkLetter? letter, IFlexiLinkOperations flexiLinkOperations);

        void SetNextConnectIsPartOfScan(bool connectForScan);
    }
}
