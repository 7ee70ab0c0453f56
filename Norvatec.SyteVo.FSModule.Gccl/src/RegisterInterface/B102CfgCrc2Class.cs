/*
 * Splits one register of a block into two 8-bit integer parameters, Part2_Low and Part2_High, and
 * exposes each one through a read-only property.
 */
using System;

using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
	public class B102CfgCrc2Class : RegisterClass
	{
		private IntParamClass _Part2_Low;
		private IntParamClass _Part2_High;

		public B102CfgCrc2Class(BlockClass aBlock, String aName, Int32 aBitSize, Int32 aRegisterIndex) :
			base(aBlock, aName, aBitSize, aRegisterIndex)
		{
			// These two parameters are built with the same arguments except their name and the
			// fifth argument, 0 here and 8 for Part2_High.
			_Part2_Low = new IntParamClass(this, "Part2_Low", 8, 1, 0, 0, 0, 255, "none", "1", "0"); 
			_Part2_High = new IntParamClass(this, "Part2_High", 8, 1, 8, 0, 0, 255, "none", "1", "0"); 
		}

		public IntParamClass Part2_Low
		{
			get { return _Part2_Low; }
		}

		public IntParamClass Part2_High
		{
			get { return _Part2_High; }
		}

	}
}
