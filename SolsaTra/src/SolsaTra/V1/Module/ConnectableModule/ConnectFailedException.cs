using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace SolsaTra.V1.Module.ConnectableModule
{
	/// <summary>
	/// An exception that is thrown when an operation to modify the connection of a module failed.
	/// </summary>
	[Serializable]
	public class ConnectFailedException : Exception
	{
		/// <summary>
		/// The endpoints are typed as object. When the exception is serialized, they must
		/// themselves be serializable, or GetObjectData fails.
		/// </summary>
		private object _connectionEndpoint1;

		private object _connectionEndpoint2;

		private ConnectAction _action;

		public object ConnectionEndpoint1
		{
			get { return _connectionEndpoint1; }
		}

		public object ConnectionEndpoint2
		{
			get { return _connectionEndpoint2; }
		}

		public ConnectAction Action
		{
			get { return _action; }
		}

		/// <summary>
		/// Initializes an instance of the ConnectFailedException class.
		/// </summary>
		public ConnectFailedException()
			: base()
		{
		}

		/// <summary>
		/// Initializes an instance of the ConnectFailedException class with a specified message.
		/// </summary>
		/// <param name="message">The message containing the details.</param>
		public ConnectFailedException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes an instance of the ConnectFailedException class with a specified message
		/// containing the details and the exception which caused the ConnectFailedException.
		/// </summary>
		/// <param name="message">The message containing the details.</param>
		public ConnectFailedException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// The endpoints stay null here. In the endpoint-only constructor, Action keeps the default
		/// ConnectAction value.
		/// </summary>
		public ConnectFailedException(string message, ConnectAction action)
			: base(message)
		{
			_action = action;
		}

		public ConnectFailedException(string message, object connectionEndpoint1, object connectionEndpoint2)
			: base(message)
		{
			_connectionEndpoint1 = connectionEndpoint1;
			_connectionEndpoint2 = connectionEndpoint2;
		}

		/// <summary>
		/// Initializes an instance of the ConnectFailedException class with a specified message
		/// containing the details, the adjacent FSquare objects and the connection direction.
		/// </summary>
		public ConnectFailedException(string message, ConnectAction action, object connectionEndpoint1, object connectionEndpoint2)
			: base(message)
		{
			_action = action;
			_connectionEndpoint1 = connectionEndpoint1;
			_connectionEndpoint2 = connectionEndpoint2;
		}

		/// <summary>
		/// Initializes an instance of the ConnectFailedException class with serialized data.
		/// </summary>
		/// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
		protected ConnectFailedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}

			// These keys must match the names written in GetObjectData. Renaming one breaks
			// deserialization of exceptions that were serialized earlier.
			_connectionEndpoint1 = info.GetValue("_connectionEndpoint1", typeof(object));
			_connectionEndpoint2 = info.GetValue("_connectionEndpoint2", typeof(object));
			_action = (ConnectAction) info.GetValue("_action", typeof(ConnectAction));
		}

		/// <summary>
		/// Sets the serialization info with the data of the exception.
		/// </summary>
		/// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}

			// The base data is written first so that the message, inner exception and stack trace
			// are stored alongside the extra fields.
			base.GetObjectData(info, context);
			info.AddValue("_connectionEndpoint1", _connectionEndpoint1);
			info.AddValue("_connectionEndpoint2", _connectionEndpoint2);
			info.AddValue("_action", _action);
		}
	}
}
