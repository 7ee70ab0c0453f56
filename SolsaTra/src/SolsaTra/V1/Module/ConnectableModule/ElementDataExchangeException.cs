/*
 * Serializable exception for element data exchange failures. It follows the standard exception
 * pattern and adds no fields, so serialization and deserialization pass everything through to
 * Exception.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace SolsaTra.V1.Module.ConnectableModule
{
    [Serializable]
    public class ElementDataExchangeException : Exception
    {
        public ElementDataExchangeException()
        {
        }

        public ElementDataExchangeException(string message) : base(message)
        {
        }

        public ElementDataExchangeException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ElementDataExchangeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
        }

        /// <summary>
        /// Callers must hold serialization formatter permission under code access security; the
        /// override only delegates because the type stores nothing extra.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new ArgumentNullException("info");
            base.GetObjectData(info, context);
        }
    }
}
