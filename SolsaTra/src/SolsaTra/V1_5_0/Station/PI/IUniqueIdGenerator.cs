/*
 * Hands out short IDs one call at a time; a second member, marked obsolete, flags given IDs as
 * already in use.
 */
using System;
using System.Collections.Generic;

namespace SolsaTra.V1_5_0.Station.PI
{
    public interface IUniqueIdGenerator
    {
        short GenerateId();

        [Obsolete("This function shouldn't be used because since Bugzilla 12002 we have two ID generators (one for regular elements and one for SDL elements).")]
        void ForceIdsInUse(IEnumerable<short> ids);
    }
}
