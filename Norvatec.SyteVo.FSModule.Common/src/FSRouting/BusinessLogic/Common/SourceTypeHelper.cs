namespace Norvatec.SyteVo.FSRouting.BusinessLogic.Common
{
    /// <summary>
    /// Classifies the source address ids of routing registers (values of SolsaTra.V1.PI.SourceType).
    /// </summary>
    public static class SourceTypeHelper
    {
        /// <summary>
        /// True for the input areas: visualization input (6), SDL1/SDL2 input status (8, 10), station bus
        /// status/safety/standard inputs (12, 14, 16), gateway 1/2 inputs on the extended bus (18, 20),
        /// its status inputs (22) and summarized status inputs (27).
        /// </summary>
        public static bool IsInputSourceType(int sourceType)
        {
            switch (sourceType)
            {
                case 6:
                case 8:
                case 10:
                case 12:
                case 14:
                case 16:
                case 18:
                case 20:
                case 22:
                case 27:
                    return true;
                default:
                    return false;
            }
        }
    }
}
