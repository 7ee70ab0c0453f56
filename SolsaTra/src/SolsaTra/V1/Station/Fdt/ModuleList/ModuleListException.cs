using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace SolsaTra.V1.Station.Fdt.ModuleList {
	/// <summary>
	/// Exception type regarding module list errors.
	/// </summary>
	[Serializable]
	public class ModuleListException : Exception {
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleListException"/> class.
		/// </summary>
		public ModuleListException() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleListException"/> class.
		/// </summary>
		/// <param name="message">Additional exception data.</param>
		public ModuleListException(string message) : base(message) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleListException"/> class.
		/// </summary>
		/// <param name="message">Additional exception data.</param>
		/// <param name="inner">Inner exception that caused the module list to be thrown.</param>
		public ModuleListException(string message, Exception inner) : base(message, inner) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleListException"/> class.
		/// This constructor is required for [Serializable] attribute to be correct.
		/// </summary>
		/// <param name="info">Serialization information.</param>
		/// <param name="context">Streaming context.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="info"/> is a null reference (Nothing in Visual Basic).
		/// </exception>
		protected ModuleListException(SerializationInfo info, StreamingContext context) : base(info, context) {
			// Deserialization constructor; the runtime calls it to rebuild the exception, so it
			// must keep this exact signature.
			if (info == null)
				throw new ArgumentNullException("info");
		}

		#endregion

        /// <summary>
        /// When overridden in a derived class, sets a <see cref="T:System.Runtime.Serialization.SerializationInfo"/> object
        /// with the file name, line number, column number, and other serialized information.
        /// </summary>
        /// <param name="info">Stores all the data needed to serialize or deserialize an object.</param>
        /// <param name="context">Describes the source and destination of a given serialized stream.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="info"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="T:System.Security.SecurityException">The caller does not have the required permissions.</exception>
        /// <filterpriority>2</filterpriority>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			// Checked before the base call so that a null info fails here with the parameter name.
			if (info == null)
				throw new ArgumentNullException("info");

			// The class adds no fields, so the base stores everything; any field added must be
			// written here and read back in the protected constructor.
			base.GetObjectData(info, context);
		}
	}
}
