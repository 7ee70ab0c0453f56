using System;
using System.ComponentModel;
using System.Collections.Generic;

using SolsaTra.V1.Element;
using SolsaTra.V1.Misc;

namespace SolsaTra.V1.Module.ConnectableModule
{
	/// <summary>
	/// Represents the connection endpoint of one module or module class.
	/// </summary>
	/// <remarks>
	/// The endpoints of one module represents the connectors of a module, e.g. digital or analog I/Os.
	///
	/// The endpoints of a module class represent a platform-specific arrangement of
	/// connectors that a module provides. For each platform (FSM, FScm) a module class
	/// can provide alternative arrangements.
	///
	/// Derived classes may specify more details on the endpoint, such as the direction
	/// of the connection or the voltage level used.
	/// </remarks>
	public abstract class ConnectionEndpoint : Component, INotifyPropertyChanged
	{
		/// <summary>
		/// The connection state lives only in _connectedSubElement; IsConnected and
		/// ConnectedElement are derived from it.
		/// </summary>
		private ISubElement _connectedSubElement;
		private IConnectableModule _module;

		private bool _isConnectedToFsoBlock;
		private bool _isHighlighted;
		private bool _isMarked;
		private bool _isNotBestTestConfig;
		private bool _isTested;
		private bool _isUsedInLogicEditor;
		private bool _isErroneous;
		private bool _isValueDifferentOnDeviceAndLogic;

		private OnlineMonitorLedState _informationBitLedState;

		#region Properties

		/// <summary>
		/// Provides access to the sub element that is connected to the endpoint.
		/// </summary>
		/// <value>
		/// Either <see langword="null"/> or the sub element that is connected to the endpoint.
		/// </value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IElement ConnectedElement
		{
			// Raises no change notification of its own; listen for ConnectedSubElement changes
			// instead.
			get { return ConnectedSubElement == null ? null : ConnectedSubElement.Element; }
		}

		/// <summary>
		/// Provides access to the sub element that is connected to the endpoint.
		/// </summary>
		/// <value>
		/// Either <see langword="null"/> or the sub element that is connected to the endpoint.
		/// </value>
		/// <exception cref="NotSupportedException">
		/// The sub element is not of a supported type of the implementing module.
		/// </exception>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ISubElement ConnectedSubElement
		{
			get { return _connectedSubElement; }
			set
			{
				// The values are compared by reference. Assigning a different instance that is
				// equal in value still raises PropertyChanged.
				if (!object.ReferenceEquals(_connectedSubElement, value))
				{
					_connectedSubElement = value;
					OnPropertyChanged("ConnectedSubElement");
				}
			}
		}

		/// <summary>
		/// Gets the connection status of this endpoint.
		/// </summary>
		/// <value>
		/// true if a sub element is connected to the endpoint.
		/// </value>
		[Category("Data")]
		[Description("Returns true if a subelement is connected to the endpoint.")]
		[DefaultValue(false)]
		public bool IsConnected
		{
			// Also derived, so no PropertyChanged is ever raised for IsConnected itself.
			get { return ConnectedSubElement != null; }
		}

		/// <summary>
		/// Gets or sets the FSO function block connection status of the subelement of the endpoint.
		/// </summary>
		/// <value>
		/// true if the subelement of the endpoint is connected to an FSO function block in the logic.
		/// </value>
		[Category("Data")]
		[Description("true if the subelement of the endpoint is connected to an FSO function block in the logic.")]
		[DefaultValue(false)]
		public bool IsConnectedToFsoBlock
		{
			get { return _isConnectedToFsoBlock; }
			set
			{
				// Like the other flags, this raises PropertyChanged only when the value actually
				// changes.
				if (_isConnectedToFsoBlock != value)
				{
					_isConnectedToFsoBlock = value;
					OnPropertyChanged("IsConnectedToFsoBlock");
				}
			}
		}

		/// <summary>
		/// Gets the error state of this endpoint.
		/// </summary>
		/// <value>
		/// true if a sub element is connected to the endpoint and the parameter values of the subelement conflict
		/// with the possible values of the module at that endpoint.
		/// </value>
		[Category("Data")]
		[Description("true if a subelement is connected to the endpoint and the parameter values of the subelement conflict with the possible values of the module at that endpoint.")]
		[DefaultValue(false)]
		public bool IsErroneous
		{
			get { return _isErroneous; }
			set
			{
				if (_isErroneous != value)
				{
					_isErroneous = value;
					OnPropertyChanged("IsErroneous");
				}
			}
		}

		public bool IsValueDifferentOnDeviceAndLogic
		{
			get { return _isValueDifferentOnDeviceAndLogic; }
			set
			{
				if (_isValueDifferentOnDeviceAndLogic != value)
				{
					_isValueDifferentOnDeviceAndLogic = value;
					OnPropertyChanged("IsValueDifferentOnDeviceAndLogic");
				}
			}
		}

