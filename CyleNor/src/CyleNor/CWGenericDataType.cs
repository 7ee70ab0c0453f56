using System;
using System.Text;
using CWBaseDefinitions;

namespace CyleNor
{
	public delegate void ObjectChanged(CWGenericDataType NewValue); 
	public delegate void HandlingChanged(CWBaseDefinitions.HANDLING NewValue); 
	public delegate void ValidityChanged(bool NewValue); 
	public delegate void AvailableChanged(bool NewValue); 
	public delegate void UnitChanged(string NewValue); 
	public delegate void StatusChanged(CWBaseDefinitions.OBJECT_STATUS NewValue); 
	public delegate void ValueChanged(object NewValue);
	public delegate void RangeChanged(object[] Ranges); 
	public delegate void ValidEnumsChanged(int[] ValidEnums);
	public delegate void IconChanged(int iconIndex);

	/// <summary>
	/// LOCAL is used by every constructor except the one that takes a kind explicitly, and by the
	/// copy.
	/// </summary>
	public enum KIND {LOCAL = 0x00,SYSTEM = 0x01};

	/// <summary>
	/// A single variable holds one of six value types, chosen once by the initial value. Typed
	/// accessors convert between integral types where the target can hold the value and throw
	/// otherwise. Each change notifies the listeners registered for that aspect.
	/// </summary>
	public class CWGenericDataType : ICWBinaryObject
	{
		///////////////////////////////////////////////////////////////////////////
		//
		// Variable declaration
		//

		// 06.04.2005 Added capability of defining a list of enum values
		//  which are allowed for this variable
		//  Inside the CWVisionObjectServer there is an UpdateStatus function that
		//  searches this enums and dependend varibles if a value gets changed
		private int[]			m_ValidEnums;  

		// Local/System ie.
		private KIND				_Kind ; 

		// Icon Index in the ICommandWare icon catalogue
		private int					_IconIndex ;  

		// Storage of object specific object
		private object				_CustomInfo ; 

		// Events for communicaton with CWVariableServer or other classes, which are need 
		// to be synchonized with the value
		private ObjectChanged	m_Delegates ; 
		// Event for communication with GUI-Elements for updating value fields
		private HandlingChanged	m_HandlingDelegates ; 
		// Event for communication with GUI-Elements for updating value fields
		private ValidityChanged	m_ValidityDelegates ; 
		// Event for communication with GUI-Elements for updating value fields		
		private AvailableChanged	m_AvailableDelegates ; 
		// Event for communication with GUI-Elements for updating value fields
		private UnitChanged		m_UnitDelegates ; 
		// Event for communication with GUI-Elements for updating value fields
		private StatusChanged	m_StatusDelegates ; 
		// Event for communication with GUI-Elements for updating value fields
		private ValueChanged		m_ValueDelegates ; 
		// Event for communication with GUI-Elements for updating value fields
		private RangeChanged		m_RangeDelegates ; 
		private ValidEnumsChanged m_ValidEnumsDelegates ; 
		private IconChanged		m_IconDelegates;
		private ValueChanged		m_ValueGUIDelegates;

		// informations about the variable
		private int						m_ID; 
		private CWBaseDefinitions.DATASET					_dataset; 
		private string					m_Name; // name of the variable
		private CWBaseDefinitions.DATATYPES					m_DataType; // internal datatype
		private object					m_DefaultValue; // default value
		

		// actual value of the variable
		private string					m_String ; 
		private byte					m_Byte ; 
		private ushort					m_UShort ; 
		private short					m_Short ; 
		private int						m_Int ; 
		private float					m_Float ; 

		// informations about the variable
		private string					m_Unit; // unit of the value
		private CWBaseDefinitions.OBJECT_STATUS					m_Status; // status of the object
		private CWBaseDefinitions.HANDLING						m_Handling; // data type (READWRITE, READONLY, ...)

		// added since 1.3
		private bool					m_Validity; // should the value be allowed for simulation
		private bool					_bAvailable; // is the value available for reading eg. CW value update eg. after setting it
		private CWBaseDefinitions.PERSISTENT					m_enPersistentType; // Undefined/Calibration/ActualValue/... persistancy of variable
		private int						_iPaddingSize; // Number of padding charakters if type of string
		private char					_chPaddingChar = ' '; // Prefered padding charakter if type of string
		private bool					m_bExportVariable; // should the variable shown in iCommandWare be exported to the serial interface

		// added  in 1.9
		private object[]				m_Ranges; //typed array of object size of two being range bottom and upper range limit

		// 07.04.2005: ScalingFactor 
		// Because the ScaledValue behaviour will change the meaning and the internal handling
		// of scaling factors, a revision in engine and in applications will be needed
		// All changes should be performed in the enginge without any changes necessary in the
		// CWBaseDefinitions. All applications should be handled based on the guideline of not
		// using get or set of the SacingFactor by its self and always using or updating the 
		// ScaledValue only
		// In the first implementation the scaling factor will only be changed through the CAN
		// interface
		private object					_ScalingFactor; 


		///////////////////////////////////////////////////////////////////////////
		//
		// Basic class functions, which need to be inherited from the business object
		//  In the first iteration, the constructur is only able to define value types
		//  but not include ranges, units, hadling, etc. for the value/object

