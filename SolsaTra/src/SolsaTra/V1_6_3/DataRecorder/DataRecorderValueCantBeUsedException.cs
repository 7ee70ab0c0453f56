/*
 * An exception carrying a separate UserMessage alongside the message passed to Exception. It
 * supports serialization: GetObjectData writes the base data and then UserMessage under the key
 * "UserMessage", and the protected constructor reads that key back. Both sides must use the same
 * key, or a round trip loses UserMessage.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace SolsaTra.V1_6_3.DataRecorder
{
    [Serializable]
    public class DataRecorderValueCantBeUsedException : Exception
    {
        public DataRecorderValueCantBeUsedException(string userMessage, string message) : base(message)
        {
            UserMessage = userMessage;
        }

        public DataRecorderValueCantBeUsedException(string userMessage, string message, Exception inner)
            : base(message, inner)
        {
            UserMessage = userMessage;
        }

        /// <summary>
        /// Deserializing constructor; the base data is restored first, then UserMessage is read by
        /// the key that GetObjectData writes.
        /// </summary>
        protected DataRecorderValueCantBeUsedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            UserMessage = info.GetString("UserMessage");
        }

        /// <summary>
        /// Restricts callers to code granted serialization formatter permission; the base data goes
        /// first so Exception's own fields are saved before UserMessage.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            base.GetObjectData(info, context);
            info.AddValue("UserMessage", UserMessage);
        }

        /// <summary>
        /// Private setter: only the constructors assign it, including the deserializing one.
        /// </summary>
        public string UserMessage { get; private set; }
    }
}
