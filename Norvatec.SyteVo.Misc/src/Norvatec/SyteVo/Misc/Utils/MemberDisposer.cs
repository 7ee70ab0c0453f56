using System;

namespace Norvatec.SyteVo.Misc.Utils
{
    /// <summary>Disposes a member that may be null and clears it.</summary>
    public static class MemberDisposer
    {
        public static void Dispose<T>(ref T member) where T : class, IDisposable
        {
            if (member != null)
            {
                member.Dispose();
                member = null;
            }
        }

        /// <summary>Disposes the object if it is disposable.</summary>
        public static void DisposeIfNotNull(object obj)
        {
            var disposable = obj as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }
}
