/*
 * Describes one register layout per class: each class derives from RegisterClass and, in its
 * constructor, builds parameter objects for the named fields packed into that register. A
 * constructor first passes block, name, bit size and register index to the base class. It then
 * creates each IntParamClass or EnumParamClass with this register as owner, plus a name and fixed
 * numbers. For enums, it follows with AddChoice calls. Each property then hands out the instance
 * its constructor built, so the constructor must run before any field is read. Nothing is shared
 * between classes beyond the base type and the parameter classes.
 */
namespace Norvatec.SyteVo.RegisterInterface
{
    using System;
    using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;
    /// <summary>
    /// Register holding one enumerated field, Network_Dest, with a choice of not routed or one of
    /// fifty numbered bytes; B4RtgNetOutClass repeats the same choice list with a different fourth
    /// constructor argument.
    /// </summary>
    public class B4RtgNetInClass : RegisterClass
    {
        /// <summary>
        /// Assigned once in the constructor and never replaced, so every read of Network_Dest
        /// returns this same object.
        /// </summary>
        private EnumParamClass _Network_Dest;
        /// <summary>
        /// C# runs the base constructor before this body, so the register is fully set up by
        /// RegisterClass before it is handed as owner to the enum parameter below.
        /// </summary>
        public B4RtgNetInClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex) : 
                base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            // The fourth argument here is 11, while the output register uses 61 and the CRC
            // register's fields use 111; each step is 50, the same as the count of numbered byte
            // choices.
            this._Network_Dest = new EnumParamClass(this, "Network_Dest", 16, 11, 0, 0);
            // Choice 0 is the only one not named Byte plus a number, so a zero value selects the
            // not-routed case.
            this._Network_Dest.AddChoice("NotRouted", 0, ((short)(0)));
            // Every choice passes its ordinal twice, once as an int and once cast to short, and
            // the two always match: Byte1 is 1 and 1, and Byte50 is 50 and 50.
            this._Network_Dest.AddChoice("Byte1", 1, ((short)(1)));
            this._Network_Dest.AddChoice("Byte2", 2, ((short)(2)));
            this._Network_Dest.AddChoice("Byte3", 3, ((short)(3)));
            this._Network_Dest.AddChoice("Byte4", 4, ((short)(4)));
            this._Network_Dest.AddChoice("Byte5", 5, ((short)(5)));
            this._Network_Dest.AddChoice("Byte6", 6, ((short)(6)));
            this._Network_Dest.AddChoice("Byte7", 7, ((short)(7)));
            this._Network_Dest.AddChoice("Byte8", 8, ((short)(8)));
            this._Network_Dest.AddChoice("Byte9", 9, ((short)(9)));
            this._Network_Dest.AddChoice("Byte10", 10, ((short)(10)));
            this._Network_Dest.AddChoice("Byte11", 11, ((short)(11)));
            this._Network_Dest.AddChoice("Byte12", 12, ((short)(12)));
            this._Network_Dest.AddChoice("Byte13", 13, ((short)(13)));
            this._Network_Dest.AddChoice("Byte14", 14, ((short)(14)));
            this._Network_Dest.AddChoice("Byte15", 15, ((short)(15)));
            this._Network_Dest.AddChoice("Byte16", 16, ((short)(16)));
            this._Network_Dest.AddChoice("Byte17", 17, ((short)(17)));
            this._Network_Dest.AddChoice("Byte18", 18, ((short)(18)));
            this._Network_Dest.AddChoice("Byte19", 19, ((short)(19)));
            this._Network_Dest.AddChoice("Byte20", 20, ((short)(20)));
            this._Network_Dest.AddChoice("Byte21", 21, ((short)(21)));
            this._Network_Dest.AddChoice("Byte22", 22, ((short)(22)));
            this._Network_Dest.AddChoice("Byte23", 23, ((short)(23)));
            this._Network_Dest.AddChoice("Byte24", 24, ((short)(24)));
            this._Network_Dest.AddChoice("Byte25", 25, ((short)(25)));
            this._Network_Dest.AddChoice("Byte26", 26, ((short)(26)));
            this._Network_Dest.AddChoice("Byte27", 27, ((short)(27)));
            this._Network_Dest.AddChoice("Byte28", 28, ((short)(28)));
            this._Network_Dest.AddChoice("Byte29", 29, ((short)(29)));
            this._Network_Dest.AddChoice("Byte30", 30, ((short)(30)));
            this._Network_Dest.AddChoice("Byte31", 31, ((short)(31)));
            this._Network_Dest.AddChoice("Byte32", 32, ((short)(32)));
            this._Network_Dest.AddChoice("Byte33", 33, ((short)(33)));
            this._Network_Dest.AddChoice("Byte34", 34, ((short)(34)));
            this._Network_Dest.AddChoice("Byte35", 35, ((short)(35)));
            this._Network_Dest.AddChoice("Byte36", 36, ((short)(36)));
            this._Network_Dest.AddChoice("Byte37", 37, ((short)(37)));
            this._Network_Dest.AddChoice("Byte38", 38, ((short)(38)));
            this._Network_Dest.AddChoice("Byte39", 39, ((short)(39)));
            this._Network_Dest.AddChoice("Byte40", 40, ((short)(40)));
            this._Network_Dest.AddChoice("Byte41", 41, ((short)(41)));
            this._Network_Dest.AddChoice("Byte42", 42, ((short)(42)));
            this._Network_Dest.AddChoice("Byte43", 43, ((short)(43)));
            this._Network_Dest.AddChoice("Byte44", 44, ((short)(44)));
            this._Network_Dest.AddChoice("Byte45", 45, ((short)(45)));
            this._Network_Dest.AddChoice("Byte46", 46, ((short)(46)));
            this._Network_Dest.AddChoice("Byte47", 47, ((short)(47)));
            this._Network_Dest.AddChoice("Byte48", 48, ((short)(48)));
            this._Network_Dest.AddChoice("Byte49", 49, ((short)(49)));
            // Last choice; the list ends up with 51 entries, numbered 0 through 50 with no gaps,
            // so any value above 50 has no named choice.
            this._Network_Dest.AddChoice("Byte50", 50, ((short)(50)));
        }
        /// <summary>
        /// Read-only accessor with no setter, so callers can work through the returned parameter
        /// object but cannot swap it for another.
        /// </summary>
        public EnumParamClass Network_Dest
        {
            get
            {
                return this._Network_Dest;
            }
        }
    }
    /// <summary>
    /// Mirrors B4RtgNetInClass choice for choice; the only difference in the code is the fourth
    /// EnumParamClass argument, 61 instead of 11.
    /// </summary>
    public class B4RtgNetOutClass : RegisterClass
    {
        private EnumParamClass _Network_Dest;
        public B4RtgNetOutClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex) : 
                base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            // Apart from 61 replacing 11, these arguments and the 51 choices that follow are
            // identical to the input register's.
            this._Network_Dest = new EnumParamClass(this, "Network_Dest", 16, 61, 0, 0);
            this._Network_Dest.AddChoice("NotRouted", 0, ((short)(0)));
            this._Network_Dest.AddChoice("Byte1", 1, ((short)(1)));
            this._Network_Dest.AddChoice("Byte2", 2, ((short)(2)));
            this._Network_Dest.AddChoice("Byte3", 3, ((short)(3)));
            this._Network_Dest.AddChoice("Byte4", 4, ((short)(4)));
            this._Network_Dest.AddChoice("Byte5", 5, ((short)(5)));
            this._Network_Dest.AddChoice("Byte6", 6, ((short)(6)));
            this._Network_Dest.AddChoice("Byte7", 7, ((short)(7)));
            this._Network_Dest.AddChoice("Byte8", 8, ((short)(8)));
            this._Network_Dest.AddChoice("Byte9", 9, ((short)(9)));
            this._Network_Dest.AddChoice("Byte10", 10, ((short)(10)));
            this._Network_Dest.AddChoice("Byte11", 11, ((short)(11)));
            this._Network_Dest.AddChoice("Byte12", 12, ((short)(12)));
            this._Network_Dest.AddChoice("Byte13", 13, ((short)(13)));
            this._Network_Dest.AddChoice("Byte14", 14, ((short)(14)));
            this._Network_Dest.AddChoice("Byte15", 15, ((short)(15)));
            this._Network_Dest.AddChoice("Byte16", 16, ((short)(16)));
            this._Network_Dest.AddChoice("Byte17", 17, ((short)(17)));
            this._Network_Dest.AddChoice("Byte18", 18, ((short)(18)));
            this._Network_Dest.AddChoice("Byte19", 19, ((short)(19)));
            this._Network_Dest.AddChoice("Byte20", 20, ((short)(20)));
            this._Network_Dest.AddChoice("Byte21", 21, ((short)(21)));
            this._Network_Dest.AddChoice("Byte22", 22, ((short)(22)));
            this._Network_Dest.AddChoice("Byte23", 23, ((short)(23)));
            this._Network_Dest.AddChoice("Byte24", 24, ((short)(24)));
            this._Network_Dest.AddChoice("Byte25", 25, ((short)(25)));
            this._Network_Dest.AddChoice("Byte26", 26, ((short)(26)));
            this._Network_Dest.AddChoice("Byte27", 27, ((short)(27)));
            this._Network_Dest.AddChoice("Byte28", 28, ((short)(28)));
            this._Network_Dest.AddChoice("Byte29", 29, ((short)(29)));
            this._Network_Dest.AddChoice("Byte30", 30, ((short)(30)));
            this._Network_Dest.AddChoice("Byte31", 31, ((short)(31)));
            this._Network_Dest.AddChoice("Byte32", 32, ((short)(32)));
            this._Network_Dest.AddChoice("Byte33", 33, ((short)(33)));
            this._Network_Dest.AddChoice("Byte34", 34, ((short)(34)));
            this._Network_Dest.AddChoice("Byte35", 35, ((short)(35)));
            this._Network_Dest.AddChoice("Byte36", 36, ((short)(36)));
            this._Network_Dest.AddChoice("Byte37", 37, ((short)(37)));
            this._Network_Dest.AddChoice("Byte38", 38, ((short)(38)));
            this._Network_Dest.AddChoice("Byte39", 39, ((short)(39)));
            this._Network_Dest.AddChoice("Byte40", 40, ((short)(40)));
            this._Network_Dest.AddChoice("Byte41", 41, ((short)(41)));
            this._Network_Dest.AddChoice("Byte42", 42, ((short)(42)));
            this._Network_Dest.AddChoice("Byte43", 43, ((short)(43)));
            this._Network_Dest.AddChoice("Byte44", 44, ((short)(44)));
            this._Network_Dest.AddChoice("Byte45", 45, ((short)(45)));
            this._Network_Dest.AddChoice("Byte46", 46, ((short)(46)));
            this._Network_Dest.AddChoice("Byte47", 47, ((short)(47)));
            this._Network_Dest.AddChoice("Byte48", 48, ((short)(48)));
            this._Network_Dest.AddChoice("Byte49", 49, ((short)(49)));
            this._Network_Dest.AddChoice("Byte50", 50, ((short)(50)));
        }
        public EnumParamClass Network_Dest
        {
            get
            {
                return this._Network_Dest;
            }
        }
    }
    /// <summary>
    /// Splits one 16-wide value into two 8-wide halves that share the same fourth argument, 111,
    /// and differ only in the fifth, 0 and 8.
    /// </summary>
    public class B4CfgCrc1Class : RegisterClass
    {
        private IntParamClass _Part1_Low;
        private IntParamClass _Part1_High;
        public B4CfgCrc1Class(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex) : 
                base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            // Numbers after the name line up as width, index and bit position, then three longs: a
            // first value 0 lying within the range 0 to 255, the full span an 8-wide field holds.
            this._Part1_Low = new IntParamClass(this, "Part1_Low", 8, 111, 0, ((long)(0)), ((long)(0)), ((long)(255)), "none", "1", "0");
            // Same width and index as Part1_Low but starting at 8, so the two halves sit side by
            // side without overlap: bits 0–7 and 8–15.
            this._Part1_High = new IntParamClass(this, "Part1_High", 8, 111, 8, ((long)(0)), ((long)(0)), ((long)(255)), "none", "1", "0");
        }
        public IntParamClass Part1_Low
        {
            get
            {
                return this._Part1_Low;
            }
        }
        public IntParamClass Part1_High
        {
            get
            {
                return this._Part1_High;
            }
        }
    }
    /// <summary>
    /// Packs eleven fields into four 16-bit words, indexed 0 to 3, and every word is fully covered:
    /// word 0 is 4+4+8, words 1 and 2 are 8+4+4, and word 3 is 8+8.
    /// </summary>
    public class B6AtabClass : RegisterClass
    {
        private IntParamClass _TypeKey_DeviceName;
        private IntParamClass _TypeKey_SafetyCategory;
        private IntParamClass _TypeKey_ModuleType;
        private IntParamClass _TypeKey_NumberInputs;
        private IntParamClass _TypeKey_NumberOutputs;
        private IntParamClass _TypeKey_Version;
        private IntParamClass _TypeKey_connectivity;
        private IntParamClass _TypeKey_DeviceKind;
        private IntParamClass _TypeKey_Reserved1;
        private IntParamClass _TypeKey_NumberSample;
        private IntParamClass _TypeKey_ModuleID;
        public B6AtabClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex) : 
                base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            // The first long, 7, lies within the 0..15 range; in each IntParamClass call in this
            // document, the first long falls between the next two, and the last of those matches
            // the field width, as here, where 15 = 2^4 − 1 fits four bits.
            this._TypeKey_DeviceName = new IntParamClass(this, "TypeKey_DeviceName", 4, 0, 0, ((long)(7)), ((long)(0)), ((long)(15)), "none", "1", "0");
            this._TypeKey_SafetyCategory = new IntParamClass(this, "TypeKey_SafetyCategory", 4, 0, 4, ((long)(0)), ((long)(0)), ((long)(15)), "none", "1", "0");
            // Starts at 8 because the two 4-wide fields before it occupy bits 0–7 of word 0; its
            // first long, 20, lies within 0..255.
            this._TypeKey_ModuleType = new IntParamClass(this, "TypeKey_ModuleType", 8, 0, 8, ((long)(20)), ((long)(0)), ((long)(255)), "none", "1", "0");
            // Word 1 begins here at bit 0; the next two 4-wide fields take bits 8–11 and 12–15.
            this._TypeKey_NumberInputs = new IntParamClass(this, "TypeKey_NumberInputs", 8, 1, 0, ((long)(0)), ((long)(0)), ((long)(255)), "none", "1", "0");
            this._TypeKey_NumberOutputs = new IntParamClass(this, "TypeKey_NumberOutputs", 4, 1, 8, ((long)(0)), ((long)(0)), ((long)(15)), "none", "1", "0");
            this._TypeKey_Version = new IntParamClass(this, "TypeKey_Version", 4, 1, 12, ((long)(0)), ((long)(0)), ((long)(15)), "none", "1", "0");
            // Word 2 follows the same 8+4+4 split as word 1, with Reserved1 filling the top four
            // bits.
            this._TypeKey_connectivity = new IntParamClass(this, "TypeKey_connectivity", 8, 2, 0, ((long)(0)), ((long)(0)), ((long)(255)), "none", "1", "0");
            this._TypeKey_DeviceKind = new IntParamClass(this, "TypeKey_DeviceKind", 4, 2, 8, ((long)(0)), ((long)(0)), ((long)(15)), "none", "1", "0");
            this._TypeKey_Reserved1 = new IntParamClass(this, "TypeKey_Reserved1", 4, 2, 12, ((long)(0)), ((long)(0)), ((long)(15)), "none", "1", "0");
            this._TypeKey_NumberSample = new IntParamClass(this, "TypeKey_NumberSample", 8, 3, 0, ((long)(0)), ((long)(0)), ((long)(255)), "none", "1", "0");
            // Top byte of word 3, beside NumberSample in the low byte; its first long, 12, is one
            // of only three nonzero first values in this class, the others being 7 and 20.
            this._TypeKey_ModuleID = new IntParamClass(this, "TypeKey_ModuleID", 8, 3, 8, ((long)(12)), ((long)(0)), ((long)(255)), "none", "1", "0");
        }
        public IntParamClass TypeKey_DeviceName
        {
            get
            {
                return this._TypeKey_DeviceName;
            }
        }
        public IntParamClass TypeKey_SafetyCategory
        {
            get
            {
                return this._TypeKey_SafetyCategory;
            }
        }
        public IntParamClass TypeKey_ModuleType
        {
            get
            {
                return this._TypeKey_ModuleType;
            }
        }
        public IntParamClass TypeKey_NumberInputs
        {
            get
            {
                return this._TypeKey_NumberInputs;
            }
        }
        public IntParamClass TypeKey_NumberOutputs
        {
            get
            {
                return this._TypeKey_NumberOutputs;
            }
        }
        public IntParamClass TypeKey_Version
        {
            get
            {
                return this._TypeKey_Version;
            }
        }
        public IntParamClass TypeKey_connectivity
        {
            get
            {
                return this._TypeKey_connectivity;
            }
        }
        public IntParamClass TypeKey_DeviceKind
        {
            get
            {
                return this._TypeKey_DeviceKind;
            }
        }
        public IntParamClass TypeKey_Reserved1
        {
            get
            {
                return this._TypeKey_Reserved1;
            }
        }
        public IntParamClass TypeKey_NumberSample
        {
            get
            {
                return this._TypeKey_NumberSample;
            }
        }
        public IntParamClass TypeKey_ModuleID
        {
            get
            {
                return this._TypeKey_ModuleID;
            }
        }
    }
    /// <summary>
    /// Flag register: three single-bit flags and a 13-wide reserved field fill word 0 (1+1+1+13 =
    /// 16), and a second reserved field fills all of word 1.
    /// </summary>
    public class B9CapabilityRegisterClass : RegisterClass
    {
        private IntParamClass _Flags_SBusPlusFromCpuIsStd;
        private IntParamClass _Flags_SBusPlusToCpuIsStd;
        private IntParamClass _Flags_IOStatusBits;
        private IntParamClass _Flags_reserved1;
        private IntParamClass _Flags_reserved2;
        public B9CapabilityRegisterClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex) : 
                base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            // One-bit field, so its range is 0..1; its first long is 1, as it is for the two flags
            // that follow.
            this._Flags_SBusPlusFromCpuIsStd = new IntParamClass(this, "Flags_SBusPlusFromCpuIsStd", 1, 0, 0, ((long)(1)), ((long)(0)), ((long)(1)), "none", "1", "0");
            this._Flags_SBusPlusToCpuIsStd = new IntParamClass(this, "Flags_SBusPlusToCpuIsStd", 1, 0, 1, ((long)(1)), ((long)(0)), ((long)(1)), "none", "1", "0");
            this._Flags_IOStatusBits = new IntParamClass(this, "Flags_IOStatusBits", 1, 0, 2, ((long)(1)), ((long)(0)), ((long)(1)), "none", "1", "0");
            // Starts at bit 3, right after the three flags at bits 0, 1 and 2; 8191 = 2^13 − 1 is
            // the largest value 13 bits hold.
            this._Flags_reserved1 = new IntParamClass(this, "Flags_reserved1", 13, 0, 3, ((long)(0)), ((long)(0)), ((long)(8191)), "none", "1", "0");
            // Fills the whole of word 1, so 65535 = 2^16 − 1 is its upper bound.
            this._Flags_reserved2 = new IntParamClass(this, "Flags_reserved2", 16, 1, 0, ((long)(0)), ((long)(0)), ((long)(65535)), "none", "1", "0");
        }
        public IntParamClass Flags_SBusPlusFromCpuIsStd
        {
            get
            {
                return this._Flags_SBusPlusFromCpuIsStd;
            }
        }
        public IntParamClass Flags_SBusPlusToCpuIsStd
        {
            get
            {
                return this._Flags_SBusPlusToCpuIsStd;
            }
        }
        public IntParamClass Flags_IOStatusBits
        {
            get
            {
                return this._Flags_IOStatusBits;
            }
        }
        public IntParamClass Flags_reserved1
        {
            get
            {
                return this._Flags_reserved1;
            }
        }
        public IntParamClass Flags_reserved2
        {
            get
            {
                return this._Flags_reserved2;
            }
        }
    }
    /// <summary>
    /// Three fields over two words: two 8-wide fields share word 0, and a 16-wide field takes word
    /// 1.
    /// </summary>
    public class B10SerNoClass : RegisterClass
    {
        private IntParamClass _Segment_Year;
        private IntParamClass _Segment_Week;
        private IntParamClass _Segment_IncrementalNumber;
        public B10SerNoClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex) : 
                base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            // Range 0..100 is narrower than the 255 an 8-wide field could hold, so the parameter
            // limits the value below the bit capacity.
            this._Segment_Year = new IntParamClass(this, "Segment_Year", 8, 0, 0, ((long)(4)), ((long)(0)), ((long)(100)), "none", "1", "0");
            // Only field here whose lower bound is 1 rather than 0; its first long is also 1, so
            // it starts inside the 1..53 range.
            this._Segment_Week = new IntParamClass(this, "Segment_Week", 8, 0, 8, ((long)(1)), ((long)(1)), ((long)(53)), "none", "1", "0");
            // Upper bound 9999 is well under the 65535 a 16-wide field allows, so the stated
            // range, not the width, sets the limit.
            this._Segment_IncrementalNumber = new IntParamClass(this, "Segment_IncrementalNumber", 16, 1, 0, ((long)(0)), ((long)(0)), ((long)(9999)), "none", "1", "0");
        }
        public IntParamClass Segment_Year
        {
            get
            {
                return this._Segment_Year;
            }
        }
        public IntParamClass Segment_Week
        {
            get
            {
                return this._Segment_Week;
            }
        }
        public IntParamClass Segment_IncrementalNumber
        {
            get
            {
                return this._Segment_IncrementalNumber;
            }
        }
    }
    /// <summary>
    /// Four 8-wide fields over two words: Version and Component in word 0, then Build and Revision
    /// in word 1, each pair at bits 0 and 8.
    /// </summary>
    public class B11InfoClass : RegisterClass
    {
        private IntParamClass _Version;
        private IntParamClass _Component;
        private IntParamClass _Build;
        private IntParamClass _Revision;
        public B11InfoClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex) : 
                base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            // Range 0..99 again sits below the 255 an 8-wide field allows; Build and Revision use
            // the same limit.
            this._Version = new IntParamClass(this, "Version", 8, 0, 0, ((long)(1)), ((long)(0)), ((long)(99)), "none", "1", "0");
            // The only field in this register with a nonzero lower bound: range 32..90, with the
            // first long, 86, inside it.
            this._Component = new IntParamClass(this, "Component", 8, 0, 8, ((long)(86)), ((long)(32)), ((long)(90)), "none", "1", "0");
            // Word 1 repeats word 0's layout, low byte then high byte.
            this._Build = new IntParamClass(this, "Build", 8, 1, 0, ((long)(0)), ((long)(0)), ((long)(99)), "none", "1", "0");
            this._Revision = new IntParamClass(this, "Revision", 8, 1, 8, ((long)(0)), ((long)(0)), ((long)(99)), "none", "1", "0");
        }
        public IntParamClass Version
        {
            get
            {
                return this._Version;
            }
        }
        public IntParamClass Component
        {
            get
            {
                return this._Component;
            }
        }
        public IntParamClass Build
        {
            get
            {
                return this._Build;
            }
        }
        public IntParamClass Revision
        {
            get
            {
                return this._Revision;
            }
        }
    }
    /// <summary>
    /// Two 8-wide fields share word 0, with Min in the low byte and Maj in the high byte.
    /// </summary>
    public class B12HwVerClass : RegisterClass
    {
        private IntParamClass _Min;
        private IntParamClass _Maj;
        public B12HwVerClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex) : 
                base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            // Both fields use range 0..99 and a first value of 0.
            this._Min = new IntParamClass(this, "Min", 8, 0, 0, ((long)(0)), ((long)(0)), ((long)(99)), "none", "1", "0");
            // Placed at bit 8 above Min, so a whole-word read has Maj in the upper byte.
            this._Maj = new IntParamClass(this, "Maj", 8, 0, 8, ((long)(0)), ((long)(0)), ((long)(99)), "none", "1", "0");
        }
        public IntParamClass Min
        {
            get
            {
                return this._Min;
            }
        }
        public IntParamClass Maj
        {
            get
            {
                return this._Maj;
            }
        }
    }
    /// <summary>
    /// Declares a single 16-wide field in word 1; no field here is placed in word 0.
    /// </summary>
    public class B12FirmwareCRCClass : RegisterClass
    {
        private IntParamClass _RomCrc;
        public B12FirmwareCRCClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex) : 
                base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            // Index 1 with bit position 0 puts this field across the whole second word; 65535 =
            // 2^16 − 1 is its upper bound.
            this._RomCrc = new IntParamClass(this, "RomCrc", 16, 1, 0, ((long)(0)), ((long)(0)), ((long)(65535)), "none", "1", "0");
        }
        /// <summary>
        /// Like the other properties, returns the instance built in the constructor and offers no
        /// setter.
        /// </summary>
        public IntParamClass RomCrc
        {
            get
            {
                return this._RomCrc;
            }
        }
    }
}
