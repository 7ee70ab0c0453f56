/*
 * Carries a failure from an online operation along with an optional second text, UserMessage,
 * which is kept apart from the exception's own Message. Each constructor either leaves UserMessage
 * null or sets it from its last argument. GetObjectData writes UserMessage under a key, and the
 * private serialization constructor reads it back under the same key, so the value survives a
 * round trip through a formatter.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace SolsaTra.V1.Module.Online
{
    [Serializable]
    public class HeadOnlineOperationsException : Exception
    {
        private string _userMessage;

        public string UserMessage { get { return _userMessage; } private set { _userMessage = value; } }

        public HeadOnlineOperationsException()
        {
        }

        public HeadOnlineOperationsException(string message)
            : base(message)
        {
        }

        public HeadOnlineOperationsException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Message keeps the diagnostic text, and userMessage goes only into UserMessage.
        /// </summary>
        public HeadOnlineOperationsException(string message, string userMessage)
            : base(message)
        {
            UserMessage = userMessage;
        }

        public HeadOnlineOperationsException(string message, Exception inner, string userMessage)
            : base(message, inner)
        {
            UserMessage = userMessage;
        }

        private HeadOnlineOperationsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // This reads back the key that GetObjectData writes. If only one side is renamed,
            // GetString finds no such entry and deserialization fails.
            UserMessage = info.GetString("_userMessage");
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            base.GetObjectData(info, context);
            info.AddValue("_userMessage", UserMessage);
        }
    }
}
