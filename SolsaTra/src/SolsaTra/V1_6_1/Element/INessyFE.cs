/*
 * Contract for a cloneable item with a name, numeric function id, major and minor version, string
 * parameters read and written by name, a byte mask, and an event for parameter changes.
 */
using System.Collections.Generic;
using System;

namespace SolsaTra.V1_6_1.Element
{
    public interface INessyFE : ICloneable
    {
        string Name { get; }
        ushort FunctionId { get; }

        byte MajorVersion { get; }
        byte MinorVersion { get; }

        string this[string paramName] { get; set; }

        IEnumerable<string> Parameters { get; }

        IEnumerable<byte> ProtectionAreaMask { get; }
        
        event EventHandler<NessyFEParamChangedEventArgs> ParameterChanged;
    }
}
