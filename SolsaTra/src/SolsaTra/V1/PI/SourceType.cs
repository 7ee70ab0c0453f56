/*
 * Numbers the data areas that process image bytes are fetched by in GetBytes and that online bit
 * interest is registered for. Most members count up by one, but explicit values leave gaps at 7
 * and at 22 and 23.
 */
namespace SolsaTra.V1.PI
{
    public enum SourceType
    {
        NotUsed = 0,
        LocalApplicationDataAreaSection1,
        LocalApplicationDataAreaSection2,
        LocalApplicationDataAreaSection3,
        LocalApplicationDataAreaSection4,

        LocationStatusBits,
        VisualizationInputRIBlock,

        /// <summary>
        /// Set explicitly to 8, so value 7 is unused. The members that follow count on from here up
        /// to OutputObjectOfGateway2OnSbusPlus, which is 21.
        /// </summary>
        Sdl1InputStatusMessage = 8,
        Sdl1OutputStatusMessage,

        Sdl2InputStatusMessage,
        Sdl2OutputStatusMessage,

        EmergencyAndStatusInputBitsOfSbus1,
        EmergencyAndStatusInputBitsOfSbus2,

        SafetyInputObjectsOfSbus,
        SafetyOutputObjectsOfSbus,
        StandardInputObjectsOfSbus,
        StandardOutputObjectsOfSbus,

        InputObjectOfGateway1OnSbusPlus,
        OutputObjectOfGateway1OnSbusPlus,
        InputObjectOfGateway2OnSbusPlus,
        OutputObjectOfGateway2OnSbusPlus,

        /// <summary>
        /// Restarts at 24, leaving 22 and 23 unused. The list then runs up to TeachingProcess,
        /// which is 31.
        /// </summary>
        SystemStatus = 24,
        LogicIntermediateOutputs,

        Constant,

        SummarizedStatusBit,

        StatusInOut,

        EfiApi,

        CpuMarker,

        TeachingProcess,

        /// <summary>
        /// The CPU's alarm, measurement and evaluation bytes are sections of its local application data
        /// (the device's routing registers take 5-bit area codes).
        /// </summary>
        Alarms = LocalApplicationDataAreaSection1,
        /// <summary>
        /// Alarms, Measurement and Evaluation share the values 1, 2 and 3 with the first three
        /// sections. A switch cannot carry case labels for both names of one value, and ToString
        /// may print either name.
        /// </summary>
        Measurement = LocalApplicationDataAreaSection2,
        Evaluation = LocalApplicationDataAreaSection3
    }
}