		/// <summary>
		/// Determines whether the endpoint is highlighted to distinguish it from other endpoints.
		/// </summary>
		/// <value>
		/// If true, the endpoint is highlighted. This is only useful for UI purposes.
		/// </value>
		/// <remarks>
		/// This property can be used by client applications to mark a certain endpoint of
		/// one or more modules, e.g. a result of a search or a user selection.
		/// </remarks>
		[Category("Appearance")]
		[Description("If true, the endpoint is highlighted. This is only useful for UI purposes.")]
		[DefaultValue(false)]
		public bool IsHighlighted
		{
			get { return _isHighlighted; }
			set
			{
				if (_isHighlighted != value)
				{
					_isHighlighted = value;
					OnPropertyChanged("IsHighlighted");
				}
			}
		}

		[Category("Appearance")]
		[Description("If true, the endpoint is highlighted. This is only useful for UI purposes.")]
		[DefaultValue(false)]
		public bool IsMarked
		{
			get { return _isMarked; }
			set
			{
				if (_isMarked != value)
				{
					_isMarked = value;
					OnPropertyChanged("IsMarked");
				}
			}
		}

		/// <summary>
		/// Determines whether the endpoint is tested but it's not the best test configuration.
		/// </summary>
		[Category("Data")]
		[Description("If true, the endpoint is tested but it's not the best test configuration.")]
		[DefaultValue(false)]
		public bool IsNotBestTestConfig
		{
			get { return _isNotBestTestConfig; }
			set
			{
				if (_isNotBestTestConfig != value)
				{
					_isNotBestTestConfig = value;
					OnPropertyChanged("IsNotBestTestConfig");
				}
			}
		}

		[Category("Data")]
		[Description("If true, the endpoint is tested.")]
		[DefaultValue(false)]
		public bool IsTested
		{
			get { return _isTested; }
			set
			{
				if (_isTested != value)
				{
					_isTested = value;
					OnPropertyChanged("IsTested");
				}
			}
		}

		/// <summary>
		/// Gets or sets the logic editor usage status of the subelement of the endpoint.
		/// </summary>
		/// <value>
		/// true if the subelement of the endpoint is used in the logic editor.
		/// </value>
		[Category("Data")]
		[Description("The subelement of the endpoint is used in the logic editor.")]
		[DefaultValue(false)]
		public bool IsUsedInLogicEditor
		{
			get { return _isUsedInLogicEditor; }
			set
			{
				if (_isUsedInLogicEditor != value)
				{
					_isUsedInLogicEditor = value;
					OnPropertyChanged("IsUsedInLogicEditor");
				}
			}
		}

		/// <summary>
		/// Gets or sets the LED state of the information bit.
		/// </summary>
		[Category("Data")]
		[Description("The LED state of the information bit of this endpoint.")]
		[DefaultValue(OnlineMonitorLedState.Off)]
		public OnlineMonitorLedState InformationBitLedState
		{
			get { return _informationBitLedState; }
			set
			{
				if (_informationBitLedState != value)
				{
					_informationBitLedState = value;
					OnPropertyChanged("InformationBitLedState");
				}
			}
		}

		/// <summary>
		/// Gets a value that contains the subelements that are connected via this endpoint.
		/// </summary>
		/// <value>
		/// Either <see langword="null"/> or the subelements that are connected via this endpoint.
		/// </value>
		public abstract IList<ConnectionEndpoint> Children { get; }

		/// <summary>
		/// Provides access to the module to which the endpoint belongs.
		/// </summary>
		/// <value>
		/// The module to which the endpoint belongs.
		/// </value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IConnectableModule Module
		{
			get { return _module; }
			set
			{
				// Null is rejected, even on the first assignment.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				// The module can be assigned exactly once. A second assignment throws, even when
				// it passes the same module, and no PropertyChanged is raised for Module.
				if (_module != null)
				{
					throw new NotSupportedException("The endpoint cannot change it's associated module.");
				}

				_module = value;
			}
		}

		/// <summary>
		/// Gets a value that contains a human readable description of the title.
		/// </summary>
		/// <remarks>
		/// The title uniquely identifies the connection endpoint within the scope of the containing module.
		/// Clients should not assume a specific format.
		/// </remarks>
		public virtual string Title
		{
			// Empty by default, so ToString returns an empty string until a derived class
			// overrides Title.
			get { return string.Empty; }
		}

		#endregion


		protected ConnectionEndpoint()
		{
		}

		protected ConnectionEndpoint(IContainer container)
		{
			// Once added, this endpoint is disposed along with the container.
			if (container != null)
			{
				container.Add(this);
			}
		}
		

		/// <summary>
		/// Returns the title of the connection endpoint.
		/// </summary>
		/// <returns>
		/// The title of the connection endpoint.
		/// </returns>
		public override string ToString()
		{
			return Title;
		}
		
		#region PropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Protected and virtual so that derived classes can raise notifications for their own
		/// properties and hook every notification.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;

			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}
