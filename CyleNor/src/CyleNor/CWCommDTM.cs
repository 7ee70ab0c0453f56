/*
 * Abstract DTM base that keeps the DTM's channels and exposes them through the FDT channel
 * interfaces. It holds three collections: a list of channels, a hashtable from each channel name
 * to its list index, and a list of names in insertion order. AddChannel fills all three together,
 * and name lookups go through the hashtable into the list. GetChannels returns this object as the
 * collection, but only in the listed states and only when the subclass does not supply its own.
 * InitializeChannels runs after InitNew and after persistent data loads, before each channel loads
 * its values; PrepareToRelease releases every channel and drops the collections.
 */
using System;
using System.Collections;
using System.Resources;
using System.Runtime.InteropServices;

namespace CyleNor
{
   /// <summary>
   /// The abstract class <c>CWCommDTM</c> provides channel handling for DTMs.
   /// </summary>
   [ComVisible(true)]
   public abstract class CWCommDTM : CWBaseDTM, Jigfdt.Fdt100.IDtmChannel, Jigfdt.Fdt100.IFdtChannelCollection, System.Collections.IEnumerable
   {
      #region CWBaseDTM Private Members

      /// <summary>
      /// Channel objects in the order they were added; the values in m_ChannelIndices are indexes
      /// into this list.
      /// </summary>
      private ArrayList                   m_ChannelCollection;
      private System.Collections.ArrayList m_ChannelNameCollection;
      /// <summary>
      /// Maps each channel name to its list index; names stay unique because AddChannel refuses a
      /// name that is already present.
      /// </summary>
      private System.Collections.Hashtable m_ChannelIndices;

      public System.Collections.ArrayList ChannelCollection
      {
         get
         {
            return m_ChannelCollection;
         }
      }

      #endregion

      /// <include file='Doc/CWDTMDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="cls:0214"]/Summary/overload'/>
      public CWCommDTM() : base()
      {
         m_ChannelCollection     = new ArrayList();
         m_ChannelNameCollection = new System.Collections.ArrayList();
         m_ChannelIndices        = new System.Collections.Hashtable();
      }

      /// <include file='Doc/CWDTMDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="cls:0001"]/Summary'/>
      protected override bool  HandleIDtm_SetCommunication(Jigfdt.Fdt100.IFdtCommunication communication)
      {
         bool    bRet    = false;

         if (communication == null)
         { 
            bRet = true;
         }

         return  bRet;
      }

      /// <include file='Doc/CWDTMDoc_DOC.xml' path='CWDoc/Classes/Cls[@ID="cls:0002"]/Summary'/>
      protected internal override sealed bool DTMHasChannels()
      {
         // True only while the channel list exists and holds at least one channel, so it is false
         // after PrepareToRelease.
         return this.m_ChannelCollection != null  && this.m_ChannelCollection.Count > 0;
      }

      #region IDtmChannel Members

      /// <summary>
      /// Get the channel collection of the DTM.
      /// </summary>
      /// <returns>
      /// Returns the channel collection. If the DTM is not
      /// in a suitable state, a null reference is returned.
      /// </returns>
      public Jigfdt.Fdt100.IFdtChannelCollection GetChannels()
      {
         Jigfdt.Fdt100.IFdtChannelCollection ret;

         ret = null;
         try
         {
            CWBaseDefinitions.FDT_STATE state;

            state  = this.CurrentState;

            // Outside these seven states no collection is handed out and the caller gets null.
            if (state != CWBaseDefinitions.FDT_STATE.RUNNING                  && 
                state != CWBaseDefinitions.FDT_STATE.CONFIGURED               && 
                state != CWBaseDefinitions.FDT_STATE.GOINGOFFLINE             &&
                state != CWBaseDefinitions.FDT_STATE.ONLINE                   &&
                state != CWBaseDefinitions.FDT_STATE.ONLINE_VALIDATING        &&
                state != CWBaseDefinitions.FDT_STATE.GOINGONLINE              &&
                state != CWBaseDefinitions.FDT_STATE.COMMUNICATIONSET           
                )
            {
               ret = null;
            }
            else
            {
               // A subclass returns true after putting its own collection in ret; otherwise this
               // DTM serves as the collection.
               if (!(this.HandleIDtmChannel_GetChannels(ref ret)))
               {
                  ret = this;
               }
            }
         }
         catch (Exception e)
         {
            // Exceptions are traced and not rethrown, so the caller receives null.
            Tracer.Exception(CWBaseDefinitions.TRACE_MODULE.FDT, e);
         }
         return ret;
      }

      #endregion // IDtmChannel Members

      #region IFdtChannelCollection Members

      /// <summary>
      /// Enumeration of the channels of the current DTM.
      /// </summary>
      /// <returns>
      /// Returns an enumertor to iterate the collection.
      /// </returns>
      public System.Collections.IEnumerator GetEnumerator()
      {
         return m_ChannelCollection.GetEnumerator();
      }

      /// <summary>
      /// Get the number of channels of the current DTM.
      /// </summary>
      /// <returns>
      /// Returns the number of channels.
      /// </returns>
      public int Count
      {
         get
         {
            if (this.m_ChannelCollection == null)
            {
               return 0;
            }
            return this.m_ChannelCollection.Count;
         }
      }

