/*
 * Describes a device status register as three parameters: two 16-bit integers and a 16-bit
 * enumeration with six named choices. The constructor builds all three, and each one is exposed
 * through a read-only property.
 */
using System;

using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
	public class B103CCLinkDeviceStatusClass : RegisterClass
	{
		private IntParamClass _StatusNumberOfOccupiedStations;
		private IntParamClass _StatusStationNumber;
		private EnumParamClass _StatusTransmissionSpeed;

		public B103CCLinkDeviceStatusClass(BlockClass aBlock, String aName, Int32 aBitSize, Int32 aRegisterIndex) :
			base(aBlock, aName, aBitSize, aRegisterIndex)
		{
			// Apart from the name, these two differ in the fourth argument (0 and 1) and the
			// eighth (4 and 64).
			_StatusNumberOfOccupiedStations = new IntParamClass(this, "StatusNumberOfOccupiedStations", 16, 0, 0, 1, 1, 4, "none", "1", "0"); 
			_StatusStationNumber = new IntParamClass(this, "StatusStationNumber", 16, 1, 0, 1, 1, 64, "none", "1", "0"); 
			_StatusTransmissionSpeed = new EnumParamClass(this, "StatusTransmissionSpeed", 16, 2, 0, 0); 
			// The choices are added through the property, which returns the field that was
			// assigned on the line above.
			StatusTransmissionSpeed.AddChoice("156kbps", 0, (short)0);
			StatusTransmissionSpeed.AddChoice("625kbps", 1, (short)1);
			StatusTransmissionSpeed.AddChoice("2500kbps", 2, (short)2);
			StatusTransmissionSpeed.AddChoice("5000kbps", 3, (short)3);
			StatusTransmissionSpeed.AddChoice("10000kbps", 4, (short)4);
			// For the first five choices the second and third arguments are equal (0 through 4),
			// but for this one they are 65535 and 5.
			StatusTransmissionSpeed.AddChoice("WaitingForMaster", 65535, (short)5);
		}

		public IntParamClass StatusNumberOfOccupiedStations
		{
			get { return _StatusNumberOfOccupiedStations; }
		}

		public IntParamClass StatusStationNumber
		{
			get { return _StatusStationNumber; }
		}

		public EnumParamClass StatusTransmissionSpeed
		{
			get { return _StatusTransmissionSpeed; }
		}

	}
}
