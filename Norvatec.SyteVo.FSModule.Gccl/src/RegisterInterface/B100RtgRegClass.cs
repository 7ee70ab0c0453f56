/*
 * Describes one register as six fields, each built once in the constructor and handed out through
 * a read-only property: two address selectors, each followed by an 11-bit offset, and a routing
 * kind followed by a 12-bit remainder. Taking the three numbers after each field name as width,
 * 16-bit word index and bit offset, the fields fill three words exactly. Words 0 and 1 each hold 5
 * plus 11 bits, and word 2 holds 4 plus 12 bits. Callers read or change values through the
 * returned parameter objects, and the register holds no other state of its own.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class B100RtgRegClass : RegisterClass
    {
        /// <summary>
        /// The fields are assigned only in the constructor and never replaced, so each property
        /// below returns the same instance for the life of the register.
        /// </summary>
        private EnumParamClass _Src_AddrID;
        private IntParamClass _Src_Offset;
        private EnumParamClass _Dst_AddrID;
        private IntParamClass _Dst_Offset;
        private EnumParamClass _RtgType_RtType;
        private IntParamClass _RtgType_Res;

        public B100RtgRegClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex)
            : base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            // The two numbers in each choice are equal up to VisualizationIn, then they split. The
            // second number skips 7 and jumps to 8 for Sdl1StatusIn, while the third goes on to 7.
            // From there on the second number is always one above the third, e.g. Constant is 0x1A
            // against 0x19. The highest second number, 0x1C, still fits the 5-bit width, whose top
            // is 0x1F.
            _Src_AddrID = new EnumParamClass(this, "Src_AddrID",  5,  0,  0, 0x00000000);
            _Src_AddrID.AddChoice("NotUsed", 0x00000000, 0x0000);
            _Src_AddrID.AddChoice("PobLocal1", 0x00000001, 0x0001);
            _Src_AddrID.AddChoice("PobLocal2", 0x00000002, 0x0002);
            _Src_AddrID.AddChoice("PobLocal3", 0x00000003, 0x0003);
            _Src_AddrID.AddChoice("PobLocal4", 0x00000004, 0x0004);
            _Src_AddrID.AddChoice("LocationStatus", 0x00000005, 0x0005);
            _Src_AddrID.AddChoice("VisualizationIn", 0x00000006, 0x0006);
            _Src_AddrID.AddChoice("Sdl1StatusIn", 0x00000008, 0x0007);
            _Src_AddrID.AddChoice("Sdl1StatusOut", 0x00000009, 0x0008);
            _Src_AddrID.AddChoice("Sdl2StatusIn", 0x0000000A, 0x0009);
            _Src_AddrID.AddChoice("Sdl2StatusOut", 0x0000000B, 0x000A);
            _Src_AddrID.AddChoice("StatusSBusIn", 0x0000000C, 0x000B);
            _Src_AddrID.AddChoice("StatusSBusOut", 0x0000000D, 0x000C);
            _Src_AddrID.AddChoice("SafetySBusIn", 0x0000000E, 0x000D);
            _Src_AddrID.AddChoice("SafetySBusOut", 0x0000000F, 0x000E);
            _Src_AddrID.AddChoice("StdSBusIn", 0x00000010, 0x000F);
            _Src_AddrID.AddChoice("StdSBusOut", 0x00000011, 0x0010);
            _Src_AddrID.AddChoice("SbusPlusGw1In", 0x00000012, 0x0011);
            _Src_AddrID.AddChoice("SbusPlusGw1Out", 0x00000013, 0x0012);
            _Src_AddrID.AddChoice("SbusPlusGw2In", 0x00000014, 0x0013);
            _Src_AddrID.AddChoice("SbusPlusGw2Out", 0x00000015, 0x0014);
            _Src_AddrID.AddChoice("StatusSBusPIn", 0x00000016, 0x0015);
            _Src_AddrID.AddChoice("StatusSBusPOut", 0x00000017, 0x0016);
            _Src_AddrID.AddChoice("SystemStatus", 0x00000018, 0x0017);
            _Src_AddrID.AddChoice("LogicIntOut", 0x00000019, 0x0018);
            _Src_AddrID.AddChoice("Constant", 0x0000001A, 0x0019);
            _Src_AddrID.AddChoice("SumStatusBitsIn", 0x0000001B, 0x001A);
            _Src_AddrID.AddChoice("SumStatusBitsOut", 0x0000001C, 0x001B);
            // The maximum 0x7FF is 2047, the largest value 11 bits can hold. Together with the
            // 5-bit selector at offset 0, this field fills word 0 up to its 16th bit.
            _Src_Offset = new IntParamClass(this, "Src_Offset", 11,  0,  5, 0x00000000, 0x00000000, 0x000007FF, "none", "1", "0");
            // This list matches the source selector's list except for the two SumStatusBits
            // entries, giving 26 choices against 28, so those two names are not offered for the
            // destination.
            _Dst_AddrID = new EnumParamClass(this, "Dst_AddrID",  5,  1,  0, 0x00000000);
            _Dst_AddrID.AddChoice("NotUsed", 0x00000000, 0x0000);
            _Dst_AddrID.AddChoice("PobLocal1", 0x00000001, 0x0001);
            _Dst_AddrID.AddChoice("PobLocal2", 0x00000002, 0x0002);
            _Dst_AddrID.AddChoice("PobLocal3", 0x00000003, 0x0003);
            _Dst_AddrID.AddChoice("PobLocal4", 0x00000004, 0x0004);
            _Dst_AddrID.AddChoice("LocationStatus", 0x00000005, 0x0005);
            _Dst_AddrID.AddChoice("VisualizationIn", 0x00000006, 0x0006);
            _Dst_AddrID.AddChoice("Sdl1StatusIn", 0x00000008, 0x0007);
            _Dst_AddrID.AddChoice("Sdl1StatusOut", 0x00000009, 0x0008);
            _Dst_AddrID.AddChoice("Sdl2StatusIn", 0x0000000A, 0x0009);
            _Dst_AddrID.AddChoice("Sdl2StatusOut", 0x0000000B, 0x000A);
            _Dst_AddrID.AddChoice("StatusSBusIn", 0x0000000C, 0x000B);
            _Dst_AddrID.AddChoice("StatusSBusOut", 0x0000000D, 0x000C);
            _Dst_AddrID.AddChoice("SafetySBusIn", 0x0000000E, 0x000D);
            _Dst_AddrID.AddChoice("SafetySBusOut", 0x0000000F, 0x000E);
            _Dst_AddrID.AddChoice("StdSBusIn", 0x00000010, 0x000F);
            _Dst_AddrID.AddChoice("StdSBusOut", 0x00000011, 0x0010);
            _Dst_AddrID.AddChoice("SbusPlusGw1In", 0x00000012, 0x0011);
            _Dst_AddrID.AddChoice("SbusPlusGw1Out", 0x00000013, 0x0012);
            _Dst_AddrID.AddChoice("SbusPlusGw2In", 0x00000014, 0x0013);
            _Dst_AddrID.AddChoice("SbusPlusGw2Out", 0x00000015, 0x0014);
            _Dst_AddrID.AddChoice("StatusSBusPIn", 0x00000016, 0x0015);
            _Dst_AddrID.AddChoice("StatusSBusPOut", 0x00000017, 0x0016);
            _Dst_AddrID.AddChoice("SystemStatus", 0x00000018, 0x0017);
            _Dst_AddrID.AddChoice("LogicIntOut", 0x00000019, 0x0018);
            _Dst_AddrID.AddChoice("Constant", 0x0000001A, 0x0019);
            _Dst_Offset = new IntParamClass(this, "Dst_Offset", 11,  1,  5, 0x00000000, 0x00000000, 0x000007FF, "none", "1", "0");
            // There are four choices for a 4-bit field that could hold 16 values, and both numbers
            // of each choice are equal.
            _RtgType_RtType = new EnumParamClass(this, "RtgType_RtType",  4,  2,  0, 0x00000000);
            _RtgType_RtType.AddChoice("NotUsed", 0x00000000, 0x0000);
            _RtgType_RtType.AddChoice("B_i_t", 0x00000001, 0x0001);
            _RtgType_RtType.AddChoice("B_y_t_e", 0x00000002, 0x0002);
            _RtgType_RtType.AddChoice("W_o_r_d", 0x00000003, 0x0003);
            // This field takes the remaining 12 bits of word 2 above the 4-bit kind, so its
            // maximum 0xFFF (4095) is the full 12-bit range.
            _RtgType_Res = new IntParamClass(this, "RtgType_Res", 12,  2,  4, 0x00000000, 0x00000000, 0x00000FFF, "none", "1", "0");
        }

        public EnumParamClass Src_AddrID { get { return _Src_AddrID; } }
        public IntParamClass Src_Offset { get { return _Src_Offset; } }
        public EnumParamClass Dst_AddrID { get { return _Dst_AddrID; } }
        public IntParamClass Dst_Offset { get { return _Dst_Offset; } }
        public EnumParamClass RtgType_RtType { get { return _RtgType_RtType; } }
        public IntParamClass RtgType_Res { get { return _RtgType_Res; } }
    }
}
