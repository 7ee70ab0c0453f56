using System.ComponentModel;

using SolsaTra.V1.Station.Online;
using SolsaTra.V1.Station.UI;

namespace SolsaTra.V1.Hint
{
	/// <summary>
	/// <para>
	/// Represents the complete status of the FSquare application
	/// at a single point in time.
	/// </para>
	/// <para>
	/// Any modules that modify the status must update the value of <see cref="ApplicationState"/>.
	/// This instance can be used to determine whether the modification is allowed.
	/// </para>
	/// </summary>
	public class ApplicationState : INotifyPropertyChanged
	{
		/// <summary>
		/// Starts as Offline; the other state fields start at their enum's zero value, and
		/// ActiveView starts as null.
		/// </summary>
		private OnlineState _onlineState = OnlineState.Offline;

		private StationView _activeView;
		private bool _isHeadSpecified;
		private StationConfigState _configState;
		private LogicEditorState _logicEditorState;
		private StationRunState _runState;

		#region Properties

		/// <summary>
		/// Active View of the hosting application
		/// </summary>
		public StationView ActiveView
		{
			get { return _activeView; }
			set
			{
				// Each setter raises PropertyChanged only on a real change, so assigning the same
				// value again notifies nobody.
				if (_activeView != value)
				{
					_activeView = value;
					OnPropertyChanged("ActiveView");
				}
			}
		}

		/// <summary>
		/// Tells whether the head module is specified or not.
		/// </summary>
		public bool IsHeadSpecified
		{
			get { return _isHeadSpecified; }
			set
			{
				if (_isHeadSpecified != value)
				{
					_isHeadSpecified = value;
					OnPropertyChanged("IsHeadSpecified");
				}
			}
		}

		public StationConfigState ConfigState
		{
			get { return _configState; }
			set
			{
				if (_configState != value)
				{
					_configState = value;
					OnPropertyChanged("ConfigState");
				}
			}
		}

		public LogicEditorState LogicEditorState
		{
			get { return _logicEditorState; }
			set
			{
				if (_logicEditorState != value)
				{
					_logicEditorState = value;
					OnPropertyChanged("LogicEditorState");
				}
			}
		}

		/// <summary>
		/// Gets the current value of the <see cref="OnlineState"/>.
		/// </summary>
		public OnlineState OnlineState
		{
			get { return _onlineState; }
			set
			{
				if (_onlineState != value)
				{
					_onlineState = value;
					OnPropertyChanged("OnlineState");
				}
			}
		}

		public StationRunState RunState
		{
			get { return _runState; }
			set
			{
				if (_runState != value)
				{
					_runState = value;
					OnPropertyChanged("RunState");
				}
			}
		}

		#endregion

		#region PropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			// The handler is copied first so that a subscriber removed between the null check and
			// the call cannot cause a NullReferenceException.
			PropertyChangedEventHandler handler = PropertyChanged;

			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}
