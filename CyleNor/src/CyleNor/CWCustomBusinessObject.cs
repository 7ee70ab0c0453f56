using System;
using System.Collections;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using CWBaseDefinitions;

namespace CyleNor
{
	/// <summary>
	/// Implementation customBusinessObject
	/// </summary>
	[ ComVisible(false) ]
	public abstract class CWCustomBusinessObject : CWBaseBusinessObject
	{
		//---------------------------------------------------------
		#region Constructor

		/// <summary>
		/// constructor
		/// </summary>
		public CWCustomBusinessObject()
		{
			// Two slots, indexed by the DATASET value cast to int; each stays null until
			// SetDataSet fills it, and every method must tolerate a null slot.
			m_DataSet = new CWBaseDataSet[2];
		}

		#endregion Constructor
		//---------------------------------------------------------
		#region public variables
		/// <summary>
		/// reference to the binary data access manager
		/// </summary>
		public ICWBinaryDataAccessMgr BinaryDataAccessManager
		{
			get
			{
				// Created lazily on first read, so a derived class that never touches binary data
				// never builds the manager.
				if (_BinaryDataAccessManager == null)
				{
					_BinaryDataAccessManager = new CWBinaryAccessMgr();
				}
				return _BinaryDataAccessManager;
			}
		}
		#endregion public variables
		//---------------------------------------------------------
		#region Base implementations
		/// <summary>
		/// releases the device
		/// </summary>
		override protected void OnRelease()
		{
			// Unhooks exactly the delegates AddObjectInternal attached, using the same PERSISTENT
			// split; only entries in the offline set ever receive them, so the online pass finds
			// nothing to remove.
			CWGenericDataType objAccess;
			// remove all delegates
			foreach (CWBaseDataSet MyDataSet in m_DataSet)
			{
				if (MyDataSet != null)
				{
					foreach (System.Collections.DictionaryEntry objEntry in MyDataSet.DataHashTable)
					{
						objAccess = ((CWGenericDataType)objEntry.Value);
						// Removal relies on delegate equality: a new delegate over the same method
						// and target matches the one added earlier.
						if (objAccess.MakePersistent == PERSISTENT.VALUE)
						{
							objAccess.RemoveValueDelegate(new ValueChanged(this.OnDatasetChanged));
						}
						else if (objAccess.MakePersistent == PERSISTENT.ALL)
						{
							objAccess.RemoveValueDelegate(new ValueChanged(this.OnDatasetChanged));
							objAccess.RemoveUnitDelegate(new UnitChanged(this.OnDatasetUnitChanged));
							objAccess.RemoveHandlingDelegate(new HandlingChanged(this.OnDatasetHandlingChanged));
							objAccess.RemoveValidityDelegate(new ValidityChanged(this.OnDatasetValidityChanged));
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a reference to the dataset
		/// </summary>
		/// <param name="enDataSet">the dataset, offline or online</param>
		/// <returns>the dataset</returns>
		public CWBaseDataSet DataSet(CWBaseDefinitions.DATASET enDataSet)
		{
			// No null check here; callers that may run before SetDataSet test the result
			// themselves, the others will throw on a null dataset.
			return m_DataSet[(int)enDataSet];
		}

		/// <summary>
		/// delegate function which is called on the correct and completed value change
		/// changes the storage state and the dataset state
		/// </summary>
		/// <param name="newValue">new value</param>
		internal void OnDatasetChanged(object newValue)
		{
			// Every persistent change marks the parameters as unsaved and modified; the four
			// handlers differ only in the delegate signature they satisfy.
			DTMModule.Parameter.SetStorageState = STORAGE_STATE.TRANSIENT;
			DTMModule.Parameter.SetDataSetState = DATASET_STATE.VALID_MODIFIED;
		}

		/// <summary>
		/// delegate function which is called on the correct and complete unit change
		/// changes the storage state and the dataset state
		/// </summary>
		/// <param name="newValue">new value</param>
		internal void OnDatasetUnitChanged(string newValue)
		{
			DTMModule.Parameter.SetStorageState = STORAGE_STATE.TRANSIENT;
			DTMModule.Parameter.SetDataSetState = DATASET_STATE.VALID_MODIFIED;
		}

		/// <summary>
		/// delegate function which is called on the correct and complete handling change
		/// changes the storage state and the dataset state
		/// </summary>
		/// <param name="newValue">new value</param>
		internal void OnDatasetHandlingChanged(CWBaseDefinitions.HANDLING newValue)
		{
			DTMModule.Parameter.SetStorageState = STORAGE_STATE.TRANSIENT;
			DTMModule.Parameter.SetDataSetState = DATASET_STATE.VALID_MODIFIED;
		}

		/// <summary>
		/// delegate function which is called on the correct and complete validity change
		/// changes the storage state and the dataset state
		/// </summary>
		/// <param name="newValue">new value</param>
		internal void OnDatasetValidityChanged(bool newValue)
		{
			DTMModule.Parameter.SetStorageState = STORAGE_STATE.TRANSIENT;
			DTMModule.Parameter.SetDataSetState = DATASET_STATE.VALID_MODIFIED;
		}

		/// <summary>
		/// returns the value
		/// </summary>
		/// <param name="enDataSet">the dataset, offline or online</param>
		/// <param name="ObjectId">the Object id</param>
		/// <returns></returns>
		public override object GetValue(DATASET enDataSet, int ObjectId)
		{
			// Returns null both for an unknown id and for a stored null, so callers cannot tell
			// the two apart.
			if (DataSet(enDataSet).Contains(ObjectId))
			{
				// return the current variable value
				return DataSet(enDataSet)[ObjectId];
			}
			return null;
		}

		/// <summary>
		/// returns the boolean value
		/// </summary>
		/// <param name="enDataSet">the dataset, offline or online</param>
		/// <param name="ObjectId">the Object id</param>
		/// <param name="Value">the new value</param>
		/// <returns></returns>
		public override bool SetValue(DATASET enDataSet, int ObjectId, object Value)
		{
			// InitValue is assigned instead of Value, so this path differs from WriteValue in how
			// the data object treats the assignment.
			bool bSet = false;
			if (DataSet(enDataSet).Contains(ObjectId))
			{
				// set the current variable value
				DataSet(enDataSet)[ObjectId].InitValue = Value;
				bSet = true;
			}
			return bSet;
		}

		/// <summary>
		/// returns the boolean value
		/// </summary>
		/// <param name="enDataSet">the dataset, offline or online</param>
		/// <param name="ObjectId">the Object id</param>
		/// <param name="Value">the new value</param>
		/// <returns></returns>
		public override bool WriteValue(DATASET enDataSet, int ObjectId, object Value)
		{
			bool bSet = false;
			if (DataSet(enDataSet).Contains(ObjectId))
			{
				// set the current variable value
				DataSet(enDataSet)[ObjectId].Value = Value;
				bSet = true;
			}
			return bSet;
		}

		/// <summary>
		/// empty 
		/// </summary>
		/// <param name="enDataSet">the dataset, offline or online</param>
		/// <param name="ObjectId">the Object id</param>
		public override void StartObserveValue(DATASET enDataSet, int ObjectId){}

		/// <summary>
		/// empty
		/// </summary>
		/// <param name="enDataSet">the dataset, offline or online</param>
		/// <param name="ObjectId">the Object id</param>
		public override void StopObserveValue(DATASET enDataSet, int ObjectId){}

		/// <summary>
		/// pre validate the GUI value
		/// </summary>
		/// <param name="enDataSet">the dataset, offline or online</param>
		/// <param name="ObjectId">the Object id</param>
		/// <param name="Value">the new value</param>
		/// <returns>true if valid</returns>
		public override bool PreValidateGUIValue(CWBaseDefinitions.DATASET enDataSet, int ObjectId, ref object Value)
		{
			// get the object for scaling
			CWGenericDataType objAccessData = GetObject(enDataSet, ObjectId);

			// scale the value to float
			if (objAccessData.ScalingFactor != null)
			{
				// convert to float value 
				switch(objAccessData.DataType)
				{
					case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
						// The GUI shows the scaled value, so dividing by the factor turns it back
						// into the raw stored value. Example: factor 0.1 and input 12.5 give 125
						// for an integer type. Convert rounds to the nearest even number and
						// throws OverflowException when the result leaves the target type's range.
						Value = Convert.ToByte(Convert.ToSingle(Value) / Convert.ToSingle(objAccessData.ScalingFactor));
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_INT:
						Value = Convert.ToInt32(Convert.ToSingle(Value) / Convert.ToSingle(objAccessData.ScalingFactor));
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_USHORT:
						Value = Convert.ToUInt16(Convert.ToSingle(Value) / Convert.ToSingle(objAccessData.ScalingFactor));
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_SHORT:
						Value = Convert.ToInt16(Convert.ToSingle(Value) / Convert.ToSingle(objAccessData.ScalingFactor));
						break;
					case CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
						Value = Convert.ToSingle(Value) / Convert.ToSingle(objAccessData.ScalingFactor);
						break;
				}
			}

			// check if we must pad the string
			if (objAccessData.DataType == CWBaseDefinitions.DATATYPES.TYPE_STRING &&
				objAccessData.PaddingSize > 0)
			{
				// Strings shorter than PaddingSize are filled with PaddingChar on the right, for
				// example "AB" with size 4 and '_' gives "AB__"; longer strings are neither cut
				// nor rejected here.
				string szTemp = Convert.ToString(Value);
				if (szTemp != null && szTemp.Length < objAccessData.PaddingSize)
				{
					// The padded value goes back through the ref parameter, so the caller receives
					// the adjusted text as well as the result of validation.
					Value = (( szTemp).PadRight(objAccessData.PaddingSize, objAccessData.PaddingChar));
				}
			}

			// now validate
			return ValidateGUIValue(enDataSet, ObjectId, Value);
		}

		/// <summary>
		/// The default implementation just compares the new value to the acceptable ranges
		/// </summary>
		/// <param name="enDataSet">the dataset, offline or online</param>
		/// <param name="ObjectId">the Object id</param>
		/// <param name="Value">the new value</param>
		/// <returns>true if valid</returns>
		public override bool ValidateGUIValue(CWBaseDefinitions.DATASET enDataSet, int ObjectId, object Value)
		{
			// validate only against valid ranges
			return GetObject(enDataSet, ObjectId).ValidateValue(Value);
		}

		/// <summary>
		/// Updates the value from the GUI
		/// </summary>
		/// <param name="enDataSet">the dataset, offline or online</param>
		/// <param name="ObjectId">the variable ID of the control to be updated</param>
		/// <param name="Value">the new value</param>
		public override bool WriteGUIValue(CWBaseDefinitions.DATASET enDataSet, int ObjectId, object Value)
		{
			bool bSet = false;
			if (DataSet(enDataSet).Contains(ObjectId))
			{
				// Assigning Value (not InitValue) can raise the change delegates, which marks the
				// dataset as modified when the object is persistent.
				CWGenericDataType tempObj = DataSet(enDataSet)[ObjectId];
				tempObj.Value = Value;
				bSet = true;
			}
			return bSet;
		}

		/// <summary>
		/// Called if a menu is displayed
		/// </summary>
		/// <param name="enDataSet">the dataset, offline or online</param>
		/// <param name="ObjectId">the variable ID of the control to be updated</param>
		/// <returns>true if the Object exists</returns>
		public override bool StartMenu(CWBaseDefinitions.DATASET enDataSet, int ObjectId)
		{
			return true;
		}

		/// <summary>
		/// Called if a menu is displayed
		/// </summary>
		/// <param name="enDataSet">the dataset, offline or online</param>
		/// <param name="ObjectId">the variable ID of the control to be updated</param>
		/// <returns>true if the Object exists</returns>
		public override bool ExitMenu(CWBaseDefinitions.DATASET enDataSet, int ObjectId)
		{
			return true;
		}

		/// <summary>
		/// Called if a menu is displayed
		/// </summary>
		/// <param name="enDataSet">the dataset, offline or online</param>
		/// <param name="MenuId">the menu variable ID</param>
		/// <param name="ValueId">the value variable ID</param>
		/// <returns>true if the Object exists</returns>
		public override bool EnterMenuObject(CWBaseDefinitions.DATASET enDataSet, int MenuId, int ValueId)
		{
			return true;
		}

		/// <summary>
		/// Called if a menu is displayed
		/// </summary>
		/// <param name="enDataSet">the dataset, offline or online</param>
		/// <param name="MenuId">the menu variable ID</param>
		/// <param name="ValueId">the value variable ID</param>
		/// <returns>true if the Object exists</returns>
		public override bool ExitMenuObject( CWBaseDefinitions.DATASET enDataSet, int MenuId, int ValueId)
		{
			return true;
		}

		/// <summary>
		/// Returns the data object
		/// </summary>
		/// <param name="enDataSet">the dataset, offline or online</param>
		/// <param name="ObjectId">the Object ID</param>
		/// <returns></returns>
		public override CWGenericDataType GetObject(CWBaseDefinitions.DATASET enDataSet, int ObjectId)
		{
			if (DataSet(enDataSet).Contains(ObjectId))
			{
				// return the current variable value
				return DataSet(enDataSet)[ObjectId];
			}
			return null;
		}

		/// <summary>
		/// Called if a variable must be added to the Dataset
		/// </summary>
		/// <param name="NewId">the new variable ID</param>
		/// <param name="data">The net variable</param>
		/// <param name="ChangeCallBack">the callback function for value changed</param>
		/// <returns></returns>
		public override bool AddObject(int NewId, CWGenericDataType data, ObjectChanged ChangeCallBack)
		{
			bool bRes = false;

			// Zero and negative ids are reserved: 0 means "not found" in GetIdByName, and
			// InitializeDataSet uses negative ids for internal objects added through
			// AddObjectInternal.
			if (NewId <= 0)
            {
				throw( new Exception( "ID must be greater than 0"));
            }

			// Used internally to bypass the id check when adding reserved negative ids.
			bRes = AddObjectInternal(NewId, data, ChangeCallBack);

			return bRes;
		}

		/// <summary>
		/// Called if a variable must be added to the Dataset
		/// </summary>
		/// <param name="NewId">the new variable ID</param>
		/// <param name="data">The net variable</param>
		/// <param name="ChangeCallBack">the callback function for value changed</param>
		/// <returns></returns>
		internal bool AddObjectInternal(int NewId, CWGenericDataType data, ObjectChanged ChangeCallBack)
		{
			// Both results start false, so the method returns true only when both datasets exist
			// and both adds succeed.
			bool bRes1 = false;
			bool bRes2 = false;
			// add it to the Online Dataset
			if(m_DataSet[(int)CWBaseDefinitions.DATASET.ONLINE] != null)
			{
				// create a new object
				CWGenericDataType tempdata = new CWGenericDataType(data);

				// make it transient, online and not persistent
				tempdata.SetDataSet = CWBaseDefinitions.DATASET.ONLINE ;
                // The online set receives a copy made by the copy constructor, while the offline
                // set keeps the caller's instance, so later changes to data reach only the offline
                // entry.
                bRes1 = m_DataSet[(int)CWBaseDefinitions.DATASET.ONLINE].AddObject(NewId, tempdata, ChangeCallBack);

				// and add the valid enum items to the Enum value
				tempdata.SetValidEnums(DTMModule.Resource.GetEnumItems(data.Name));

			}

			// add it to the offline dataset
			if(m_DataSet[(int)CWBaseDefinitions.DATASET.OFFLINE] != null)
			{
				// its owned by this dataset so source the object
				data.SetDataSet = CWBaseDefinitions.DATASET.OFFLINE ;
				
				// now add the item
				bRes2 = m_DataSet[(int)CWBaseDefinitions.DATASET.OFFLINE].AddObject(NewId, data, ChangeCallBack);

				// if we are persistent than hook up to the our internal valuechange
				if(bRes2)
				{
					// Reads back the stored entry by id instead of using data, so the delegates
					// attach to whatever object the dataset actually holds.
					CWGenericDataType objAccess = DataSet(CWBaseDefinitions.DATASET.OFFLINE)[NewId];
					if (objAccess.MakePersistent == PERSISTENT.VALUE)
					{
						// add it to valuechanged
						objAccess.AddValueDelegate(new ValueChanged(this.OnDatasetChanged));
					}
					else if (objAccess.MakePersistent == PERSISTENT.ALL)
					{
						// PERSISTENT.ALL hooks unit, handling and validity as well, matching the
						// extra keys SavePersistentData writes for ALL.
						objAccess.AddValueDelegate(new ValueChanged(this.OnDatasetChanged));
						objAccess.AddUnitDelegate(new UnitChanged(this.OnDatasetUnitChanged));
						objAccess.AddHandlingDelegate(new HandlingChanged(this.OnDatasetHandlingChanged));
						objAccess.AddValidityDelegate(new ValidityChanged(this.OnDatasetValidityChanged));
					}


                    // and add the valid enum items to the Enum value
                    data.SetValidEnums(DTMModule.Resource.GetEnumItems(data.Name));

				}

			}

			// return
			return (bRes1 & bRes2);
		}

		/// <summary>
		/// Called if a variable must be added to the Dataset
		/// </summary>
		/// <param name="data">The net variable</param>
		/// <param name="ChangeCallBack">the callback function for value changed</param>
		/// <returns></returns>
		public int AddObject(CWGenericDataType data, ObjectChanged ChangeCallBack)
		{
			// The online set assigns the id, and the offline set reuses it so both sets share one
			// id; if there is no online set, the offline set assigns it. A result of 0 means
			// neither set produced an id.
			int NewId = 0;

			// add it to the Online Dataset
			if(m_DataSet[(int)CWBaseDefinitions.DATASET.ONLINE] != null)
			{
				NewId = m_DataSet[(int)CWBaseDefinitions.DATASET.ONLINE].AddObject(
					m_DataSet[(int)CWBaseDefinitions.DATASET.OFFLINE] != null ? new CWGenericDataType(data) : data, ChangeCallBack);
			}

			// add it to the Offline Dataset
			if(m_DataSet[(int)CWBaseDefinitions.DATASET.OFFLINE] != null)
			{
				if (NewId == 0)
				{
					NewId = m_DataSet[(int)CWBaseDefinitions.DATASET.OFFLINE].AddObject(data, ChangeCallBack);
				}
				else
				{
					// Here the online set holds a copy, as in AddObjectInternal, and the
					// persistence delegates are attached to the offline entry.
					if (m_DataSet[(int)CWBaseDefinitions.DATASET.OFFLINE].AddObject(NewId, data, ChangeCallBack))
					{
						AddPersistDelegates(DataSet(CWBaseDefinitions.DATASET.OFFLINE)[NewId]);
					}
				}
			}

			// return
			return NewId;
		}

		/// <summary>
		/// Sets the new dataset
		/// </summary>
		/// <param name="NewOnlineDataSet">the dataset for online</param>
		/// <param name="NewOfflineDataSet">the dataset for offline</param>
		protected void SetDataSet(CWBaseDataSet NewOnlineDataSet, CWBaseDataSet NewOfflineDataSet)
		{
			// Each slot can be set only once; a null argument leaves its slot untouched, so the
			// two sets may be supplied in separate calls.
			if (NewOnlineDataSet != null)
			{
				if (m_DataSet[(int)CWBaseDefinitions.DATASET.ONLINE] == null)
				{
					m_DataSet[(int)CWBaseDefinitions.DATASET.ONLINE] = NewOnlineDataSet;
				}
				else
				{
					throw( new Exception( "Online Dataset already set" ));
				}
			}
			if (NewOfflineDataSet != null)
			{
				if (m_DataSet[(int)CWBaseDefinitions.DATASET.OFFLINE] == null)
				{
					m_DataSet[(int)CWBaseDefinitions.DATASET.OFFLINE] = NewOfflineDataSet;
				}
				else
				{
					throw( new Exception( "Offline Dataset already set" ));
				}
			}
		}

		/// <summary>
		/// initializes the dataset
		/// </summary>
		/// <param name="DtmDeviceName">the device name</param>
		public override void InitializeDataSet(string DtmDeviceName)
		{

			// initialize the module

			base.InitializeDataSet(DtmDeviceName);

			// add the user level object. We use it internally only
			// so we add it to the internal dataset
			AddObjectInternal(-1, new CWGenericDataType("__DDC__FDTUserLevel", 0, "", PERSISTENT.NOTHING), null);

			// add the internal lock 
			// so we add it to the internal dataset
			AddObjectInternal(-3, new CWGenericDataType("__DDC__DATASETLOCKSTATE", 0, "", PERSISTENT.NOTHING), null);
			
		}

		/// <summary>
		/// Retrievs the variable ID by a name
		/// </summary>
		/// <param name="VariableName">the variable name</param>
		/// <returns>the variable id or 0</returns>
		public int GetIdByName(string VariableName)
		{
			// Looks up names in the offline set only; both sets use the same ids, as AddObject and
			// AddObjectInternal keep them in step.
			return GetIdByName( DATASET.OFFLINE, VariableName );
		}

		/// <summary>
		/// Retrievs the variable ID by a name
		/// </summary>
		/// <param name="VariableName">the variable name</param>
		/// <returns>the variable id or 0</returns>
		public override int GetIdByName(DATASET dataset, string VariableName )
		{
			int id = 0;

			if (DataSet(dataset) != null)
			{
				id = DataSet(dataset).GetIdByName(VariableName);
			}

			return id;
		}

		/// <summary>
		/// Updates an variable from the GUI
		/// </summary>
		/// <param name="dataSet">the dataset, offline or online</param>
		/// <param name="VariableId">the variable ID of the control to be updated</param>
		/// <returns>true if the Object exists</returns>
		public override bool ShowObject( DATASET dataSet, int VariableId )
		{
			bool res = false;

			if( DataSet(dataSet) != null && DataSet(dataSet).Contains(VariableId) )
			{
				DataSet(dataSet)[VariableId].UpdateGUI();
				res = true;
			}

			return res;
		}

		/// <summary>
		/// Enables a variable
		/// </summary>
		/// <param name="dataSet">the dataset, offline or online</param>
		/// <param name="VariableId">the variable ID</param>
		/// <returns>true on success</returns>
		public bool EnableVariable( DATASET dataSet, int VariableId )
		{
			bool res = false;

			if( DataSet(dataSet) != null && DataSet(dataSet).Contains(VariableId) )
			{
				DataSet(dataSet)[VariableId].Handling = CWBaseDefinitions.HANDLING.READWRITE;
				res = true;
			}

			return res;
		}
		
		/// <summary>
		/// Enables a variable
		/// </summary>
		/// <param name="dataSet">the dataset, offline or online</param>
		/// <param name="VariableId">the variable ID</param>
		/// <param name="bEnable">true if enable</param>
		/// <returns>true on success</returns>
		public bool EnableVariable( DATASET dataSet, int VariableId, bool bEnable )
		{
			bool res = false;

			if( bEnable )
			{
				res = EnableVariable( dataSet, VariableId);
			}
			else
			{
				res = DisableVariable( dataSet, VariableId);
			}

			return res;
		}
		
		/// <summary>
		/// disables a variable
		/// </summary>
		/// <param name="dataSet">the dataset, offline or online</param>
		/// <param name="VariableId">the variable ID</param>
		/// <returns>true on success</returns>
		public bool DisableVariable( DATASET dataSet, int VariableId )
		{
			bool res = false;

			if( DataSet(dataSet) != null && DataSet(dataSet).Contains(VariableId) )
			{
				DataSet(dataSet)[VariableId].Handling = HANDLING.READONLY;
				res = true;
			}

			return res;
		}

		/// <summary>
		/// Enables a range of variables
		/// </summary>
		/// <param name="dataSet">the dataset, offline or online</param>
		/// <param name="VariableIdStart">the start variable ID</param>
		/// <param name="VariableIdEnd">the end variable ID</param>
		/// <returns>true on success</returns>
		public bool EnableVariableRange( DATASET dataSet, int VariableIdStart, int VariableIdEnd )
		{
			bool res = false;

			// Requires Start not above End, so a one-item range with equal bounds is handled;
			// End itself is included. The result is true if at least one id in the range
			// existed.
			if( DataSet(dataSet) != null &&  VariableIdStart <= VariableIdEnd  )
			{
				for(int ItemId = VariableIdStart; ItemId <= VariableIdEnd; ItemId++ )
				{
					res |= EnableVariable( dataSet, ItemId);
				}
			}
			return res;
		}
		
		/// <summary>
		/// Disables a range of variables
		/// </summary>
		/// <param name="dataSet">the dataset, offline or online</param>
		/// <param name="VariableIdStart">the start variable ID</param>
		/// <param name="VariableIdEnd">the end variable ID</param>
		/// <returns>true on success</returns>
		public bool DisableVariableRange( DATASET dataSet, int VariableIdStart, int VariableIdEnd )
		{
			bool res = false;

			if( DataSet(dataSet) != null &&  VariableIdStart <= VariableIdEnd  )
			{
				for(int ItemId = VariableIdStart; ItemId <= VariableIdEnd; ItemId++ )
				{
					res |= DisableVariable( dataSet, ItemId);
				}
			}
			return res;
		}
		
		/// <summary>
		/// Shows a variable
		/// </summary>
		/// <param name="dataSet">the dataset, offline or online</param>
		/// <param name="VariableId">the variable ID</param>
		/// <param name="bShow">true to show</param>
		/// <returns>true on success</returns>
		public bool ShowVariable( DATASET dataSet, int VariableId, bool bShow )
		{
			bool res = false;

			if( DataSet(dataSet) != null && DataSet(dataSet).Contains(VariableId) )
			{
				DataSet(dataSet)[VariableId].Validity = bShow;
				res = true;
			}

			return res;
		}

		/// <summary>
		/// Shows a range of variables
		/// </summary>
		/// <param name="dataSet">the dataset, offline or online</param>
		/// <param name="VariableIdStart">the start variable ID</param>
		/// <param name="VariableIdEnd">the end variable ID</param>
		/// <param name="bShow">true to show</param>
		/// <returns>true on success</returns>
		public bool ShowVariableRange( DATASET dataSet, int VariableIdStart, int VariableIdEnd, bool bShow )
		{
			bool res = false;

			if( DataSet(dataSet) != null && VariableIdStart <= VariableIdEnd )
			{
				for(int ItemId = VariableIdStart; ItemId <= VariableIdEnd; ItemId++ )
				{
					res |= ShowVariable( dataSet,ItemId, bShow );
				}
			}
			return res;
		}

		
		/// <summary>
		/// Loads the persistent variables
		/// </summary>
		/// <param name="dict">the dict to get the values from</param>
		public override void LoadPersistentData(Hashtable dict)
		{
			Hashtable HashTable;
			CWGenericDataType objAccess;
			string Key;

			// Loops over the integer values of DATASET up to OFFLINE, so the key's digit is the
			// dataset's numeric value, for example "_MAIN_" plus that digit plus "_" plus the
			// name.
			for(int i = 0; i <= (int)DATASET.OFFLINE; i++)
			{
				HashTable = null;

				if (i == (int)DATASET.ONLINE)
				{
					if (DataSet(DATASET.ONLINE) != null)
					{
						HashTable = DataSet(DATASET.ONLINE).DataHashTable;
					}
				}
				else
				{
					if (DataSet(DATASET.OFFLINE) != null)
					{
						HashTable = DataSet(DATASET.OFFLINE).DataHashTable;
					}
				}

				// iterate though the hash table and load
				if (HashTable != null)
				{
					foreach(DictionaryEntry DictEntry in HashTable)
					{
						objAccess = ((CWGenericDataType)DictEntry.Value);

						// Must match the key built in SavePersistentData exactly, or loaded values
						// fall back to their current ones.
						Key = ""+CMAINPERSISTPREFIX+i.ToString()+"_"+objAccess.Name;

						///////////////////////////////////////////////////////////////
						// load
						// get the value
						// if value is missing we take the actual value
						objAccess.InitValue = GetEntry(dict, Key, objAccess.Value);

						// get the rest from the dict
						// if value is missing we take the actual value
						objAccess.Validity = (bool)GetEntry(dict, Key + "_VALIDITY", objAccess.Validity);
						// Handling is saved as an int; the unboxing cast here works only when the
						// dictionary returns it boxed as the enum type. A boxed plain int would
						// throw InvalidCastException.
						objAccess.Handling = (HANDLING)GetEntry(dict, Key + "_HANDLING", objAccess.Handling);
						objAccess.Unit = (string)GetEntry(dict, Key + "_UNIT", objAccess.Unit);
						///////////////////////////////////////////////////////////////
					} // iterate through hash table
				} // check if hash table exists
			} // iterate through online and offline
		}

		/// <summary>
		/// Saves the persistent variables
		/// </summary>
		/// <param name="resWriter">the resource to hold the variable</param>
		public override void SavePersistentData(ResXResourceWriter resWriter)
		{
			Hashtable HashTable;
			CWGenericDataType objAccess;
			string Key;

			for(int i = 0; i <= (int)DATASET.OFFLINE; i++)
			{
				HashTable = null;

				if (i == (int)DATASET.ONLINE)
				{
					if (DataSet(DATASET.ONLINE) != null)
					{
						HashTable = DataSet(DATASET.ONLINE).DataHashTable;
					}
				}
				else
				{
					if (DataSet(DATASET.OFFLINE) != null)
					{
						HashTable = DataSet(DATASET.OFFLINE).DataHashTable;
					}
				}

				// iterate though the hash table and see if we must save
				if (HashTable != null)
				{
					foreach(DictionaryEntry DictEntry in HashTable)
					{
						objAccess = ((CWGenericDataType)DictEntry.Value);

						// only do something if we are persistent
						if (objAccess.MakePersistent != PERSISTENT.NOTHING)
						{
							// this only affects persistend data
							Key = ""+CMAINPERSISTPREFIX+i.ToString()+"_"+objAccess.Name;

							///////////////////////////////////////////////////////////////
							// save
							// set the value
							resWriter.AddResource(Key, objAccess.Value);

							// VALUE objects store just the value; ALL also stores validity,
							// handling and unit under suffixed keys.
							if (objAccess.MakePersistent == PERSISTENT.ALL)
							{
								resWriter.AddResource(Key+"_VALIDITY", objAccess.Validity);
								resWriter.AddResource(Key+"_HANDLING", (int)objAccess.Handling);
								resWriter.AddResource(Key+"_UNIT", objAccess.Unit);
							} // if persistend all
							///////////////////////////////////////////////////////////////
						} // check if we are persistent
					} // iterate through hash table
				} // check if hash table exists
			} // iterate through online and offline
		}

		/// <summary>
		/// copies the variables to the xml document
		/// </summary>
		/// <param name="xmlDoc">the xml document</param>
		/// <param name="rootNode">the node where to start</param>
		/// <param name="exportMode">which variables must be exported</param>
		/// <returns>true of success</returns>
		public override bool ExportVariables(XmlDocument xmlDoc, XmlNode rootNode, EXPORT exportMode)
		{
			bool bOk = true;

			// cant export from online dataset
			if ((exportMode != CWBaseDefinitions.EXPORT.NOTHING) && DataSet(DATASET.OFFLINE) != null)
			{
				// create a new main element
				XmlElement xmlElement = xmlDoc.CreateElement("ExportedVariables");

				// create the dtmparamater element
				XmlElement xmlParameter = xmlDoc.CreateElement("fdt", "DtmVariables", "x-schema:FDTDataTypesSchema.xml");
				// Export always comes from the offline set, regardless of any online data.
				xmlParameter.SetAttribute("name", "OfflineParameter");

				// and add it to the document
				xmlElement.AppendChild(xmlParameter);

				// now add the new main element to the root element
				rootNode.AppendChild(xmlElement);

				// iterate though the hash table and see if we must export
				Hashtable HashTable = DataSet(DATASET.OFFLINE).DataHashTable;
				if (HashTable != null)
				{
					//Show all elements in the hash table.
					CWGenericDataType objEntry;
					foreach(DictionaryEntry DictEntry in HashTable)
					{
						// value
						objEntry = ((CWGenericDataType)DictEntry.Value);
						// add the variable

						if( exportMode == EXPORT.ALL ||
							( exportMode == EXPORT.EXPLICIT && objEntry.ExportVariable   ) ||
							( exportMode == EXPORT.IMPLICIT && objEntry.MakePersistent != PERSISTENT.NOTHING ) )
						{
							// add the variable
							AddVariable(xmlDoc, xmlParameter, objEntry);
						}
					}
				}
			}
			return bOk;
		}

		/// <summary>
		/// copies from the xml document into the variables
		/// </summary>
		/// <param name="xmlSeeker">the xml seeker</param>
		/// <param name="exportMode">which variables may be imported</param>
		/// <returns>true of success</returns>
		public override bool ImportVariables(CWBaseDefinitions.XmlSeeker xmlSeeker, EXPORT exportMode)
		{
			string ParamName;
			string ParamType;
			bool bOk = true;
			int varId;
			XmlNodeList xmlChildNodes;

			// get all parameters for the dtm and add them to the dtm
			// as this method loads the complete list and iterates later
			// it is save to overwrite the list, as we load from the document
			XmlNodeList xmlParameters = xmlSeeker.SelectNodes("//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable");
			// Each variable is applied as soon as it is read, and there is no rollback, so a later
			// failure leaves earlier variables already imported. bOk only reports that some
			// variable was refused.
			foreach(XmlElement xmlParam in xmlParameters)
			{
				// and get variables
				// first get the name
				ParamName = xmlParam.GetAttribute("name");

				// The assignment inside the condition both finds the id and tests it; 0 means the
				// name is unknown.
				if ((varId = DataSet(CWBaseDefinitions.DATASET.OFFLINE).GetIdByName(ParamName)) != 0)
				{
					// create a correct class
					CWGenericDataType objAccess = DataSet(CWBaseDefinitions.DATASET.OFFLINE)[varId];
					
					if( exportMode == EXPORT.ALL ||
					( exportMode == EXPORT.EXPLICIT && objAccess.ExportVariable   ) ||
					( exportMode == EXPORT.IMPLICIT && objAccess.MakePersistent != PERSISTENT.NOTHING ) )
					{

						// get the value element
						xmlChildNodes = xmlParam.GetElementsByTagName("Value", "x-schema:FDTDataTypesSchema.xml");
						if(xmlChildNodes != null && xmlChildNodes.Count > 0)
						{
							// get the variant element
							xmlChildNodes = ((XmlElement)xmlChildNodes[0]).GetElementsByTagName("Variant", "x-schema:FDTDataTypesSchema.xml");
							if(xmlChildNodes != null && xmlChildNodes.Count > 0)
							{
								// check the datatype
								ParamType = ((XmlElement)xmlChildNodes[0]).GetAttribute("dataType");  
								// A dataType that does not match the variable's type is skipped
								// silently, with no error and no change to bOk. Short variables
								// accept "int", the same tag AddVariable writes for them.
								if(	(ParamType == "ascii" && objAccess.DataType == DATATYPES.TYPE_STRING) ||
									(ParamType == "int" && objAccess.DataType == DATATYPES.TYPE_INT) ||
									(ParamType == "int" && objAccess.DataType == DATATYPES.TYPE_SHORT) ||
									(ParamType == "unsigned" && objAccess.DataType == DATATYPES.TYPE_USHORT) ||
									(ParamType == "byte" && objAccess.DataType == DATATYPES.TYPE_BYTE) ||
									(ParamType == "float" && objAccess.DataType == DATATYPES.TYPE_FLOAT) )
								{

									// get the number or string element and set the value
									switch(ParamType)
									{
										case "ascii":	
											xmlChildNodes = ((XmlElement)xmlChildNodes[0]).GetElementsByTagName("StringData", "x-schema:FDTDataTypesSchema.xml");
											if(xmlChildNodes != null && xmlChildNodes.Count > 0)
											{
												objAccess.String = ((XmlElement)xmlChildNodes[0]).GetAttribute("string");  

											} // if has node
											break;
										case "int":		
											xmlChildNodes = ((XmlElement)xmlChildNodes[0]).GetElementsByTagName("NumberData", "x-schema:FDTDataTypesSchema.xml");

											if(xmlChildNodes != null && xmlChildNodes.Count > 0)
											{
												if( objAccess.DataType == DATATYPES.TYPE_INT )
												{
													// Number text that is not an integer, or that is out
													// of range, throws FormatException or
													// OverflowException out of the import.
													objAccess.Int = Convert.ToInt32(((XmlElement)xmlChildNodes[0]).GetAttribute("number"), 10);  
												}
												else if( objAccess.DataType == DATATYPES.TYPE_SHORT )
												{
													objAccess.Int = Convert.ToInt16(((XmlElement)xmlChildNodes[0]).GetAttribute("number"), 10);  
												}

											} // if has node
											break;
										case "byte":			
											xmlChildNodes = ((XmlElement)xmlChildNodes[0]).GetElementsByTagName("NumberData", "x-schema:FDTDataTypesSchema.xml");
											if(xmlChildNodes != null && xmlChildNodes.Count > 0)
											{
												objAccess.Byte = Convert.ToByte(((XmlElement)xmlChildNodes[0]).GetAttribute("number"), 10);  
											} // if has node
											break;
										case "float":	
											xmlChildNodes = ((XmlElement)xmlChildNodes[0]).GetElementsByTagName("NumberData", "x-schema:FDTDataTypesSchema.xml");
											if(xmlChildNodes != null && xmlChildNodes.Count > 0)
											{
												// Parsed with the current culture, like the ToString
												// used on export; a file made under a different
												// decimal separator can fail to parse or be read
												// with the wrong value.
												objAccess.Float = Convert.ToSingle(((XmlElement)xmlChildNodes[0]).GetAttribute("number"));  
											} // if has node
											break;
										case "unsigned":			
											xmlChildNodes = ((XmlElement)xmlChildNodes[0]).GetElementsByTagName("NumberData", "x-schema:FDTDataTypesSchema.xml");
											if(xmlChildNodes != null && xmlChildNodes.Count > 0)
											{
												objAccess.UShort = Convert.ToUInt16(((XmlElement)xmlChildNodes[0]).GetAttribute("number"));  
											} // if has node
											break;
									} // switch data type
								}// parameter is correct of this type     
							} // get variant element
						} // get the value node
					}
					else
					{
						if (Tracer.IsEnabled)
						{
							Tracer.Error(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "SetParameters: The variable "+ParamName+" cannot be imported/exported!");
						}

						DTMModule.Events.OnErrorMessage("SetParameters: The variable "+ParamName+" cannot be imported/exported!");
						bOk = false;
					}
				} // if the variable name is correct
				else
				{
					if (Tracer.IsEnabled)
					{
						Tracer.Error(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "SetParameters: The variable "+ParamName+" doesn't exist in the DTM!");
					}

					DTMModule.Events.OnErrorMessage("SetParameters: The variable "+ParamName+" doesn't exist in the DTM!");
					bOk = false;
				}
			}
			return bOk;
		}

		/// <summary>
		/// Generates the documentation for a special fiels, devicefields or the user level document
		/// builds the menu tree in the xml document
		/// </summary>
		/// <param name="strModule">the module name</param>
		/// <param name="dataSet">the dataset to use</param>
		/// <returns>documentation file content</returns>
		public override string CreateDocumentation(string strModule, CWBaseDefinitions.DATASET dataSet)
		{
			string strDocument = "";

			// create the user menu 
			CWGenericDataType objAccess;
			// A root menu is documented only when its variable exists and is visible; visibility
			// in this code is the Validity flag.
			string[] RootMenus = DTMModule.Resource.GetRootMenus(strModule);
			foreach(string strMenu in RootMenus)
			{
				int id = GetIdByName(strMenu);
				if (id != 0)
				{
					objAccess = GetObject(dataSet, id);
					if (objAccess.Validity )
					{
						CreateXPMenuDocumentation(strModule, strMenu, dataSet, ref strDocument);
					}
				}
			}
			return strDocument;
		}

		/// <summary>
		/// creates a xp module documentation, used intern by CreateDocumentation of this class or devicefields or UserLevel
		/// </summary>
		/// <param name="strModule">the module name</param>
		/// <param name="strMenu">the menu variable </param>
		/// <param name="dataSet">the dataset to use</param>
		/// <param name="strDocument">the document to add our node</param>
		private void CreateXPMenuDocumentation(string strModule, string strMenu, CWBaseDefinitions.DATASET dataSet, ref string strDocument)
		{
			// get all menu elements
			string[,] MenuElements = DTMModule.Resource.GetMenuElements(strModule, strMenu);

			// and add the variable
			strDocument += "<DocumentVariables fdt:name=\"" + 
				CWBaseDefinitions.BaseFunctions.XmlEscapeString(DTMModule.Resource.GetResourceLabel(strMenu)) + "\">";

			// fill it
			CWGenericDataType objAccess;
			// Length counts every cell of the two-column array, so Length / 2 is the number of
			// rows. Example: 5 rows give Length 10 and 5 iterations.
			for( int i = 0; i <MenuElements.Length / 2; i++)
			{
				switch (MenuElements[i,1])
				{
					case "MENU":
					{
						int id = GetIdByName(MenuElements[i,0]);
						if (id == 0)
						{
							// Inside a switch within a loop, continue moves on to the next menu
							// element.
							continue;
						}
						objAccess = GetObject(dataSet, id);
						if (!objAccess.Validity)
						{
							continue;
						}

						// yes so we must expand
						CreateXPMenuDocumentation(strModule, MenuElements[i,0], dataSet, ref strDocument);
						break;
					}
					case "VAR":
					{
						// get the value and create the title text
						string strEnumItem = null;

						int id = GetIdByName(MenuElements[i,0]);
						if (id == 0)
						{
							continue;
						}
						objAccess = GetObject(dataSet, id);
						if (!objAccess.Validity)
						{
							continue;
						}

						if (objAccess.DataType == DATATYPES.TYPE_INT || objAccess.DataType == DATATYPES.TYPE_BYTE)
						{
							// Integer and byte variables try to show an enum text first, then fall
							// back to the raw value.
							strEnumItem = DTMModule.Resource.GetResourceEnumItem(MenuElements[i,0],objAccess.Int);
						}

						if (strEnumItem == null)
						{
							// This throws if the value is null and no enum text was found.
							strEnumItem = objAccess.Value.ToString();
						}

						// and add a element to the document
						strDocument += "<DocumentVariable fdt:name=\"" + 
							CWBaseDefinitions.BaseFunctions.XmlEscapeString(DTMModule.Resource.GetResourceLabel(MenuElements[i,0])) +
							"\"  fdt:display=\"" +
							CWBaseDefinitions.BaseFunctions.XmlEscapeString(strEnumItem) +
							"\"  fdt:descriptor=\"" +
							CWBaseDefinitions.BaseFunctions.XmlEscapeString(DTMModule.Resource.GetResourceDescription(MenuElements[i,0])) + "\" >";

						// add the unit if any
						if (!System.String.IsNullOrEmpty(objAccess.Unit))
						{
							strDocument += "<fdt:Unit> <fdt:EnumeratorVariable> <fdt:Variable> <fdt:EnumeratorEntry index=\"1\" name=\"" + 
								CWBaseDefinitions.BaseFunctions.XmlEscapeString( objAccess.Unit) + "\"/></fdt:Variable> </fdt:EnumeratorVariable> </fdt:Unit>";
						}

						strDocument += "</DocumentVariable>";

						break;
					}
				}
			}
			strDocument += "</DocumentVariables>";
		}

		/// <summary>
		/// locks the DtmDevice for configuration
		/// </summary>
        public override void LockDataset()
		{
			// get the lock object
			CWGenericDataType objAccess = GetObject( DATASET.OFFLINE, -3);
			// Id -3 is the lock object added in InitializeDataSet; LockDataset and UnlockDataset
			// assume it exists and throw if InitializeDataSet has not run.
			objAccess.Int = 1;
		}
		
		/// <summary>
		/// unlocks the DtmDevice for configuration
		/// </summary>
        public override void UnlockDataset()
		{
			// get the lock object
			CWGenericDataType objAccess = GetObject( DATASET.OFFLINE, -3);
			objAccess.Int = 0;
		}

		/// <summary>
		/// sets the actial userlevel, the devices must implement the set in the complete dataset
		/// </summary>
        internal override void SetUserLevel(CWBaseDefinitions.USERLEVEL enLevel)
		{
			// get the user level object
			CWGenericDataType objAccess = GetObject( DATASET.OFFLINE, -1);
			if( objAccess != null )
			{
				switch( enLevel )
				{
					// Maps the user levels to 0 through 3; any other level leaves the stored value
					// unchanged.
					case USERLEVEL.USER_LEVEL_OBSERVER 			: objAccess.Value = 0; break;
					case USERLEVEL.USER_LEVEL_OPERATOR 			: objAccess.Value = 1; break;
					case USERLEVEL.USER_LEVEL_MAINTENENCE 		: objAccess.Value = 2; break;
					case USERLEVEL.USER_LEVEL_PLANNING_ENGINEER 	: objAccess.Value = 3; break;
				}
			}
		}


		#endregion Base implementations
		//---------------------------------------------------------
		#region Functions

		/// <summary>
		/// Adds a parameter to the XML document
		/// </summary>
		/// <param name="xmlDoc">the XML document</param>
		/// <param name="xmlElement">the file element</param>
		/// <param name="data">the data object</param>
		private void AddVariable(XmlDocument xmlDoc, XmlElement xmlElement, CWGenericDataType data)
		{
            XmlElement xmlVariable;
            XmlElement xmlValue;
            XmlElement xmlVariant;
            XmlElement xmlValueElement;
			bool bRes = true;

			// create the new element
			xmlVariable = xmlDoc.CreateElement("fdt", "DtmVariable","x-schema:FDTDataTypesSchema.xml");
			xmlVariable.SetAttribute("name", data.Name );

			// add the value element
			xmlValue = xmlDoc.CreateElement("fdt", "Value", "x-schema:FDTDataTypesSchema.xml");
			xmlVariant = xmlDoc.CreateElement("fdt", "Variant", "x-schema:FDTDataTypesSchema.xml");

			// fill the variant
			switch(data.DataType)
			{
				case DATATYPES.TYPE_STRING:	xmlVariant.SetAttribute("dataType", "ascii");
					xmlValueElement = xmlDoc.CreateElement("fdt", "StringData", "x-schema:FDTDataTypesSchema.xml");
					xmlValueElement.SetAttribute("string", data.String);
					break;
				case DATATYPES.TYPE_BYTE: xmlVariant.SetAttribute("dataType", "byte");
					xmlValueElement = xmlDoc.CreateElement("fdt", "NumberData", "x-schema:FDTDataTypesSchema.xml");
					xmlValueElement.SetAttribute("number", data.Byte.ToString());
					break;
				case DATATYPES.TYPE_FLOAT: xmlVariant.SetAttribute("dataType", "float");
					xmlValueElement = xmlDoc.CreateElement("fdt", "NumberData", "x-schema:FDTDataTypesSchema.xml");
					xmlValueElement.SetAttribute("number", data.Float.ToString());
					break;
				case DATATYPES.TYPE_INT: xmlVariant.SetAttribute("dataType", "int");
					xmlValueElement = xmlDoc.CreateElement("fdt", "NumberData", "x-schema:FDTDataTypesSchema.xml");
					xmlValueElement.SetAttribute("number", data.Int.ToString());
					break;
				case DATATYPES.TYPE_USHORT: xmlVariant.SetAttribute("dataType", "unsigned");
					xmlValueElement = xmlDoc.CreateElement("fdt", "NumberData", "x-schema:FDTDataTypesSchema.xml");
					xmlValueElement.SetAttribute("number", data.UShort.ToString());
					break;
				case DATATYPES.TYPE_SHORT: xmlVariant.SetAttribute("dataType", "int");
					xmlValueElement = xmlDoc.CreateElement("fdt", "NumberData", "x-schema:FDTDataTypesSchema.xml");
					xmlValueElement.SetAttribute("number", data.Short.ToString());
					break;
				// Types with no XML mapping are left out of the export without any report.
				default: xmlValueElement = null; 
					bRes = false;
					break;
			}

			// add it to the variant
			if (bRes)
			{
				xmlVariant.AppendChild(xmlValueElement);

				// and add it to the value element
				xmlValue.AppendChild(xmlVariant);

				// and put the value element to the parameter element
				xmlVariable.AppendChild(xmlValue);

                // add it to the file
                xmlElement.AppendChild(xmlVariable);
			}
		}

		/// <summary>
		/// Hooks the persistence delegates to a data object
		/// </summary>
		/// <param name="objAccess">the data object</param>
		private void AddPersistDelegates(CWGenericDataType objAccess)
		{
			if (objAccess.MakePersistent == PERSISTENT.VALUE)
			{
				objAccess.AddValueDelegate(new ValueChanged(this.OnDatasetChanged));
			}
			else if (objAccess.MakePersistent == PERSISTENT.ALL)
			{
				objAccess.AddValueDelegate(new ValueChanged(this.OnDatasetChanged));
				objAccess.AddUnitDelegate(new UnitChanged(this.OnDatasetUnitChanged));
				objAccess.AddHandlingDelegate(new HandlingChanged(this.OnDatasetHandlingChanged));
				objAccess.AddValidityDelegate(new ValidityChanged(this.OnDatasetValidityChanged));
			}
		}

		/// <summary>
		/// Returns the entry out of the dictionary
		/// </summary>
		/// <param name="dict">the dictionary</param>
		/// <param name="key">the key</param>
		/// <param name="defval">the default value</param>
		/// <returns>the entry or the default value not existing</returns>
		internal object GetEntry(Hashtable dict, string key, object defval)
		{ 
			// No null check on dict, so passing a null table throws.
			if( dict.Contains(key) ) 
			{
				return dict[key];
			}
			return defval;
		}

		#endregion Functions
		//---------------------------------------------------------
		#region Variables
		private const string	CMAINPERSISTPREFIX			= "_MAIN_";
		private CWBaseDataSet[] m_DataSet;
		private ICWBinaryDataAccessMgr _BinaryDataAccessManager;

		#endregion Variables
		//---------------------------------------------------------
	} // class CWCustomBusinessObject
} // namespace CyleNor