		public CWGenericDataType(string NewName,
			object NewValue,
			string NewUnit)
		{	
			Initialize(NewName, 
				NewValue, 
				NewUnit, 
				CWBaseDefinitions.HANDLING.READWRITE, 
				true, KIND.LOCAL, null, null,
				CWBaseDefinitions.PERSISTENT.VALUE,
				false);
		}
		public CWGenericDataType(string NewName,
			object NewValue,
			string NewUnit,
			CWBaseDefinitions.PERSISTENT persistentType)
		{	
			Initialize(NewName, NewValue, NewUnit, 
				CWBaseDefinitions.HANDLING.READWRITE, 
				true, KIND.LOCAL, null, null,
				persistentType,
				false);
		}
		public CWGenericDataType(string NewName,
			object NewValue, 
			string NewUnit,
			object LowerRange,
			object UpperRange,
			CWBaseDefinitions.PERSISTENT persistentType)
		{	
			Initialize(NewName, NewValue, NewUnit, 
				CWBaseDefinitions.HANDLING.READWRITE, 
				true, KIND.LOCAL, LowerRange, UpperRange,
				persistentType,
				false);
		}
		public CWGenericDataType(
			string NewName, 
			object NewValue, 
			string NewUnit,  
			CWBaseDefinitions.HANDLING NewHandling, 
			bool NewValidity,
			CWBaseDefinitions.PERSISTENT persistentType)
		{	
			Initialize(NewName, NewValue, NewUnit, NewHandling, NewValidity, KIND.LOCAL, null, null,
				persistentType, false);
		}
		public CWGenericDataType(
			string NewName, 
			object NewValue, 
			string NewUnit,  
			CWBaseDefinitions.HANDLING NewHandling, 
			bool NewValidity,
			KIND kind,
			object LowerRange,
			object UpperRange,
			CWBaseDefinitions.PERSISTENT persistentType)
		{	
			Initialize(NewName, NewValue, NewUnit, NewHandling, NewValidity, kind, LowerRange, UpperRange,
				persistentType, false);
		}
		public CWGenericDataType(CWGenericDataType data)
		{
			// The copy gets the value of data but not its ID, DataSet, ValidEnums, padding,
			// ScalingFactor, IconIndex, CustomInfo or any delegates. The range is set afterwards
			// because Initialize receives no limits here. If the limits of data do not convert for
			// the new DataType, SetRange sets Ranges to null.
			Initialize(data.Name, data.Value, data.Unit,
				data.Handling, data.Validity, data.Kind, null, null, data.MakePersistent,
				data.ExportVariable);
			// Ranges can be null on data when an earlier SetRange failed to convert a limit.
			if (data.Ranges != null)
			{
				SetRange(data.Ranges[0],data.Ranges[1]);
			}
		}

		private void Initialize(
			string NewName, 
			object NewValue, 
			string NewUnit,  
			CWBaseDefinitions.HANDLING NewHandling, 
			bool NewValidity,
			object LowerRange,
			object UpperRange,
			CWBaseDefinitions.PERSISTENT persistentType)
		{
			Initialize(NewName, NewValue, NewUnit, NewHandling, NewValidity, KIND.LOCAL, LowerRange, UpperRange,
				persistentType, false);
		}

		private void Initialize(
			string NewName, 
			object NewValue, 
			string NewUnit,  
			CWBaseDefinitions.HANDLING NewHandling, 
			bool NewValidity,
			KIND kind,
			object LowerRange,
			object UpperRange,
			CWBaseDefinitions.PERSISTENT persistentType,
			bool bExport)
		{
			// the type of the initial value defines the internal datatype
			if (NewValue.GetType() == Type.GetType("System.String"))
			{
				m_DataType = CWBaseDefinitions.DATATYPES.TYPE_STRING;
				// PadString runs while PaddingSize is still 0, so the initial string is stored
				// unchanged.
				m_String = PadString((string)NewValue);
			}
			else if (NewValue.GetType() == Type.GetType("System.Byte"))
			{
				m_DataType = CWBaseDefinitions.DATATYPES.TYPE_BYTE;
				m_Byte = (byte)NewValue;
			}
			else if (NewValue.GetType() == Type.GetType("System.Single"))
			{
				m_DataType = CWBaseDefinitions.DATATYPES.TYPE_FLOAT;
				m_Float = (float)NewValue;
			}
			else if (NewValue.GetType() == Type.GetType("System.Int32"))
			{
				m_DataType = CWBaseDefinitions.DATATYPES.TYPE_INT;
				m_Int = (int)NewValue;
			}
			else if (NewValue.GetType() == Type.GetType("System.UInt16"))
			{
				m_DataType = CWBaseDefinitions.DATATYPES.TYPE_USHORT;
				m_UShort = (ushort)NewValue;
			}
			else if (NewValue.GetType() == Type.GetType("System.Int16"))
			{
				m_DataType = CWBaseDefinitions.DATATYPES.TYPE_SHORT;
				m_Short = (short)NewValue;
			}
			else
				throw new Exception("DataType not recognized");

			// DefaultValue keeps the object as passed, not the padded copy.
			m_DefaultValue = NewValue;
			m_Name = NewName;
			m_Unit = NewUnit;
			// Every new variable starts BLANK, not available, with icon 5 and no ValidEnums or
			// ScalingFactor.
			m_Status = CWBaseDefinitions.OBJECT_STATUS.BLANK;
			m_Handling = NewHandling;
			m_Validity = NewValidity;
			m_enPersistentType = persistentType;
			m_bExportVariable = bExport;
			_Kind = kind;
			_IconIndex = 5;

			// Both branches call SetRange. The call in the else branch still creates a two-slot
			// array of nulls, so Ranges is never null after construction unless a limit fails to
			// convert.
			if (LowerRange != null || UpperRange != null)
			{
				SetRange(LowerRange, UpperRange);
			}
			else
			{
				SetRange(null, null);
			}
		}

		public bool SetValidEnumRange(int iStart, int iEnd)
		{
			bool bResult = false;
			// if we get iEnd == iStart, we may simply call SetValidEnums(iStart)
			if(iEnd > iStart)
			{
				int[] iTemp = new int[iEnd-iStart+1];
				int counter = iStart;
				for(int i=0; i<=iEnd-iStart; i++)
				{
					iTemp[i] = counter++;
				}
				ValidEnums = iTemp;
				bResult = true;
			}
			return bResult;
		}

