/*
 * Watches one SDK parameter, picked by access type and name, and passes changes of chosen standard
 * attributes to a callback along with a fixed index. Each attribute kind is stored once in a
 * table, and it is attached as soon as an object observer exists. Attributes added in the
 * constructor usually wait for Initialize to attach them. The label attribute uses the label
 * module instead of an SDK observer and is restarted when the language changes. Release disables
 * and detaches every entry that holds an SDK observer, then clears the table before the base
 * release.
 */
using System;
using SDKTYPELIBLib;
using System.Collections;
using System.Runtime.InteropServices;

namespace CWGenericSDKModule
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CWSingleObserver:CWGenericObserver
    {
        
        string								_ParameterName;
        enumSDKAccessType					_enAccess;
        IXPObserverCallback					_Callback;
        int									_Index;
        ISDKObjectObserver					_ObjectObserver;
        /// <summary>
        /// Keys are enumSDKStdAttributeObserver values and values are their AttrObserverData, so
        /// each attribute kind appears at most once.
        /// </summary>
        Hashtable							_AttrObserver;
        /// <summary>
        /// -1 means no label observation is running; OnLanguageIDChange restarts it only while the
        /// handle is above zero.
        /// </summary>
        int									_LabelObservationHandle = -1;

        /// <summary>
        /// With no callback, both Update overloads do nothing, and the index stays -1.
        /// </summary>
        public CWSingleObserver(enumSDKAccessType enAccess, string ParameterName, params enumSDKStdAttributeObserver[] listAttrObserver)
        {
            _ParameterName		= ParameterName;
            _enAccess			= enAccess;
            _Callback			= null;
            _Index				= -1;
            _AttrObserver		= new Hashtable();

            // No object observer exists yet, so non-label attributes stay stored but unattached
            // until Initialize.
            foreach(enumSDKStdAttributeObserver enObserver in listAttrObserver)
            {
                AddAttribute(enObserver);
            }
        }

        /// <summary>
        /// The index is passed back as the first argument of OnUpdate, so one callback can serve
        /// several observers and still tell them apart.
        /// </summary>
        public CWSingleObserver(enumSDKAccessType enAccess, string ParameterName, IXPObserverCallback pCallback, int index, params enumSDKStdAttributeObserver[] listAttrObserver)
        {
            _ParameterName		= ParameterName;
            _enAccess			= enAccess;
            _Callback			= pCallback;
            _Index				= index;
            _AttrObserver		= new Hashtable();

            foreach(enumSDKStdAttributeObserver enObserver in listAttrObserver)
            {
                AddAttribute(enObserver);
            }
        }

        /// <summary>
        /// Returns false for a kind already in the table and leaves that entry unchanged. A new
        /// entry is kept even if it cannot attach yet, because Initialize retries entries whose
        /// Observer is still null.
        /// </summary>
        public bool AddAttribute(enumSDKStdAttributeObserver enObserver)
        {
            bool bResult = false;
            if(!_AttrObserver.Contains(enObserver))
            {
                AttrObserverData	obsData = new AttrObserverData(enObserver);
                _AttrObserver.Add(enObserver, obsData);
                //now attach it if possible 
                AttachAttribute(obsData);
                bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// Detaches before removing, so the SDK observer stops calling back before the entry
        /// disappears; returns false if the kind was never added.
        /// </summary>
        public bool RemoveAttribute(enumSDKStdAttributeObserver enObserver)
        {
            bool bResult = false;
            if(_AttrObserver.Contains(enObserver))
            {
                DetachAttribute((AttrObserverData)(_AttrObserver[enObserver]));
                _AttrObserver.Remove(enObserver);
                bResult = true;
            }        
            return bResult;
        }


        #region "IXPComponent Interface Implementation"

        public override bool Initialize(IXPComponentManager pComponentManager, ISDKManager pManager, ISDKLabelModule pLabelModule, string strLangID)
        {
            // The base call runs first, and nothing else happens if it fails.
            bool bInitializeResult = base.Initialize(pComponentManager, pManager, pLabelModule, strLangID);
            
            if(bInitializeResult)
            {
                ISDKDDObjectID pObjectID = pManager.GetObjectID(_enAccess, _ParameterName);
                // A null object ID leaves _ObjectObserver null, so AttachAttribute skips every
                // non-label attribute.
                if(pObjectID != null)
                {
                    _ObjectObserver = pManager.GetObjectObserver(pObjectID);
                    bInitializeResult = true;
                }

                // Enumerates a shallow copy of the table rather than the live one.
                Hashtable attrTable = (Hashtable)_AttrObserver.Clone();
                foreach(DictionaryEntry entry in attrTable)
                {        
                    AttrObserverData obsData = (AttrObserverData)entry.Value;
                    // Label entries never get an Observer, so they pass this check on every
                    // Initialize.
                    if(obsData.Observer == null)
                        AttachAttribute(obsData);
                }                
            }
            return bInitializeResult;
        }

        private void AttachAttribute(AttrObserverData obsData)
        {
            if(obsData.ObserverType != enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_Label)
            {
                if(_ObjectObserver != null)            
                    if( obsData.Observer == null)
                    {
                        ISDKObserver pObserver = _ObjectObserver.GetStdAttributeObserver(obsData.ObserverType);
                        if(pObserver != null)
                        {
                            // The attribute kind is passed to Attach as an int, and Update casts
                            // hObserver back to that kind. The returned handle is kept for Enable,
                            // Disable and Detach.
                            int iHandle = pObserver.Attach((int)obsData.ObserverType, this);
                            obsData.Observer = pObserver;
                            obsData.Handle = iHandle;
                            // Enabled only after the observer and handle are stored in obsData.
                            pObserver.Enable(iHandle);
                        }
                    }
            }
            else
            {
                if(SDKLabelModule!=null)
                {
                    // The handle is written straight into _LabelObservationHandle, which
                    // DetachAttribute and OnLanguageIDChange use later.
                    SDKLabelModule.StartLabelObservation(LabelModuleHandle,_enAccess,_ParameterName,CurrentLanguage,"GLOBAL",
                                                                            (int)enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_Label,
                                                                            out _LabelObservationHandle);
                }                
            }
        }

        private void DetachAttribute(AttrObserverData obsData)
        {
            if(obsData.ObserverType != enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_Label)
            {
                if(obsData.Observer != null)
                {
                    // Disabled before detaching, with the handle saved by AttachAttribute.
                    obsData.Observer.Disable(obsData.Handle);
                    obsData.Observer.Detach(obsData.Handle);
                }
            }
            else
            {
                if(SDKLabelModule!=null)
                {
                    SDKLabelModule.StopObservation(_LabelObservationHandle);
                    // Reset to -1 so OnLanguageIDChange no longer restarts the label observation.
                    _LabelObservationHandle = -1;
                }                
            }
        }

        public override void Release()
        {
            foreach(DictionaryEntry entry in _AttrObserver)
            {        
                AttrObserverData obsData = (AttrObserverData)entry.Value;
                if(obsData.Observer != null)
                {
                    obsData.Observer.Disable(obsData.Handle);
                    obsData.Observer.Detach(obsData.Handle);
                }
            }
            // Runs after the loop, because clearing the table during enumeration would break it.
            _AttrObserver.Clear();
            if(_ObjectObserver != null)
            {
                _ObjectObserver = null;
            }
            base.Release();
        }

        public override void OnLanguageIDChange(string strLangID)
        {
            base.OnLanguageIDChange(strLangID);
            // Restarts only a label observation already in progress; otherwise the language change
            // only reaches the base class.
            if(SDKLabelModule != null && _LabelObservationHandle > 0)
            {
                SDKLabelModule.StopObservation(_LabelObservationHandle);

                // Uses the new strLangID passed in and stores the new handle in place of the old
                // one.
                SDKLabelModule.StartLabelObservation(LabelModuleHandle,_enAccess,_ParameterName,strLangID,"GLOBAL",
                                                        (int)enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_Label,
                                                        out _LabelObservationHandle);
            }
        }
        #endregion

        #region Information received from LabelModule/SDKModule

        public override void Update(int hObserver, object varNewValue)
        {
            
            if(_Callback != null)
            {
                // With the kind 3 from Attach, hObserver 3 becomes that same enum value here.
                _Callback.OnUpdate(_Index, (enumSDKStdAttributeObserver)hObserver, varNewValue);
            }
        }

        public override void Update(int hObserver, string bstrCurrentLabel)
        {
            if(_Callback != null)
            {
                // Called for label text, with the label kind passed to StartLabelObservation as
                // hObserver.
                _Callback.OnUpdate(_Index, (enumSDKStdAttributeObserver)hObserver, bstrCurrentLabel);
            }
        }

        #endregion

        #region "Inner Class Declaration"
        /// <summary>
        /// Holds the attach state of one attribute: the observer is null and the handle -1 until
        /// AttachAttribute succeeds.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public class AttrObserverData
        {
            private ISDKObserver			_Observer;
            private enumSDKStdAttributeObserver _enObserver;
            private int						_iHandle;

            public ISDKObserver Observer                { get { return _Observer; } set { _Observer = value;} }
            public enumSDKStdAttributeObserver ObserverType       { get { return _enObserver; } }
            public int Handle                       { get { return _iHandle; } set { _iHandle = value;} }

            public AttrObserverData(enumSDKStdAttributeObserver enObserver)
            {
                _enObserver     = enObserver;
                _Observer       = null;
                _iHandle        = -1;
            }

        }
        #endregion //"Inner Class Declaration"

    }
}
