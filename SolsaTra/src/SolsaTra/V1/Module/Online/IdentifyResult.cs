/*
 * Holds the outcome of an identification as two lists: a ModuleDataList tagged Pml and a list of
 * InsertDtmInfo entries. Each list is created the first time its property is read. Equality and
 * hashing look only at the stored list references through object.Equals. Two results are therefore
 * equal when they hold the same list instances, or when the same lists are still unset on both.
 */
using System;
using System.Collections.Generic;
using SolsaTra.V1.Station.Fdt.ModuleList;

namespace SolsaTra.V1.Module.Online
{
    public struct IdentifyResult : IEquatable<IdentifyResult>
    {
        private ModuleDataList _pml;
        private List<InsertDtmInfo> _sdlElements;

        public ModuleDataList Pml
        {
            get
            {
                if (_pml == null)
                {
                    _pml = new ModuleDataList(ListType.Pml);
                }
                return _pml;
            }
        }

        public IList<InsertDtmInfo> SdlElements
        {
            get
            {
                if (_sdlElements == null)
                {
                    _sdlElements = new List<InsertDtmInfo>();
                }
                return _sdlElements;
            }
        }

        public override bool Equals(object obj)
        {
            return obj is IdentifyResult && Equals((IdentifyResult)obj);
        }

        public override int GetHashCode()
        {
            // An unset list contributes 0, which matches how Equals treats two unset fields as
            // equal.
            return (_pml == null ? 0 : _pml.GetHashCode()) ^ (_sdlElements == null ? 0 : _sdlElements.GetHashCode());
        }

        public static bool operator ==(IdentifyResult obj1, IdentifyResult obj2)
        {
            return obj1.Equals(obj2);
        }

        public static bool operator !=(IdentifyResult obj1, IdentifyResult obj2)
        {
            return !(obj1 == obj2);
        }

        public bool Equals(IdentifyResult other)
        {
            return object.Equals(_pml, other._pml) && object.Equals(_sdlElements, other._sdlElements);
        }
    }
}