		public bool SetValidEnums(params int[] iIndices)
		{ 
			ValidEnums = iIndices;
			return true;
		}

		public int[] ValidEnums
		{
			get
			{
				return m_ValidEnums;
			}
			set
			{
				// The array is stored and passed on by reference, so later changes made through it
				// affect validation without any notification.
				m_ValidEnums = value;
				if (m_ValidEnumsDelegates != null)
					m_ValidEnumsDelegates(value);
			}
		}

		public KIND Kind
		{
			get
			{
				return _Kind;
			}
		}

		/// <summary>
		/// Index into icon catalog of generic data types
		/// </summary>
		public int IconIndex
		{
			get{return _IconIndex;}
			set
			{
				_IconIndex = value;
				if(m_IconDelegates != null)
					m_IconDelegates(value);
			}
		}


		public object CustomInfo
		{
			get{return (_CustomInfo);}
			set{_CustomInfo = value;}
		}

		public ValueChanged ValueGUIDelegates
		{
			get{return m_ValueGUIDelegates;}
			set{m_ValueGUIDelegates = value;}
		}


		///////////////////////////////////////////////////////////////////////////
		//
		// Management functions for communication with CWVariable
		//
		public void AddDelegate(ObjectChanged Delegates)
		{	
			m_Delegates += Delegates;
		}

		public void RemoveDelegate(ObjectChanged Delegates)
		{
			m_Delegates -= Delegates;
		}

		// added with 1.4
		// other Delegates for global accessibility of variables
		public void AddHandlingDelegate(HandlingChanged Delegates)
		{	
			m_HandlingDelegates += Delegates;
		}

		public void RemoveHandlingDelegate(HandlingChanged Delegates)
		{
			m_HandlingDelegates -= Delegates;
		}

		public void AddValidityDelegate(ValidityChanged Delegates)
		{	
			m_ValidityDelegates += Delegates;
		}

		public void RemoveValidityDelegate(ValidityChanged Delegates)
		{
			m_ValidityDelegates -= Delegates;
		}

		public void AddAvailableDelegate(AvailableChanged Delegates)
		{	
			m_AvailableDelegates += Delegates;
		}

		public void RemoveAvailableDelegate(AvailableChanged Delegates)
		{
			m_AvailableDelegates -= Delegates;
		}

		public void AddUnitDelegate(UnitChanged Delegates)
		{	
			m_UnitDelegates += Delegates;
		}

		public void RemoveUnitDelegate(UnitChanged Delegates)
		{
			m_UnitDelegates -= Delegates;
		}

		public void AddStatusDelegate(StatusChanged Delegates)
		{	
			m_StatusDelegates += Delegates;
		}

		public void RemoveStatusDelegate(StatusChanged Delegates)
		{
			m_StatusDelegates -= Delegates;
		}

		public void AddValueDelegate(ValueChanged Delegates)
		{	
			m_ValueDelegates += Delegates;
		}

		public void RemoveValueDelegate(ValueChanged Delegates)
		{
			m_ValueDelegates -= Delegates;
		}

		public void AddRangeDelegate(RangeChanged Delegates)
		{	
			m_RangeDelegates += Delegates;
		}

		public void RemoveRangeDelegate(RangeChanged Delegates)
		{
			m_RangeDelegates -= Delegates;
		}

		public void AddValidEnumsDelegate(ValidEnumsChanged Delegates)
		{	
			m_ValidEnumsDelegates += Delegates;
		}

		public void RemoveValidEnumsDelegate(ValidEnumsChanged Delegates)
		{
			m_ValidEnumsDelegates -= Delegates;
		}

		public void AddIconDelegate(IconChanged Delegates)
		{
			m_IconDelegates += Delegates;
		}

		public void RemoveIconDelegate(IconChanged Delegates)
		{
			m_IconDelegates -= Delegates;
		}

		///////////////////////////////////////////////////////////////////////////
		//
		// Public properties
		//
		public int ID
		{
			get
			{
				return m_ID;
			}
		}

		/// <summary>
		/// Property to set internally the ID of the object. This option is only
		/// allowed through assembly access, CWVariableServer is a friend assembly
		/// </summary>
		internal void SetID(int NewID)
		{
			m_ID = NewID;
		}

		public CWBaseDefinitions.DATASET DataSet
		{
			get
			{
				return _dataset;
			}
		}

		/// <summary>
		/// Property to set the DataSize of the object. This option is only
		/// allowed through assembly access, CWVariableServer is a friend assembly
		/// </summary>
		internal CWBaseDefinitions.DATASET SetDataSet
		{
			set
			{
				_dataset = value;
			}
		}
		
		public string Name
		{
			get
			{
				return m_Name;
			}
		}

		public CWBaseDefinitions.DATATYPES DataType
		{
			get
			{
				return m_DataType;
			}
		}

		public object DefaultValue
		{
			get
			{
				return m_DefaultValue;
			}
		}

