#undef NET_FULL_VERSION

using System;
using System.Security.Permissions;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Jigfdt.Fdt100;

using CWBaseDefinitions;
using CyleNor;	
using FDTCDSModuleWrapperInterface;

namespace Norvatec.DeviceDtm.CDSDtm
{
	/// <summary>
	/// The CustomBusinessObject of the DTM. 
	/// This object stores all configuration data of the DTM.
	/// It is a link to the fieldbus/device hierarchy in the FDT paradigm.
	/// Thus the configuration sets and transactions are implemented here.
	/// </summary>
	[ComVisible(false)]
	public class DTMBO : CWCustomBusinessObject, IDisposable
	{
		private bool m_Disposed;
		private bool m_IsCommunicationSet;

		private CWGenericDataType AddObjectInt(VAR var, object defvalue, string unit, PERSISTENT persistent, bool validity, ObjectChanged changedcallback)
		{
			CWGenericDataType addobject = new CWGenericDataType(var.ToString(), defvalue, unit, persistent);
			addobject.Validity = validity;
			AddObject((int)var, addobject, changedcallback);
			return addobject;
		}

		//change variables value and set status to changed
		private void SetObjectValue(DATASET dataset, VAR var, object newvalue, bool updatehandling)
		{
			CWGenericDataType var_dt;

			//changed status only in current dataset
			var_dt = GetObject(DATASET.CURRENT, (int)var);
			if (updatehandling) var_dt.Handling = HANDLING.UPDATE;
			var_dt.Value = newvalue;
			var_dt.Status = OBJECT_STATUS.CHANGED;

			if (dataset == DATASET.PERSISTENT)
			{
				//non-current always changed
				var_dt = GetObject(DATASET.PERSISTENT, (int)var);
				var_dt.Value = newvalue;
				var_dt.Status = OBJECT_STATUS.CHANGED;
			}
		}

#region constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public DTMBO()
		{
			// initialize persistency hash table
			SetDataSet(null, new CWBaseDataSet());	//create in next call
		}
		
		/// <summary>
		/// Destructor
		/// </summary>
		~DTMBO() 
		{
			try
			{
				Dispose(false);
			}
			catch
			{
			}

		}		
#endregion

#region dispose
		/// <summary>
		/// Dispose the object
		/// </summary>
		public void Dispose() 
		{
			// Cleanup is called only once
			if (!m_Disposed) 
			{
				if (Dispose(true)) 
				{
					// Suppress finalization to prevent the garbage collector from 
					// finalizing this object.
					GC.SuppressFinalize(this);
				}
				m_Disposed = true;
			}
		}

		/// <summary>
		/// Dispose the object
		/// </summary>
		/// <param name="disposing">Direct call to Dispose true or false</param>
		/// <returns>Release the memory in the finalize method or not.</returns>
		private bool Dispose(bool disposing) 
		{
			bool ret = false;

			if (disposing) 
			{
				// release resources inside the if-clause here

				// Release resources will be called once
				ret = true;
			}
			else
			{
				// finalizing called from the garbage collector, release resources here.
				ret = true;
			}
			return (ret);
		}
#endregion

#region communication
		internal void SetCommunication() 
		{
			Tracer.TraceIn();
			m_IsCommunicationSet = true;
			Tracer.TraceOut();
		}

		internal void ReleaseCommunication() 
		{
			m_IsCommunicationSet = false;
		}

		internal bool IsCommunicationSet
		{
			get 
			{
				return (m_IsCommunicationSet);
			}
		}
#endregion

#region business logic
		/// <summary>
		/// ObjectChanged event handler for Tag GenericParameter.
		/// </summary>
		/// <param name="Changed">Data type reference to the changed datatype</param>
		public void OnTagChanged(CWGenericDataType Changed)
		{
			Tracer.TraceIn();
			DTMModule.Parameter.Tag = Changed.String;
			DTMModule.OnParameterChanged(true);
			Tracer.TraceOut();
		}

		/// <summary>
		/// ObjectChanged event handler for the scan parameter.
		/// </summary>
		/// <param name="Changed"></param>
		public void OnCDSScanParameterChanged(CWGenericDataType Changed)
		{
			Tracer.TraceIn();
			ICDSBusinessObject bo = ((ModDtmMain)DTMModule).CDSBo;
			Tracer.TraceOut();
		}
		#endregion

#region implement custombusinessobject
		/// <summary>
		/// Overriden initialize of BusObjectCyleNor.
		/// </summary>
		/// <param name="DeviceName">The Communitcation/FieldbusType Name, i.e. Classic and Safety Sensor.</param>
		public override void InitializeDataSet(string DeviceName)
		{
			Tracer.TraceIn();

			//downloadparameterdata
			CWGenericDataType var;
			AddObjectInt(VAR.DeviceName, DeviceName, "", PERSISTENT.NO, true, null);
			AddObjectInt(VAR.Tagname, "", "", PERSISTENT.YES, true, new ObjectChanged(this.OnTagChanged));

			AddObjectInt(VAR.CDSData, "", "", PERSISTENT.YES, true, null);
			AddObjectInt(VAR.ChangeIndicator, "", "", PERSISTENT.YES, true, null);

			var = AddObjectInt(VAR.CDSScanParameter, "", "", PERSISTENT.NO, true, new ObjectChanged(OnCDSScanParameterChanged));
			var.ExportVariable = true;

			//enums
			var = AddObjectInt(VAR.CDSCommunicationParentType, "2F7DC9C2-4D49-4614-A3CF-3E4C162510A7", "", PERSISTENT.NO, true, null);
			var.ExportVariable = true;
			var = AddObjectInt(VAR.CDSSDLData, "", "", PERSISTENT.NO, true, null);
			var.ExportVariable = true;
			var = AddObjectInt(VAR.CDSDocumentation, "", "", PERSISTENT.NO, true, null);
			var.ExportVariable = true;
			var = AddObjectInt(VAR.DownloadSupported, "true", "", PERSISTENT.NO, true, null);
			var.ExportVariable = true;
			var = AddObjectInt(VAR.DownloadSupportedCaption, "", "", PERSISTENT.NO, true, null);
			var.ExportVariable = true;

			AddObjectInt(VAR.PBAddress, "0", "", PERSISTENT.YES, true, null);

			base.InitializeDataSet(DeviceName);

			Tracer.TraceOut();
		}

		#region handle persistency
		/// <summary>
		/// Save the persistent data of the DTM or FDT.
		/// E.g. called on ApplyChanges or Accept of a DTM child.
		/// </summary>
		/// <param name="resWriter">Data collection to save the values into</param>
		///
		public override void SavePersistentData(ResXResourceWriter resWriter)
		{
			Tracer.TraceIn();

			String CurrentFileName = "";
			if( ((ModDtmMain)DTMModule).CDSBo != null )	 ((ModDtmMain)DTMModule).CDSBo.Save(ref CurrentFileName);
			GetObject(DATASET.PERSISTENT, 3).Value = CurrentFileName;

			base.SavePersistentData(resWriter);

			Tracer.TraceOut();
		}
		#endregion

#endregion
	}

}	//	namespace Norvatec.DeviceDtm.CDSDtm
