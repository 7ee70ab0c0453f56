/*
 * Supplies the FlexiLoop strings for a tag name view and reports visibility changes with a
 * sequence of affected objects.
 */
using System;
using System.Collections.Generic;

namespace SolsaTra.PrivateInterfaces.Module.TagNameManager
{
    public interface ITnmFlexiLoopProvider
    {
        IEnumerable<ITnmFlexiLoopString> LoopStrings { get; }

        event Action<IEnumerable<object>> VisibilityChanged;
    }
}
