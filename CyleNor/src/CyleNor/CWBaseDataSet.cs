using System;
using System.Collections;

namespace CyleNor
{
	/// <summary>
	/// Provides a HastTable for objects of type CWGenericDataType
	/// </summary>
	public class CWBaseDataSet
	{
		private Hashtable DataSet;
		private Hashtable NameIndex;

		/// <summary>
		/// This counter only grows; IDs assigned by hand are skipped by the automatic overload,
		/// never reused.
		/// </summary>
		private int Index;


		public CWBaseDataSet()
		{
			DataSet = new Hashtable();
			NameIndex = new Hashtable();
		}

		/// <summary>
		/// Access to the complete HashTable
		/// </summary>
		internal Hashtable DataHashTable
		{
			get {return DataSet;}
		}

		/// <summary>
		/// Access an object using the ID of this object
		/// </summary>
		public CWGenericDataType this[int index]
		{
			get
			{ 
				if(DataSet.Contains(index) == true)
				{
					return (CWGenericDataType)DataSet[index];
				}
				else
					return null;
			}
		}

		/// <summary>
		/// Gets an object ID via the name of the object
		/// </summary>
		/// <param name="Identifier">Exact name of the object</param>
		/// <returns>The ID of the object</returns>
		public int GetIdByName(string Identifier)
		{
			// An unknown name returns 0, so 0 should not be used as a real ID.
			int iRet = 0;
			if(NameIndex.Contains(Identifier) == true)
			{
				iRet = (int)NameIndex[Identifier];
			}
			
			return iRet;
		}


		/// <summary>
		/// Add an object to the DataSet
		/// </summary>
		/// <param name="NewId">ID for the object</param>
		/// <param name="data">The object</param>
		/// <param name="ChangeCallBack">Function-Pointer which will be called as callback if object changes itself</param>
		public bool AddObject(int NewId, CWGenericDataType data, ObjectChanged ChangeCallBack)
		{
			bool bRet = false;
			if(DataSet.Contains(NewId) == false)
			{
				// Names must be unique; a duplicate name throws before anything is stored,
				// so the two tables stay in step.
				NameIndex.Add(data.Name, NewId);
				// The ID is given to the object before it is added, so the object knows its ID.
				data.SetID(NewId);
				DataSet.Add(NewId, data);

				if(ChangeCallBack != null)
				{
					data.AddDelegate (ChangeCallBack);
				}
				bRet = true;
			}
			else
			{
				string strError = "ID [" + System.Convert.ToString(NewId, 10) + "] already exists in DataSet";
				throw new Exception(strError);
			}

			return bRet;
		}

		/// <summary>
		/// overloaded to add an Object with an automatic new ID
		/// </summary>
		/// <param name="data">The object</param>
		/// <param name="ChangeCallBack">Function-Pointer which will be called as callback if object changes itself</param>
		/// <returns>The ID of the new object</returns>
		public int AddObject(CWGenericDataType data, ObjectChanged ChangeCallBack)		
		{						
			int NewId = Index;

			while (DataSet.Contains(++NewId));

			NameIndex.Add(data.Name, NewId);
			Index = NewId;

			data.SetID(NewId);

			DataSet.Add(NewId, data);

			if(ChangeCallBack != null)
			{
				data.AddDelegate (ChangeCallBack);
			}

			return Index;
		}

		/// <summary>
		/// Add a non visible information path between two objects
		/// </summary>
		/// <param name="IDSource">ID of the source object</param>
		/// <param name="IDTarget">ID of the target object</param>
		/// <param name="CalcValue">Function-Pointer to the method of the target object, which will be called as a callback if the source changes</param>
		public bool AddInformationPath(int IDSource, int IDTarget, ObjectChanged CalcValue)
		{
			bool bRet = false;
			// A path from an object to itself is refused, and so is a path whose source or target
			// ID is unknown.
			if ((IDSource != IDTarget) && (DataSet.Contains(IDSource) == true)  && (DataSet.Contains(IDTarget) == true))
			{
				CWGenericDataType SrcObj = (CWGenericDataType)DataSet[IDSource];
				CWGenericDataType TgtObj = (CWGenericDataType)DataSet[IDTarget];
				// The callback is attached to the source only; the target object is looked up but
				// not changed.
				SrcObj.AddDelegate(CalcValue);
				bRet = true;
			}
			return bRet;
		}

		/// <summary>
		/// Returns true, if an object with the given ID exists in the DataSet
		/// </summary>
		public bool Contains(int ID)
		{
			return DataSet.Contains(ID);
		}
	}
}
