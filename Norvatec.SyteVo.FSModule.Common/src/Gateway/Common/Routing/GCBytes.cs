using Norvatec.SyteVo.FSRouting.Interfaces.Common;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Routing
{
    /// <summary>
    /// The word area bytes of a CC-Link gateway, numbered on from the <see cref="GWBytes"/> (Byte004 is
    /// the first). They lie in the second field block (the register words), which starts at offset
    /// <see cref="WordAreaStart"/>: ByteNNN is offset WordAreaStart + NNN - 4. So the default routings of
    /// 2..4 occupied stations stay within the visible register bytes; those the smaller station counts
    /// do not show are left out when the defaults are loaded.
    /// </summary>
    public static class GCBytes
    {
        public const int WordAreaStart = 14;

        public static readonly FBByteLocation Byte004 = At(4);
        public static readonly FBByteLocation Byte005 = At(5);
        public static readonly FBByteLocation Byte006 = At(6);
        public static readonly FBByteLocation Byte007 = At(7);
        public static readonly FBByteLocation Byte008 = At(8);
        public static readonly FBByteLocation Byte009 = At(9);
        public static readonly FBByteLocation Byte010 = At(10);
        public static readonly FBByteLocation Byte011 = At(11);
        public static readonly FBByteLocation Byte012 = At(12);
        public static readonly FBByteLocation Byte013 = At(13);
        public static readonly FBByteLocation Byte014 = At(14);
        public static readonly FBByteLocation Byte015 = At(15);
        public static readonly FBByteLocation Byte016 = At(16);
        public static readonly FBByteLocation Byte017 = At(17);
        public static readonly FBByteLocation Byte018 = At(18);
        public static readonly FBByteLocation Byte019 = At(19);
        public static readonly FBByteLocation Byte020 = At(20);
        public static readonly FBByteLocation Byte021 = At(21);
        public static readonly FBByteLocation Byte022 = At(22);
        public static readonly FBByteLocation Byte023 = At(23);
        public static readonly FBByteLocation Byte024 = At(24);
        public static readonly FBByteLocation Byte025 = At(25);
        public static readonly FBByteLocation Byte026 = At(26);
        public static readonly FBByteLocation Byte027 = At(27);

        private static FBByteLocation At(int number)
        {
            return (FBByteLocation)(WordAreaStart + number - 4);
        }
    }
}