		public object Value
		{
			get
			{
				switch (m_DataType)
				{
					case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
						return m_Byte;
					case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
						return m_UShort;
					case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
						return m_Short;
					case CWBaseDefinitions.DATATYPES.TYPE_INT:
						return m_Int;
					case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
						return m_Float;
					case CWBaseDefinitions.DATATYPES.TYPE_STRING:
						return m_String;
					default:
						throw new Exception("DataType not recognized");
				}
			}
			set
			{
				switch (m_DataType)
				{
					case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
						// Convert throws on overflow, for example 300 for a BYTE, or on text that
						// does not parse. The old value then stays and no listener is called. A
						// float converted to an integral type is rounded, not cut off.
						m_Byte = Convert.ToByte(value);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
						m_UShort = Convert.ToUInt16(value);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
						m_Short = Convert.ToInt16(value);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_INT:
						m_Int = Convert.ToInt32(value);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
						m_Float = Convert.ToSingle(value);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_STRING:
						m_String = PadString(Convert.ToString(value));
						break;
					default:
						throw new Exception("DataType not recognized");
				}

				// inner object delegates for automatic update
				if (m_Delegates != null)
					m_Delegates(this);

				// delegates for any required notification
				if (m_ValueDelegates != null)
					switch (m_DataType)
					{
						case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
							m_ValueDelegates(m_Byte);
							break;
						case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
							m_ValueDelegates(m_UShort);
							break;
						case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
							m_ValueDelegates(m_Short);
							break;
						case CWBaseDefinitions.DATATYPES.TYPE_INT:
							m_ValueDelegates(m_Int);
							break;
						case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
							m_ValueDelegates(m_Float);
							break;
						case CWBaseDefinitions.DATATYPES.TYPE_STRING:
							m_ValueDelegates(m_String);
							break;
						default:
							break;
					}
				
				// delegates for GUI objects
				if (m_ValueGUIDelegates != null)
					switch (m_DataType)
					{
						case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
							m_ValueGUIDelegates(m_Byte);
							break;
						case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
							m_ValueGUIDelegates(m_UShort);
							break;
						case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
							m_ValueGUIDelegates(m_Short);
							break;
						case CWBaseDefinitions.DATATYPES.TYPE_INT:
							m_ValueGUIDelegates(m_Int);
							break;
						case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
							m_ValueGUIDelegates(m_Float);
							break;
						case CWBaseDefinitions.DATATYPES.TYPE_STRING:
							m_ValueGUIDelegates(m_String);
							break;
						default:
							break;
					}

				// notify for get and set before inner object allows for ScaledValue
				if (m_StatusDelegates != null)
					m_StatusDelegates(this.Status);
			}
		}

		// ScaledValue is totaly new and shall only be used by app programmers
		// Special care needs to be taken if there is a ScalingFactor defined, since 
		// the allow the realtime controller to write very accurate values instead of writing
		// a lesser accurate object, ie. the realtime controller may write float to a short value
		// that represents the ScalignFactor*value in the software object as a short value
		// Thus this abstraction only returns a scaled value for get
		public object ScaledValue
		{
			get
			{
				// if no ScalingFactor is assigned return the object according to its datatype
				// if no ScalingFactor there is no change in the myths of CW
				if (_ScalingFactor == null)
				{
					switch (m_DataType)
					{
						case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
							return m_Byte;
						case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
							return m_UShort;
						case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
							return m_Short;
						case CWBaseDefinitions.DATATYPES.TYPE_INT:
							return m_Int;
						case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
							return m_Float;
						case CWBaseDefinitions.DATATYPES.TYPE_STRING:
							return m_String;
						default:
							throw new Exception("DataType not recognized");
					}
				}
				// If ScalingFactor exist, all integral types need to be internaly 
				// float values and the return value of the get shall bei a scaled value
				// and be a float type return value
				// It is expected that the use of this property will change the handling
				// of the object.Value property as well as the original CW DataTypes enum
				// need to be revised for the next update/release
				else
				{
					switch (m_DataType)
					{
						case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
							// Integral values are multiplied as float. For example, a short of 123
							// with factor 0.1 gives about 12.3f. The result is always a boxed
							// float, even for integral DataTypes, and strings are never scaled.
							return (m_Byte * Convert.ToSingle(_ScalingFactor));
						case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
							return (m_UShort * Convert.ToSingle(_ScalingFactor));
						case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
							return (m_Short * Convert.ToSingle(_ScalingFactor));
						case CWBaseDefinitions.DATATYPES.TYPE_INT:
							return (m_Int * Convert.ToSingle(_ScalingFactor));
						case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
							return (m_Float * Convert.ToSingle(_ScalingFactor));
						case CWBaseDefinitions.DATATYPES.TYPE_STRING:
							return m_String;
						default:
							throw new Exception("DataType not recognized");
					}
				}
			}
		}


		public void SetValue(object newValue, bool bAvailable)
		{
			switch (m_DataType)
			{
				case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
					m_Byte = Convert.ToByte(newValue);
					break;
				case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
					m_UShort = Convert.ToUInt16(newValue);
					break;
				case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
					m_Short = Convert.ToInt16(newValue);
					break;
				case CWBaseDefinitions.DATATYPES.TYPE_INT:
					m_Int = Convert.ToInt32(newValue);
					break;
				case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
					m_Float = Convert.ToSingle(newValue);
					break;
				case CWBaseDefinitions.DATATYPES.TYPE_STRING:
					m_String = PadString(Convert.ToString(newValue));
					break;
				default:
					throw new Exception("DataType not recognized");
			}

			// inner object delegates for automatic update
			if (m_Delegates != null)
				m_Delegates(this);

			// delegates for any required notification
			if (m_ValueDelegates != null)
				switch (m_DataType)
				{
					case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
						m_ValueDelegates(m_Byte);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
						m_ValueDelegates(m_UShort);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
						m_ValueDelegates(m_Short);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_INT:
						m_ValueDelegates(m_Int);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
						m_ValueDelegates(m_Float);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_STRING:
						m_ValueDelegates(m_String);
						break;
					default:
						break;
				}
				
			// delegates for GUI objects
			if (m_ValueGUIDelegates != null)
				switch (m_DataType)
				{
					case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
						m_ValueGUIDelegates(m_Byte);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
						m_ValueGUIDelegates(m_UShort);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
						m_ValueGUIDelegates(m_Short);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_INT:
						m_ValueGUIDelegates(m_Int);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
						m_ValueGUIDelegates(m_Float);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_STRING:
						m_ValueGUIDelegates(m_String);
						break;
					default:
						break;
				}

			// notify for get and set before inner object allows for ScaledValue
			if (m_StatusDelegates != null)
				m_StatusDelegates(this.Status);

			// Available is set only after all notifications, so listeners still see the old flag
			// while they run.
			Available = bAvailable;
		}

