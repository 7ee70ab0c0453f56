/*
 * Abstract channel that serves values either from its own data set or from the business object.
 * Each accessor first checks whether the id is in DataSet. An id found there is read or written
 * directly on its CWGenericDataType; any other id goes to CustomBO with the same data set
 * selector. A subclass installs the data set through SetDataSet. Load and Save move entries to and
 * from the DTM's persistent data under keys built from the channel and variable names; the GUI
 * connector is fetched once from the DTM and kept.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using CWBASEINTERFACESLib;
using CWLicenseServer;

namespace CyleNor
{
    #region General Description
    /// <summary>
    /// The abstract class <c>CWCustomChannel</c> provides an abstract
    /// layer among the FDT protocol and the CWBusinessObject.
    /// </summary>
    #endregion
    /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0189"]/Summary'/>
    public abstract class CWCustomChannel : CWChannel, ICWGUIConnProvider
    {
        /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0190"]/Summary/overload'/>
        public CWCustomChannel(string ChannelName, CWBaseDTM DTMModule, CWBaseComm CommModule, CWBaseBusinessObject BOModule, bool bAsyncMode)
            : base(ChannelName, DTMModule, CommModule, BOModule, bAsyncMode, new string[] { })
        {
        }

        /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0191"]/Summary/overload'/>
        public CWCustomChannel(string ChannelName, CWBaseDTM DTMModule, CWBaseComm CommModule, CWBaseBusinessObject BOModule, bool bAsyncMode, params string[] SupportedProtocols)
            : base(ChannelName, DTMModule, CommModule, BOModule, bAsyncMode, SupportedProtocols)
        {
        }

        /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0001"]/Summary'/>
        public CWBaseDataSet DataSet
        {
            get
            {
                return m_DataSet;
            }
        }

        /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0002"]/Summary'/>
        protected void SetDataSet(CWBaseDataSet NewDataSet)
        {
            // Must be called before GetObject, SetValue, GetValue and the other accessors that
            // call DataSet.Contains; GetIdByName, Load and Save check for a null data set instead.
            m_DataSet = NewDataSet;
        }

        /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0003"]/Summary'/>
        public CWGenericDataType GetObject(CWBaseDefinitions.DATASET enDataSet, int ObjectId)
        {
            // Local ids take precedence: an id known to both the data set and the business object
            // is served from the data set.
            if (DataSet.Contains(ObjectId))
            {
    			return DataSet[ObjectId];
            }
            else
            {
                return CustomBO.GetObject(enDataSet , ObjectId);
            }
        }

        /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0004"]/Summary'/>
        public bool SetValue(CWBaseDefinitions.DATASET enDataSet , int ValueId, object newValue)
        {
            bool bRet = false;

            if(DataSet.Contains(ValueId))
            {
                // Sets InitValue rather than Value, which is what WriteValue sets; any local id
                // gives true.
                DataSet[ValueId].InitValue = newValue;
                bRet = true;
            }
            else
            {
                bRet = CustomBO.SetValue(enDataSet, ValueId, newValue);
            }

            return bRet;
        }

        /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0005"]/Summary'/>
        public object GetValue(CWBaseDefinitions.DATASET enDataSet, int ObjectId)
        {
            if(DataSet.Contains(ObjectId))
            {
                // Returns the current Value, not InitValue.
                return DataSet[ObjectId].Value;
            }
            else
            {
                return CustomBO.GetValue(enDataSet, ObjectId);
            }
        }

        /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0006"]/Summary'/>
        public virtual bool WriteValue(CWBaseDefinitions.DATASET enDataSet , int ValueId, object newValue)
        {
            bool bRet = false;
            if(DataSet.Contains(ValueId))
            {
                // Writes Value directly, without going through ValidateGUIValue.
                DataSet[ValueId].Value = newValue;
                bRet = true;
            }
            else
            {
                CustomBO.WriteValue(enDataSet, ValueId, newValue);
            }
            return bRet;
        }

        /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0007"]/Summary'/>
        public bool PreValidateGUIValue(CWBaseDefinitions.DATASET enDataSet, int ObjectId, ref  Object Value)
        {
            // An id that is not in the local data set is pre-validated by the business object.
            bool bRet = false;
            if(DataSet.Contains(ObjectId))
            {
                CWGenericDataType GenDataType;
                // The id was found in DataSet, so GetObject returns the local entry here.
                GenDataType = GetObject(enDataSet,  ObjectId);
                // A scaling factor turns the GUI value back into the stored value by division, and
                // the result replaces Value through the ref parameter: with factor 0.5, a shown 10
                // becomes 20 for a TYPE_INT object.
                if( GenDataType.ScalingFactor != null)
                {
                    switch(GenDataType.DataType)
                    {
                        case CWBaseDefinitions.DATATYPES.TYPE_BYTE:
                        {
                             // Convert.ToByte rounds the float quotient to a whole number and
                             // throws OverflowException outside 0 to 255; the other integer cases
                             // behave the same within their own ranges.
                             Value = Convert.ToByte(Convert.ToSingle(Value) / Convert.ToSingle(GenDataType.ScalingFactor));
                             break;
                        }
                        case  CWBaseDefinitions.DATATYPES.TYPE_INT:
                        {
                            Value = Convert.ToInt32(Convert.ToSingle(Value) / Convert.ToSingle(GenDataType.ScalingFactor));
                            break;
                        }
                        case  CWBaseDefinitions.DATATYPES.TYPE_USHORT:
                        {
                            Value = Convert.ToUInt16(Convert.ToSingle(Value) / Convert.ToSingle(GenDataType.ScalingFactor));
                            break;
                        }
                        case  CWBaseDefinitions.DATATYPES.TYPE_SHORT:
                        {
                            Value= Convert.ToInt16(Convert.ToSingle(Value) / Convert.ToSingle(GenDataType.ScalingFactor));
                            break;
                        }
                        case  CWBaseDefinitions.DATATYPES.TYPE_FLOAT:
                        {
                            Value = (float)(Convert.ToSingle(Value) / Convert.ToSingle(GenDataType.ScalingFactor));
                            break;
                        }
                        // Other data types keep Value as it is but are still validated.
                        default:
                           break;

                    }
                    // Calls the virtual ValidateGUIValue, so a subclass override receives the
                    // value after division.
                    bRet = ValidateGUIValue(enDataSet,  ObjectId, Value);
                }
                else
                {
                    // Local objects without a scaling factor are validated unscaled.
                    bRet = ValidateGUIValue(enDataSet, ObjectId, Value);
                }
            }
            else
            {
                // The business object may change Value through the ref parameter.
                bRet = CustomBO.PreValidateGUIValue(enDataSet, ObjectId, ref Value);
            }
           return bRet;
        }

        /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0008"]/Summary'/>
        public virtual bool ValidateGUIValue(CWBaseDefinitions.DATASET enDataSet, int ObjectId, object Value)
        {
            bool bRet = false;
            if(DataSet.Contains(ObjectId))
            {
                // The base accepts every local value; subclasses override this method to add
                // checks.
                bRet = true;
            }
            else
            {
                bRet = CustomBO.ValidateGUIValue(enDataSet, ObjectId, Value);
            }
            return bRet;
        }

        /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0009"]/Summary'/>
        public virtual bool WriteGUIValue(CWBaseDefinitions.DATASET enDataSet , int ValueId, object newValue)
        {
            bool bRet = false;
            if(DataSet.Contains(ValueId))
            {
                // Same direct local write as WriteValue.
                DataSet[ValueId].Value = newValue;
                bRet = true;
            }
            else
            {
                CustomBO.WriteGUIValue(enDataSet, ValueId, newValue);
            }
            return bRet;
        }

        /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0010"]/Summary'/>
        public int GetIdByName(string VariableName)
        {
            // 0 means not found: the data set is asked first, and the business object only when
            // the data set returns 0. With no data set installed the result is 0 without asking
            // the business object.
            int iId = 0;
            if (this.m_DataSet != null)
            {
                iId = this.m_DataSet.GetIdByName(VariableName);
                if (iId == 0)
                {
                    iId = CustomBO.GetIdByName(VariableName);
                }
            }
            return iId;
        }

        /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0012"]/Summary'/>
        public ICWGUIConnector GetGuiConnector()
        {
            return HandlerICWGuiConnector_GetGuiConnector();
        }

        /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0013"]/Summary'/>
        protected virtual ICWGUIConnector HandlerICWGuiConnector_GetGuiConnector()
        {
            // Fetched from the DTM's Components on first use and cached, so later calls return the
            // same connector.
            if (m_UIConnector == null) m_UIConnector = this.DTMModule.Components;

            return m_UIConnector;
        }

        /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0014"]/Summary'/>
        internal override void Load(System.Collections.Hashtable dict)
        {
            // Keys are the channel name followed by the variable name, with _VALIDITY, _HANDLING
            // and _UNIT appended for the extra fields, as Save writes them. For example, channel
            // Ch1 and variable Temp give Ch1Temp and Ch1Temp_VALIDITY. The current field value is
            // passed to GetEntry with each key.
            if (DataSet != null)
            {
                System.Collections.Hashtable ht = DataSet.DataHashTable;

                foreach (System.Collections.DictionaryEntry de in ht)
                {
                    CWGenericDataType datatype = (CWGenericDataType)de.Value;
                    String varprefix = this.ChannelName + datatype.Name;
                    datatype.Value = this.DTMModule.GetEntry(dict, varprefix, datatype.Value);
                    // The casts expect GetEntry to return a bool for the validity key and a String
                    // for the unit key.
                    datatype.Validity = (bool)this.DTMModule.GetEntry(dict, varprefix + "_VALIDITY", datatype.Validity);
                    datatype.Handling = (CWBaseDefinitions.HANDLING)this.DTMModule.GetEntry(dict, varprefix + "_HANDLING", datatype.Handling);
                    datatype.Unit = (String)this.DTMModule.GetEntry(dict, varprefix + "_UNIT", datatype.Unit);
                }
            }
        }

        /// <include file='Doc/CWChannelDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="CWCustomChannel_cls:0015"]/Summary'/>
        internal override void Save(System.Resources.ResXResourceWriter xmlres)
        {
            if (DataSet != null)
            {
                System.Collections.Hashtable ht = DataSet.DataHashTable;
                foreach (System.Collections.DictionaryEntry de in ht)
                {
                    CWGenericDataType datatype = (CWGenericDataType)de.Value;
                    // NOTHING skips the entry, any other setting saves the value, and only ALL
                    // also saves validity, handling and unit.
                    if (datatype.MakePersistent != CWBaseDefinitions.PERSISTENT.NOTHING)
                    {
                        String varprefix = this.ChannelName + datatype.Name;
                        xmlres.AddResource(varprefix, datatype.Value);
                        if (datatype.MakePersistent == CWBaseDefinitions.PERSISTENT.ALL)
                        {
                            xmlres.AddResource(varprefix + "_VALIDITY", datatype.Validity);
                            // Handling is stored as its integer value.
                            xmlres.AddResource(varprefix + "_HANDLING", (int)datatype.Handling);
                            xmlres.AddResource(varprefix + "_UNIT", datatype.Unit);
                        }
                    }
                }
            }
        }

        //*********************
        #region Private Members
        //*********************

        private CWBaseDataSet m_DataSet;
        /// <summary>
        /// Cached GUI connector, filled on the first call to
        /// HandlerICWGuiConnector_GetGuiConnector.
        /// </summary>
        private ICWGUIConnector   m_UIConnector;

        #endregion
    }
}
