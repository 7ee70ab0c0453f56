namespace SolsaTra.V1_5_0.FunctionBlocks
{
    public enum ConnectType
    {
        Normal  = 0,    //This is the normal type if not defined
        FSO     = 1     //This type represents a FastShutOff connect
    }
}
