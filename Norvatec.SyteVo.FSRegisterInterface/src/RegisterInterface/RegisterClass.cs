using System.Collections.Generic;

namespace Norvatec.SyteVo.FSRegisterInterface.RegisterInterface
{
    /// <summary>
    /// A register of a block: a group of parameters. Registers of one kind repeat inside a block;
    /// register n starts n * BitSize / 16 words after the positions its parameters name.
    /// </summary>
    public class RegisterClass
    {
        private readonly List<ParamClass> _params = new List<ParamClass>();

        public RegisterClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex)
        {
            Block = aBlock;
            Name = aName;
            BitSize = aBitSize;
            RegisterIndex = aRegisterIndex;
            aBlock.AddRegister(this);
        }

        public BlockClass Block { get; }
        public string Name { get; }
        public int BitSize { get; }
        public int RegisterIndex { get; }

        /// <summary>Word offset of this register from the block start.</summary>
        public int WordOffset
        {
            get { return RegisterIndex * (BitSize / 16); }
        }

        public IList<ParamClass> Params
        {
            get { return _params.AsReadOnly(); }
        }

        internal void AddParam(ParamClass aParam)
        {
            _params.Add(aParam);
        }

        public void SetToDefault()
        {
            foreach (var param in _params)
            {
                param.SetToDefault();
            }
        }
    }
}
