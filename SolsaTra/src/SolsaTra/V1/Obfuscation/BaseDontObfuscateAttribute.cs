/*
 * Abstract base for marker attributes that carry an optional Reason text. ToString returns that
 * text, which is null unless it is set.
 */
using System;

namespace SolsaTra.V1.Obfuscation
{
    public abstract class BaseDontObfuscateAttribute : Attribute
    {
        private string _reason;

        public string Reason { get { return _reason; } set { _reason = value; } }

        public override string ToString()
        {
            return Reason;
        }

        protected BaseDontObfuscateAttribute()
        {
        }
    }
}
