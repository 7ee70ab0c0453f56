/*
 * Holds the parts of a parameter's localized data that the simple and complex forms share: its ID,
 * help topic and enum storage. Label, tooltip, enum adding and the condition checks are left to
 * derived classes. The enum list and table are created lazily through the internal properties. The
 * list keeps IDs in the order they were added, and the table maps each ID to its EnumData.
 */
namespace ZenbeFen.SDKModule.LabelModule
{
	using System;
	using System.Collections;

	// Disable no events used warning
	#pragma warning disable 0067

	public abstract class ParamDataBase : IParamData
	{
		string              _strParamID = null;

		string              _strHelpTopic = null;
		ArrayList           _alEnumList = null;
		Hashtable           _htEnumItems = null;

		internal string ParamID
		{
			get{return _strParamID;}
		}
		internal Hashtable EnumItems
		{
			get
			{
				if(_htEnumItems == null)
				{
					_htEnumItems = new Hashtable();
				}
				return _htEnumItems;
			}
		}
		internal ArrayList EnumList
		{
			get
			{
				if(_alEnumList == null)
				{
					_alEnumList = new ArrayList();
				}
				return _alEnumList;
			}
		}

		// constructor
		public ParamDataBase(string strParamID)
		{
			_strParamID = strParamID;
		}

		// interface IParamData
		public virtual void OnRelease()
		{
			// Both collections are dropped; a later access through EnumItems or EnumList creates
			// empty ones again.
			if(_htEnumItems != null)
			{
				_htEnumItems.Clear();
				_htEnumItems = null;
			}
			if(_alEnumList != null)
			{
				_alEnumList.Clear();
				_alEnumList = null;
			}
		}
		public virtual string GetHelpTopic()
		{
			return _strHelpTopic;
		}

		public virtual string GetIdentifier()
		{
			return _strParamID;
		}

		public virtual void AddHelpTopic(string strHelpTopic)
		{
			_strHelpTopic = strHelpTopic;
		}
		
		/// <summary>
		/// The DD string is ignored here. A missing table or unknown ID gives "", and a stored
		/// value must be an EnumData.
		/// </summary>
		public virtual string GetEnumItem(Int64 lID, string strDDString)
		{
			string strEnumItem = "";

			if( _htEnumItems != null && _htEnumItems.Contains(lID))
			{
				strEnumItem = (_htEnumItems[lID] as EnumData).Label;
			}
			
			return strEnumItem;
		}

		// interface IParamData : must be implemented by derived classes
		public abstract void AddLabel(string strLabel, string strDDString);
		public abstract void AddTooltip(string strLabel, string strDDString);
		public abstract void AddEnumItem(Int64 lID, string strEnumLabel, string strDDString, string strLegend);
		public abstract bool IsLabelConditional();
		public abstract bool IsToolTipConditional();
		public abstract bool IsEnumerationConditional();
		public abstract string GetLabel(string strDDString);
		public abstract string GetToolTip(string strDDString);
		/// <summary>
		/// Returns null, not an empty array, when the enum list was never created. The IDs are
		/// copied in insertion order, and each list element must be a boxed Int64 for the foreach
		/// cast to succeed.
		/// </summary>
		public virtual Int64[] GetEnumItemIndices()
		{
			Int64[] myLongArray = null;
			if( _alEnumList != null)
			{
				myLongArray = new Int64[_alEnumList.Count];
				int i = 0;
				foreach( Int64 id in _alEnumList)
				{
					myLongArray[i] = id;
					i++;
				}
			}
			return myLongArray;
		}
	}
}
