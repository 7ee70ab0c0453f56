namespace Norvatec.SyteVo.FSModule.Gccl.Routing
{
	using Common.Routing;
	using ConfigPages;
	using FSRouting.Interfaces.Common;
	using Misc.Utils;
	using Properties;
	using System;

	/// <summary>
	/// OffsetProvider for Gccl routing
	/// </summary>
	internal sealed class GcclOffsetProvider : OffsetProvider
	{
		#region Public methods
		/// <summary>
		/// Gets the Offset of the given bit.
		/// </summary>
		/// <param name="fbByte"></param>
		/// <returns>The CpuToNetwork Offset.</returns>
		public override string GetCpuToNetworkOffset(FBByteLocation fbByte)
		{
			int? relativeOffset = GetRelativeOffsetForCpuToNetworkByte(fbByte);

			if (relativeOffset == null)
				return null;
			if (IsRXFieldBlock(fbByte))
			{
				int bitOffset = relativeOffset.Value * 8;
				int bit = bitOffset + 7;
				return StringHelper.Format(ResourceHelper.cl2GcclRXByteOffset, 
					FormatHelper.FormatAsHex(bit), FormatHelper.FormatAsHex(bitOffset));
			}
			else
			{
				return StringHelper.Format((relativeOffset % 2 == 0) ?
					ResourceHelper.cl1GcclRWrLowByteOffset : ResourceHelper.cl1GcclRWrHighByteOffset,
					FormatHelper.FormatAsHex(relativeOffset.Value / 2));
			}
		}

		/// <summary>
		/// Gets the Offset of the given bit
		/// </summary>
		/// <param name="fbBit"></param>
		/// <returns>The CpuToNetwork Offset.</returns>
		public override string GetCpuToNetworkOffset(FBBitLocation fbBit)
		{
			string byteOffset = GetCpuToNetworkOffset(fbBit.Byte);
			return byteOffset == null ? null : byteOffset + "." + fbBit.OffsetWithinByte;
		}

		/// <summary>
		/// Gets the name of the source register after the offset info has been entered.
		/// </summary>
		/// <param name="fbByte"></param>
		/// <returns>The CpuToNetwork RegisterName.</returns>
		public override string GetCpuToNetworkFixedName(FBByteLocation fbByte)
		{
			return GetCpuToNetworkOffset(fbByte);
		}

		/// <summary>
		/// Gets the name of the source register after the offset info has been entered.
		/// </summary>
		/// <param name="fbBit"></param>
		/// <returns>The CpuToNetwork RegisterName.</returns>
		public override string GetCpuToNetworkFixedName(FBBitLocation fbBit)
		{
			return ResourceHelper.cl0GcclCpuToNetworkBitFixedName;
		}

		/// <summary>
		/// Gets the Clamp of the given bit.
		/// </summary>
		/// <param name="fbBit"></param>
		/// <returns>The CpuToNetwork Offset.</returns>
		public override string GetCpuToNetworkClamp(FBBitLocation fbBit)
		{
			return GetCpuToNetworkOffset(fbBit);
		}


		/// <summary>
		/// Gets the Offset of the given bit
		/// </summary>
		/// <param name="fbByte"></param>
		/// <returns>The NetworkToCpu Offset. null on error</returns>
		public override string GetNetworkToCpuOffset(FBByteLocation fbByte)
		{
			int relativeOffset = GetRelativeOffsetForNetworkToCpuByte(fbByte);

			if (IsRYFieldBlock(fbByte))
			{
				int bitOffset = relativeOffset * 8;
				int bit = bitOffset + 7;
				return StringHelper.Format(ResourceHelper.cl2GcclRYByteOffset,
					FormatHelper.FormatAsHex(bit), FormatHelper.FormatAsHex(bitOffset));
			}
			else
			{
				return StringHelper.Format((relativeOffset % 2 == 0) ?
					ResourceHelper.cl1GcclRWwLowByteOffset : ResourceHelper.cl1GcclRWwHighByteOffset,
					FormatHelper.FormatAsHex(relativeOffset / 2));
			}
		}

		/// <summary>
		/// Gets the Offset of the given bit.
		/// </summary>
		/// <param name="fbBit"></param>
		/// <returns>The NetworkToCpu Offset. null on error</returns>
		public override string GetNetworkToCpuOffset(FBBitLocation fbBit)
		{
			return GetNetworkToCpuOffset(fbBit.Byte) + "." + fbBit.OffsetWithinByte;
		}

		/// <summary>
		/// Gets the name of the source register after the offset info has been entered.
		/// </summary>
		/// <param name="fbByte"></param>
		/// <returns>The NetworkToCpu RegisterName, null on error</returns>
		public override string GetNetworkToCpuFixedName(FBByteLocation fbByte)
		{
			return GetNetworkToCpuOffset(fbByte);
		}

		/// <summary>
		/// Gets the name of the source register after the offset info has been entered.
		/// </summary>
		/// <param name="fbBit"></param>
		/// <returns>The NetworkToCpu RegisterName,</returns>
		public override string GetNetworkToCpuFixedName(FBBitLocation fbBit)
		{
			return ResourceHelper.cl0GcclNetworkToCpuBitFixedName;
		}

		/// <summary>
		/// Gets the Clamp of the given bit.
		/// </summary>
		/// <param name="fbBit"></param>
		/// <returns>The NetworkToCpu Clamp.</returns>
		public override string GetNetworkToCpuClamp(FBBitLocation fbBit)
		{
			return GetNetworkToCpuOffset(fbBit);
		}

		#endregion

		#region Private

		private int? GetRelativeOffsetForCpuToNetworkByte(FBByteLocation fbByte)
		{
			FBLocation? possibleFb = CpuToNetworkContext.FieldBlockProvider.TryGetFB(fbByte);
			if (possibleFb == null)
				return null;

			return fbByte.GetOffsetRelativeToFieldBlock(possibleFb.Value); ;
		}

		private bool IsRXFieldBlock(FBByteLocation fbByte)
		{
			FBLocation fb = CpuToNetworkContext.FieldBlockProvider.GetFB(fbByte);
			return fb.Number == 0;
		}

		private int GetRelativeOffsetForNetworkToCpuByte(FBByteLocation fbByte)
		{
			FBLocation fb = NetworkToCpuContext.FieldBlockProvider.GetFB(fbByte);
			return fbByte.GetOffsetRelativeToFieldBlock(fb);
		}

		private bool IsRYFieldBlock(FBByteLocation fbByte)
		{
			FBLocation fb = NetworkToCpuContext.FieldBlockProvider.GetFB(fbByte);
			return fb.Number == 0;
		}

		#endregion
	}
}