      /// <summary>
      /// Finds a channel by name through m_ChannelIndices or by a one-based position. An unknown
      /// name gives null, while a position out of range is not caught and throws from the list
      /// indexer.
      /// </summary>
      public Jigfdt.Fdt100.IFdtChannel get_Item(ref object pvarIndex)
      {
         Jigfdt.Fdt100.IFdtChannel   ret;
         
         ret   = null;
         
         if (pvarIndex.GetType() == System.Type.GetType("System.String"))
         {
            if (this.m_ChannelIndices.Contains(pvarIndex))
            {
               try
               {
                  ret = (Jigfdt.Fdt100.IFdtChannel)this.m_ChannelCollection[(int)(this.m_ChannelIndices[pvarIndex])];
               }
               catch (Exception e)
               {
                  Tracer.Exception(CWBaseDefinitions.TRACE_MODULE.FDT, e);
               }
            }
         }
         else
         {
            int   index;

            // A non-string index is converted through its text, so a boxed 2 selects the second
            // channel, at list index 1.
            index    = Convert.ToInt16(pvarIndex.ToString());
            ret      = (Jigfdt.Fdt100.IFdtChannel)this.m_ChannelCollection[index-1];
            
         }
         
         return  ret;
      }

      #endregion // IFdtChannelCollection Members

      #region Utility Functions
      
      /// <summary>
      /// Hook for subclasses; returning false keeps this DTM as the exposed collection.
      /// </summary>
      protected virtual bool HandleIDtmChannel_GetChannels(ref Jigfdt.Fdt100.IFdtChannelCollection ChannelCollection)
      {
         return  false;
      }

      /// <summary>
      /// Hook where subclasses create their channels; it is called with DtmDeviceName from InitNew
      /// and after persistent data loads.
      /// </summary>
      protected virtual bool InitializeChannels(string deviceName)
      {
         return true;
      }

      protected override bool HandleIDtm_InitNew(string deviceType)
      {
          bool ret = base.HandleIDtm_InitNew(deviceType);
          
          // Channels are created after the base InitNew, and only the base result is returned.
          InitializeChannels(this.DtmDeviceName);
          

          return ret;
      }

      protected override bool HandleIDtm_PrepareToRelease()
      {
          foreach (CWChannel chan in this.m_ChannelCollection)
          {
              chan.Release();
          }
          // After this, Count returns 0 and DTMHasChannels returns false, because both check the
          // list for null.
          m_ChannelCollection = null;
          this.m_ChannelIndices = null;
          this.m_ChannelNameCollection = null;

          return base.HandleIDtm_PrepareToRelease();
      }

      public virtual bool AddChannel(CWChannel Channel)
      {
         bool  bRet  = false;
         if (!this.m_ChannelIndices.Contains(Channel.ChannelName))
         {
            try
            {
               // ArrayList.Add returns the new element's index, which is stored as the hashtable
               // value for the name.
               this.m_ChannelIndices.Add(Channel.ChannelName, this.m_ChannelCollection.Add(Channel));
               this.m_ChannelNameCollection.Add(Channel.ChannelName);                
               bRet  = true;
            }
            catch (Exception e)
            {
               Tracer.Exception(CWBaseDefinitions.TRACE_MODULE.GENERICBASE, e);
            }
         }
         return  bRet;
      }
      /// <summary>
      /// Copies the names in the order their channels were added.
      /// </summary>
      internal override void GetChannelNames(ref string[] strChannelNames)
      {
            strChannelNames = new string[m_ChannelNameCollection.Count];
            int pos = 0;
            foreach (string strChannelName in m_ChannelNameCollection)
            {
                strChannelNames[pos++] = strChannelName;
            }
      }

      public override CWChannel Channel(string strChannelName)
      {
         CWChannel   ret;

         ret   = null;
         if (this.m_ChannelIndices.Contains(strChannelName))
         {
            try
            {
               ret   = (CWChannel)this.m_ChannelCollection[(int)(this.m_ChannelIndices[strChannelName])];
            }
            catch (Exception e)
            {
               Tracer.Exception(CWBaseDefinitions.TRACE_MODULE.GENERICBASE, e);
            }
         }
         return ret;
      }


       protected internal override void Handle_LoadPersistentData(System.Collections.Hashtable dict)
        {
            base.Handle_LoadPersistentData(dict);
            // Channels must exist before their values can be loaded, so they are created here
            // after the base has read its own data.
            this.InitializeChannels(this.DtmDeviceName);
            
            foreach (CWChannel chan in this.m_ChannelCollection)
            {
                chan.Load(dict);
            }
        }

        /// <summary>
        /// Each channel writes its own data set entries into the same resource writer.
        /// </summary>
        protected internal override void Handle_SavePersistentData(System.Resources.ResXResourceWriter xmlres)
        {
            foreach (CWChannel chan in this.m_ChannelCollection)
            {
                chan.Save(xmlres);
            }
        }
      #endregion
   }
}