		/// <summary>
		/// Stores without padding checks on type only, and calls no delegates and leaves Available
		/// as it is. Use it for loading values when listeners must not react.
		/// </summary>
		public object InitValue
		{
			set
			{
				switch (m_DataType)
				{
					case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
						m_Byte = Convert.ToByte(value);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
						m_UShort = Convert.ToUInt16(value);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
						m_Short = Convert.ToInt16(value);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_INT:
						m_Int = Convert.ToInt32(value);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
						m_Float = Convert.ToSingle(value);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_STRING:
						m_String = PadString(Convert.ToString(value));
						break;
					default:
						throw new Exception("DataType not recognized");
				}
			}
		}

		public string String
		{
			get
			{
				if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_STRING)
					return m_String;
				else
				{
					if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_BYTE)
						return Convert.ToString(m_Byte);
					else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_USHORT)
						return Convert.ToString(m_UShort);
					else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_SHORT)
						return Convert.ToString(m_Short);
					else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_INT)
						return Convert.ToString(m_Int);
					else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_FLOAT)
						return Convert.ToString(m_Float);
					else
						throw new Exception("Value is not of type String or not Convertable to String");
				}
			}
			set
			{
				if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_STRING)
				{
					// Unlike Value, this setter does not notify status listeners. It always ends
					// with Available false.
					m_String = PadString(value);
					if(m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_String);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_String);
					// 
					// set Available to false to invoke the GatewayDispatcher
					//
					Available = false;
				}
				else
					throw new Exception("Value is not of type String");
			}
		}

		public byte Byte
		{
			get
			{
				if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_BYTE)
					return m_Byte;
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_USHORT)
					return Convert.ToByte(m_UShort);
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_SHORT)
					return Convert.ToByte(m_Short);
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_INT)
					return Convert.ToByte(m_Int);
				else
					throw new Exception("Value is not of type Byte or not convertable to byte");
			}
			set
			{
				// Writing through Byte also fits USHORT, SHORT and INT variables, and each branch
				// notifies with its own stored type.
				if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_BYTE)
				{
					m_Byte = Convert.ToByte(value);
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_Byte);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_Byte);
				}
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_USHORT)
				{
					m_UShort = Convert.ToUInt16(value);
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_UShort);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_UShort);
				}
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_SHORT)
				{
					m_Short = Convert.ToInt16(value);
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_Short);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_Short);
				}
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_INT)
				{
					m_Int = Convert.ToInt32(value);
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_Int);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_Int);
				}
				else
					throw new Exception("Value is not of type Byte or Int");

				// 22/05/2005 2.13.1 Provide no information about successfull write which is
				//		essential for Real Hardware Variables
				Available = false;
			}
		}

		public ushort UShort
		{
			get
			{
				if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_USHORT)
					return m_UShort;
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_SHORT)
					return Convert.ToUInt16(m_Short);
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_INT)
					return Convert.ToUInt16(m_Int);
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_BYTE)
					return Convert.ToUInt16(m_Byte);
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_STRING)
				{
					// A failure to parse the stored string is thrown again as a general Exception,
					// and the original exception is lost.
					try
					{
						return Convert.ToUInt16(m_String);
					}
					catch
					{
						throw new Exception("Value is not convertable to ushort");
					}
				}
				else
					throw new Exception("Value is not of type UShort, Int, Byte or String");
			}
			set
			{
				if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_USHORT)
				{
					m_UShort = value;
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_UShort);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_UShort);
				}
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_SHORT)
				{
					// UShort values above 32767 throw when the variable is a SHORT.
					m_Short = Convert.ToInt16(value);
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_Short);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_Short);
				}
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_INT)
				{
					m_Int = Convert.ToInt32(value);
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_Int);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_Int);
				}
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_BYTE)
				{
					// Values above 255 throw when the variable is a BYTE.
					m_Byte = Convert.ToByte(value);
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_Byte);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_Byte);
				}
				else
					throw new Exception("Value is not of type Int or Byte");
				Available = false;
			}

		}

		public short Short
		{
			get
			{
				// Convert.ToInt16 throws for a ushort above 32767.
				if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_USHORT)
					return Convert.ToInt16(m_UShort);
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_SHORT)
					return m_Short;
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_INT)
					return Convert.ToInt16(m_Int);
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_BYTE)
					return Convert.ToInt16(m_Byte);
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_STRING)
				{
					try
					{
						return Convert.ToInt16(m_String);
					}
					catch
					{
						throw new Exception("Value is not convertable to short");
					}
				}
				else
					throw new Exception("Value is not of type UShort, Short, Int, Byte or String");
			}
			set
			{
				if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_USHORT)
				{
					m_UShort = Convert.ToUInt16(value);
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_UShort);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_UShort);
				}
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_SHORT)
				{
					m_Short = Convert.ToInt16(value);
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_Short);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_Short);
				}
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_INT)
				{
					m_Int = Convert.ToInt32(value);
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_Int);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_Int);
				}
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_BYTE)
				{
					m_Byte = Convert.ToByte(value);
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_Byte);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_Byte);
				}
				else
					throw new Exception("Value is not of type Int or Byte");
				Available = false;
			}
		}

		public int Int
		{
			get
			{
				if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_INT)
					return m_Int;
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_USHORT)
					return Convert.ToInt32(m_UShort);
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_SHORT)
					return Convert.ToInt32(m_Short);
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_BYTE)
					return Convert.ToInt32(m_Byte);
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_STRING)
				{
					try
					{
						return Convert.ToInt32(m_String);
					}
					catch
					{
						throw new Exception("Value is not convertable to int");
					}
				}
				else
					throw new Exception("Value is not of type Int, Byte or String");
			}
			set
			{
				if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_INT)
				{
					m_Int = value;
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_Int);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_Int);
				}
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_USHORT)
				{
					m_UShort = Convert.ToUInt16(value);
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_UShort);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_UShort);
				}
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_SHORT)
				{
					m_Short = Convert.ToInt16(value);
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_Short);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_Short);
				}
				else if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_BYTE)
				{
					m_Byte = Convert.ToByte(value);
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_Byte);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_Byte);
				}
				else
					throw new Exception("Value is not of type Int or Byte");
				Available = false;
			}
		}

		public float Float
		{
			get
			{
				// Unlike the integral getters, Float does no conversion. Every type other than
				// FLOAT throws.
				if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_FLOAT)
					return m_Float;
				else
					throw new Exception("Value is not of type Float");
			}
			set
			{
				if (m_DataType == CWBaseDefinitions.DATATYPES.TYPE_FLOAT)
				{
					m_Float = value;
					if (m_Delegates != null)
						m_Delegates(this);
					if (m_ValueDelegates != null)
						m_ValueDelegates(m_Float);
					if (m_ValueGUIDelegates != null)
						m_ValueGUIDelegates(m_Float);
				}
				else
					throw new Exception("Value is not of type Float");
				Available = false;
			}
		}

		public string Unit
		{
			get
			{
				return m_Unit;
			}
			set
			{
				m_Unit = value;
				if (m_UnitDelegates != null)
					m_UnitDelegates(value);
			}
		}

		public CWBaseDefinitions.OBJECT_STATUS Status
		{
			get
			{
				return m_Status;
			}
			set
			{
				// Listeners are called even when the new value equals the old one. This holds for
				// Unit, Handling, Validity and Available as well.
				m_Status = value;
				if (m_StatusDelegates != null)
					m_StatusDelegates(value);
			}
		}

		public CWBaseDefinitions.HANDLING Handling
		{
			get
			{
				return m_Handling;
			}
			set
			{
				m_Handling = value;
				if (m_HandlingDelegates != null)
					m_HandlingDelegates(value);
			}
		}

		public bool Validity
		{
			get
			{
				return m_Validity;
			}
			set
			{
				m_Validity = value;
				if (m_ValidityDelegates != null)
					m_ValidityDelegates(value);
			}
		}

		public bool Available
		{
			get
			{
				return _bAvailable;
			}
			set
			{
				// The String, Byte, UShort, Short, Int and Float setters all set this to false
				// after a write. SetValue and WriteBinaryData with a flag set the value the caller
				// gives.
				_bAvailable = value;
				if (m_AvailableDelegates != null)
					m_AvailableDelegates(value);
			}
		}

		public CWBaseDefinitions.PERSISTENT MakePersistent
		{
			get
			{
				return m_enPersistentType;
			}
			set
			{
				m_enPersistentType = value;
			}

		}

		public char PaddingChar
		{
			get
			{
				return _chPaddingChar;
			}
		}

		public int PaddingSize
		{
			get
			{
				return _iPaddingSize;
			}
		}

		public bool ExportVariable
		{
			get
			{
				return m_bExportVariable;
			}
			set
			{
				m_bExportVariable = value;
			}
		}

		public void SetRange(object lower, object upper)
		{
			// A new two-slot array replaces the old one on every call, so listeners never see an
			// array they already hold change under them. A null lower or upper limit means that
			// side is open.
			m_Ranges = new Object[2];

			try
			{
				if (lower == null)
				{
					m_Ranges[0] = null;
				}

				if (upper == null)
				{
					m_Ranges[1] = null;
				}

				switch(m_DataType)
				{
					case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
						if (lower != null)
						{
							m_Ranges[0] = Convert.ToByte(lower);
						}
						if (upper != null)
						{
							m_Ranges[1] = Convert.ToByte(upper);
						}
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_INT:
						if (lower != null)
						{
							m_Ranges[0] = Convert.ToInt32(lower);
						}
						if (upper != null)
						{
							m_Ranges[1] = Convert.ToInt32(upper);
                        }
                        break;
					case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
						if (lower != null)
						{
							m_Ranges[0] = Convert.ToUInt16(lower);
						}
						if (upper != null)
						{
							m_Ranges[1] = Convert.ToUInt16(upper);
						}
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
						if (lower != null)
						{
							m_Ranges[0] = Convert.ToInt16(lower);
						}
						if (upper != null)
						{
							m_Ranges[1] = Convert.ToInt16(upper);
						}
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
						if (lower != null)
						{
							m_Ranges[0] = Convert.ToSingle(lower);
						}
						if (upper != null)
						{
							m_Ranges[1] = Convert.ToSingle(upper);
						}
						break;
					// For strings the limits are lengths in characters, stored as ushort.
					// ValidateValue compares them with the string Length.
					case CWBaseDefinitions.DATATYPES.TYPE_STRING:
						if (lower != null)
						{
							m_Ranges[0] = Convert.ToUInt16(lower);
						}
						if (upper != null)
						{
							m_Ranges[1] = Convert.ToUInt16(upper);
						}
						break;
				}
			}
			catch(Exception)
			{
				// When either limit cannot be converted, for example a negative lower limit on a
				// USHORT or 300 on a BYTE, the whole range is dropped instead of keeping the limit
				// that did convert. Ranges then returns null and ValidateValue treats the value as
				// unbounded.
				m_Ranges = null;
			}
			
			if(m_RangeDelegates != null)
			{
				m_RangeDelegates(m_Ranges);
			}
		}

		public object[] Ranges
		{
			get
			{
				return m_Ranges; 
			}
		}

		// 07.04.2005: ScalingFactor 
		// Because the ScaledValue behaviour will change the meaning and the internal handling
		// of scaling factors, a revision in engine and in applications will be needed
		// All changes should be performed in the enginge without any changes necessary in the
		// CWBaseDefinitions. All applications should be handled based on the guideline of not
		// using get or set of the SacingFactor by its self and always using or updating the 
		// ScaledValue only
		// In the first implementation the scaling factor will only be changed through the CAN
		// interface
		public object ScalingFactor
		{
			get
			{
				return _ScalingFactor;
			}
			set
			{
				_ScalingFactor = value;
				// Re-applying the stored limits converts them again for the current DataType, and
				// any listeners get the range notification again. m_Ranges is never null straight
				// after Initialize, but SetRange sets it to null when a conversion throws, and
				// then there are no limits to re-apply.
				if (m_Ranges != null)
					SetRange(m_Ranges[0],m_Ranges[1]); 
			}
		}

		// this function shall notify the Mirror dependendings of its Delegation
		// the CWVariableServer registered Delegation function only, without voilating
		// the Delegation concept
		public void UpdateGUI()
		{
			if (m_ValueGUIDelegates != null)
				switch (m_DataType)
				{
					case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
						m_ValueGUIDelegates(m_Byte);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
						m_ValueGUIDelegates(m_UShort);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
						m_ValueGUIDelegates(m_Short);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_INT:
						m_ValueGUIDelegates(m_Int);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
						m_ValueGUIDelegates(m_Float);
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_STRING:
						m_ValueGUIDelegates(m_String);
						break;
					default:
						break;
				}
		}

		// 
		/// <summary>
		/// This function write Binary Data in a byte array to the local object, if and only if the the
		/// length of the ByteArray complies with object specific Length (eg. CWBYTE -> 1; CWINT32 -> 4; CWFLOAT -> 4; etc.
		/// </summary>
		/// <param name="ByteArray: the byte array being copied to the content of the object"></param>
		public void WriteBinaryData(byte[] ByteArray, bool bSetAvailable)
		{
			// The order matters here. The typed setter inside the call always clears Available,
			// and this line then overwrites that with the caller's flag.
			WriteBinaryData(ByteArray);
			Available = bSetAvailable;
		}

		// 
		/// <summary>
		/// This function write Binary Data in a byte array to the local object, if and only if the the
		/// length of the ByteArray complies with object specific Length (eg. CWBYTE -> 1; CWINT32 -> 4; CWFLOAT -> 4; etc.
		/// </summary>
		/// <param name="ByteArray: the byte array being copied to the content of the object"></param>
		public void WriteBinaryData(byte[] ByteArray)
		{
			switch (m_DataType)
			{
				case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
					// The array length must match the type exactly. 1 for BYTE, 2 for SHORT or
					// USHORT, 4 for INT or FLOAT; any other length throws before anything is
					// stored.
					if (ByteArray.Length == 1)
						Byte = ByteArray[0];
					else
						throw new Exception("Expected 1 byte for Byte value");
					break;
				case CWBaseDefinitions.DATATYPES.TYPE_INT:
					// BitConverter uses the byte order of the host, so the bytes are taken as they
					// are without any swap. On a little-endian host, 0x01 0x00 0x00 0x00 becomes
					// 1.
					if (ByteArray.Length == 4)
						Int = BitConverter.ToInt32(ByteArray, 0);
					else
						throw new Exception("Expected 4 bytes for Int value");
					break;
				case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
					if (ByteArray.Length == 2)
						UShort = BitConverter.ToUInt16(ByteArray, 0);
					else
						throw new Exception("Expected 2 bytes for UShort value");
					break;
				case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
					if (ByteArray.Length == 2)
						Short = BitConverter.ToInt16(ByteArray, 0);
					else
						throw new Exception("Expected 2 bytes for Short value");
					break;
				case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
					if (ByteArray.Length == 4)
						Float = BitConverter.ToSingle(ByteArray, 0);
					else
						throw new Exception("Expected 4 bytes for Float value");
					break;
				case CWBaseDefinitions.DATATYPES.TYPE_STRING:
					// Each byte becomes one character, mirroring ReadBinaryData, so bytes 0x41 0x42
					// become the text "AB". No length check is done for strings,
					// unlike the numeric cases.
					StringBuilder sbBinary = new StringBuilder(ByteArray.Length);
					foreach (byte bChar in ByteArray)
						sbBinary.Append((char)bChar);
					String = PadString(sbBinary.ToString());
					break;
				default:
					break;
			}
		}

		// 
		/// <summary>
		/// This function read Binary Data of the local object and copy it to a byte array, 
		/// the data form the object is copied in a natural format(no endian behaviour)
		/// </summary>
		/// <returns>the Byte array containing the content of the local object</returns>
		public byte[] ReadBinaryData()
		{
			byte[] returnVal = null;
			switch (m_DataType)
			{
				case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
					returnVal = new Byte[1];
					returnVal[0] = m_Byte;
					break;
				case CWBaseDefinitions.DATATYPES.TYPE_INT:
					returnVal = BitConverter.GetBytes(m_Int);
					break;
				case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
					returnVal = BitConverter.GetBytes(m_UShort);
					break;
				case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
					returnVal = BitConverter.GetBytes(m_Short);
					break;
				case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
					returnVal = BitConverter.GetBytes(m_Float);
					break;
				case CWBaseDefinitions.DATATYPES.TYPE_STRING:
					if (m_String != null)
					{
						// Each character becomes one byte, and Convert.ToByte throws for a
						// character above 255. A string of length zero gives an empty array, but a
						// null string gives no array and leads to the exception below.
						returnVal = new Byte[m_String.Length];
						for (int i=0; i<m_String.Length; i++)
							returnVal[i] = Convert.ToByte(m_String[i]);
					}
					break;
				default:
					break;
			}
			// Reached for a null string or an unknown DataType.
			if (returnVal == null)
				throw new Exception("Conversion failed");
			return returnVal;
		}

		// 
		/// <summary>
		/// A property to simplify control of datatypes
		/// </summary>
		/// <returns>True if data type is numerical and assignable to any number datatype is double, else false</returns>
		public bool IsNumeric
		{
			get
			{
				bool returnVal;
				switch (m_DataType)
				{
					case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
					case CWBaseDefinitions.DATATYPES.TYPE_INT:
					case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
					case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
					case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
						returnVal = true;
						break;
					default:
						returnVal = false;
						break;
				}
				return returnVal;		
			}
		}

		// 
		/// <summary>
		/// A function to the object padding information, it only provides padding if the object is of string type
		/// </summary>
		/// <returns>none, a exception shall be trown if the object is not of string type</returns>
		public void SetPaddingInformation(int iPaddingSize, char chPaddingChar)
		{
			// Only string variables accept padding; any other type throws and keeps the old
			// settings.
			if(m_DataType == CWBaseDefinitions.DATATYPES.TYPE_STRING)
			{
				_chPaddingChar = chPaddingChar;
				_iPaddingSize = iPaddingSize;
				// The stored string is padded or cut to the new size at once, so the stored value
				// matches the padding settings straight away.
				m_String = PadString(m_String);
			}
			else
			{
				throw new Exception("Padding information can only be set for Variables of type string");
			}
		}

		private string PadString(string strValue)
		{
			String strPaddedValue = strValue;
			
			// Padding only applies to strings with PaddingSize above 0. With PaddingSize 5 and
			// char '_', "ab" becomes "ab___" and "abcdefg" is cut to "abcde". A null input becomes
			// all padding characters only when padding is active; otherwise null is returned
			// unchanged.
			if(m_DataType == CWBaseDefinitions.DATATYPES.TYPE_STRING && PaddingSize > 0)
			{
				// Padd String if too small
				if(strPaddedValue == null)
					strPaddedValue = "";
				if(strPaddedValue.Length < PaddingSize)
				{
					strPaddedValue = strPaddedValue.PadRight(PaddingSize,PaddingChar);
				}
				else if(strPaddedValue.Length > PaddingSize)
				{
					strPaddedValue = strPaddedValue.Substring(0,PaddingSize);
				}
			}
								
			return strPaddedValue;
		}

		/// <summary>
		/// Checks whether newValue may be written without storing it. Nothing is assigned and no
		/// listener is notified.
		/// </summary>
		public bool ValidateValue(object newValue)
		{
			bool bTypeOfObjectFits = false;
			bool bRangeOfObjectFits = false;

			if(Validity == true)
			{
				if(Handling == CWBaseDefinitions.HANDLING.READWRITE || Handling == CWBaseDefinitions.HANDLING.WRITEONLY)
				{
					switch(m_DataType)
					{
						case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
						case CWBaseDefinitions.DATATYPES.TYPE_INT:
						case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
						case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
							// All integral types are checked through Int32, so a USHORT limit of
							// 65535 still compares correctly. Convert.ToInt32 throws outside the
							// try blocks, for example on a non-numeric string, so the exception
							// reaches the caller instead of becoming false.
							Int32 i32Val = Convert.ToInt32(newValue);

							// Check if type conform to valid enums
							try
							{
								// With ValidEnums set, the value must equal one of the listed
								// entries. With ValidEnums null, any value passes this step. An
								// empty array lets nothing pass.
								if(this.ValidEnums != null) 
								{
									foreach(int iEnumValue in this.ValidEnums)
									{
										if(iEnumValue == i32Val)
											bTypeOfObjectFits = true;
									}
								}
								else bTypeOfObjectFits = true;
							}
							catch
							{
								bTypeOfObjectFits = false;
							}

							// Check if type conform to Ranges
							try
							{
								// The range is only checked once the enum check has passed. When
								// the enum check fails, the range flag stays false and the result
								// is false.
								if(bTypeOfObjectFits == true && this.Ranges != null)
								{
									if((this.Ranges[0] == null || i32Val>=Convert.ToInt32(this.Ranges[0])) &&
										(this.Ranges[1] == null || i32Val<=Convert.ToInt32(this.Ranges[1])))
									{
										bRangeOfObjectFits = true;
									}
								}
								else bRangeOfObjectFits = true;
							}
							catch
							{
								bRangeOfObjectFits = false;
							}
							break;
						case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
							bTypeOfObjectFits = true;
							if(this.Ranges != null)
							{
								float myFloat = Convert.ToSingle(newValue);
								// Negated comparisons make NaN fail against any limit that is set,
								// because every comparison with NaN is false.
								if((this.Ranges[0] != null && !(myFloat>=Convert.ToSingle(this.Ranges[0]))) ||
									(this.Ranges[1] != null && !(myFloat<=Convert.ToSingle(this.Ranges[1]))))
								{
									// Wrong range
								}
								else
								{
									bRangeOfObjectFits = true;
								}
							}
							else bRangeOfObjectFits = true;
							break;
						case CWBaseDefinitions.DATATYPES.TYPE_STRING:
							// Type is OK
							bTypeOfObjectFits = true;
							if(this.Ranges != null)
							{
								// The direct cast throws InvalidCastException for a non-string
								// newValue, and a null newValue throws at Length. Nothing catches
								// either one here.
								string myString = (string)newValue;
								if((this.Ranges[0] != null && myString.Length<Convert.ToInt16(this.Ranges[0])) ||
									(this.Ranges[1] != null && myString.Length>Convert.ToInt16(this.Ranges[1])))
								{
									// Wrong range
								}
								else
								{
									bRangeOfObjectFits = true;
								}
							}
							else bRangeOfObjectFits = true;
							break;
						default:
							break;
					}
				}
			}
			// A value is accepted only if Validity is true, Handling is READWRITE or WRITEONLY,
			// and both the type check and the range check passed. For any other Handling the
			// method returns false.
			if(bRangeOfObjectFits == true) return bTypeOfObjectFits;
			else return false;
		}
	}
}
