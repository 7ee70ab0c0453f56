namespace Norvatec.SyteVo.FSRegisterInterface.RegisterInterface
{
    /// <summary>
    /// A block without registers or size of its own: it only carries a block number under which data can be
    /// transferred.
    /// </summary>
    public class VirtualBlockClass : BlockClass
    {
        public VirtualBlockClass(RegisterInterfaceClass aRegisterInterface, BlockType aBlockType, string aName, int aBlockNr)
            : base(aRegisterInterface, aBlockType, aName, aBlockNr, 0, new int[2], new bool[4], string.Empty, string.Empty,
                WriteAccessRestriction.NoRestriction)
        {
        }

        protected override void CreateRegisters()
        {
        }
    }
}
