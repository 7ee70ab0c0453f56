/*
 * Keeps a tree of DTM function entries and function groups and renders it as the XML function
 * description. The root FunctionInfo is built by the internal constructor and follows the DTM's
 * communication-state and language events. Groups created under it hold their own entries and
 * nested groups. Entries are added with AddStandardFunction, AddUserFunction and AddSeparator,
 * found depth-first by id, and checked for availability against the current communication flag.
 * GetFunctionInfo walks the tree: each group writes its wrapper and each FunctionEntry writes its
 * own element, with the root's communication flag passed down so that all fragments share one
 * online or offline view. Release on the root detaches its event handlers and must be the last
 * call.
 */
using System;
using System.Collections;
using Jigfdt.Fdt100;

namespace CWBaseDefinitions
{
    /// <summary>
    /// A node of the function tree: the root, a standard function group bound to an application id,
    /// or a user group with its own label; _bStandardFunction picks the XML wrapper a group renders
    /// and whether standard functions may be added to it.
    /// </summary>
    public class FunctionInfo
    {
        /// <summary>
        /// One function (standard or user) or a separator, holding every attribute its XML element
        /// needs; the Add methods of FunctionInfo create these through the internal constructor.
        /// </summary>
        public class FunctionEntry
        {
            //  members
            //  ...............................................................
            private bool _bStandardFunction;
            /// <summary>
            /// For standard functions this holds the ApplicationId element built by
            /// GetApplicationElement and is written as element content; for user functions it is
            /// the default label used when no resource label exists.
            /// </summary>
            private string _strLabel;
            private string _strFdtName;
            private string _strHelp;
            /// <summary>
            /// Used as the resource key for localized labels and for the duplicate check through
            /// GetFunctionEntry; separators carry -1.
            /// </summary>
            private int _functionId;
            /// <summary>
            /// Bit flags tested with &amp; against SHOWONLINE, SHOWOFFLINE, HIDDEN, CHECKED and
            /// SEPARATOR.
            /// </summary>
            private STATUS _iStatus;
            /// <summary>
            /// Bit flags tested against HASGUI, PRINTABLE and RESIZABLE; NOTHING on a user function
            /// suppresses the hasGUI, printable and resizable attributes entirely.
            /// </summary>
            private FEATURE _iFeature;
            private string _strProgID;
            private string _strInitString;
            private DATASET _dataset;

            //  properties
            //  ...............................................................
            public bool IsStandardFunction { get { return _bStandardFunction; } }
            public int FunctionId { get { return _functionId; } }
            public STATUS Status { get { return _iStatus; } }
            public FEATURE Feature { get { return _iFeature; } }
            public string ProgID { get { return _strProgID; } }
            public string InitString { get { return _strInitString; } }
            public DATASET DataSet { get { return _dataset; } }

            //  ctor
            //  ...............................................................
            internal FunctionEntry ( bool bStandardFunction,
                                     string label,
                                     string fdtName,
                                     string help,
                                     int functionId,
                                     STATUS iStatus,
                                     FEATURE iFeature,
                                     string strProgId,
                                     string strInitString,
                                     DATASET dataset )
            {
                _bStandardFunction      = bStandardFunction;
                _strLabel               = label;
                _strFdtName             = fdtName;
                _strHelp                = help;
                _functionId             = functionId;
                _iStatus                = iStatus;
                _iFeature               = iFeature;
                _strProgID              = strProgId;
                _strInitString          = strInitString;
                _dataset                = dataset;
            }

            /// <summary>
            /// Returns an empty string when the label is empty, so a FunctionEntry with no label
            /// contributes nothing to the XML. A separator renders even without a label.
            /// </summary>
            internal string GetFunctionEntryFragment (CyleNor.CWBaseDTM DTMModule, bool bHasCommmunication )
            {
                // Starts empty, so an entry that fails the test below yields an empty string and
                // the caller appends nothing for it.
                string strInfo = "";
                // A separator has an empty label but the SEPARATOR bit, so it renders; a standard
                // function whose application id had no mapping has an empty label and no separator
                // bit, so it is dropped from the output.
                if ( _strLabel != "" || ( _iStatus & STATUS.SEPARATOR ) > 0 )
                {
                    string strLabel;
                    //
                    // function, generate xml entries
                    if ( _bStandardFunction == false )
                        strInfo = "<Function ";
                    else
                        strInfo = "<StandardFunction ";

                    // Only user functions get a label attribute; a standard function's stored text
                    // goes into the element content instead.
                    if ( _bStandardFunction == false )
                    {
                        strLabel = null;
                        // The resource lookup uses section DTMFunctions with the function id as
                        // key, so id 12 looks up "12"; unusable resources leave the label null.
                        if ( DTMModule.Resource.IsUsable == true )
                            strLabel = DTMModule.Resource.GetResourceLabel ( "DTMFunctions", _functionId.ToString() );

                        // A null or empty resource label falls back to the stored default label,
                        // so a missing translation still renders the default text.
                        if ( strLabel != null && strLabel.Length > 0 )
                            strInfo += ( "label=\"" + strLabel + "\" " );
                        else
                            strInfo += ( "label=\"" + _strLabel + "\" " );
                    }

                    strInfo += ( "fdt:name=\"" + _strFdtName + "\" " );
                    strInfo += ( "help=\"" + _strHelp + "\" " );
                    strInfo += ( "functionId=\"" + _functionId + "\" " );

                    // Feature attributes are written for every standard function and for user
                    // functions with at least one feature bit, so a separator or a FEATURE.NOTHING
                    // user function gets none; standard functions never get hasGUI and use the
                    // StandardFunction-suffixed attribute names.
                    if ( _iFeature != FEATURE.NOTHING || _bStandardFunction == true )
                    {
                        if ( _bStandardFunction == false )
                        {
                            if ( ( _iFeature & FEATURE.HASGUI) > 0)
                                strInfo += ("hasGUI=\"1\" ");
                            else
                                strInfo += ("hasGUI=\"0\" ");
                        }

                        // Printable is "1" only when PRINTABLE is set and the entry is shown in
                        // the current mode; for example, PRINTABLE with only SHOWONLINE, while
                        // offline, writes "0".
                        if ( (_iFeature & FEATURE.PRINTABLE) > 0 )
                        {
                            //
                            // printable if element both printable and either online or offline:
                            if ( ( ( _iStatus & STATUS.SHOWONLINE ) > 0 && bHasCommmunication == true ) ||
                                 ( ( _iStatus & STATUS.SHOWOFFLINE ) > 0 && bHasCommmunication == false ) )
                            {
                                if ( _bStandardFunction == false )
                                    strInfo += ("printable=\"1\" ");
                                else
                                    strInfo += ("printableStandardFunction=\"1\" ");
                            }
                            else
                            {
                                if ( _bStandardFunction == false )
                                    strInfo += ("printable=\"0\" ");
                                else
                                    strInfo += ("printableStandardFunction=\"0\" ");
                            }
                        }
                        else
                        {
                            if ( _bStandardFunction == false )
                                strInfo += ("printable=\"0\" ");
                            else
                                strInfo += ("printableStandardFunction=\"0\" ");
                        }

                        // A set RESIZABLE bit writes "1" and a clear one writes "0".
                        if ( (_iFeature & FEATURE.RESIZABLE) > 0 )
                        {
                            if ( _bStandardFunction == false )
                                strInfo += ("resizable=\"1\" ");
                            else
                                strInfo += ("resizableStandardFunction=\"1\" ");
                        }
                        else
                        {
                            if ( _bStandardFunction == false )
                                strInfo += ("resizable=\"0\" ");
                            else
                                strInfo += ("resizableStandardFunction=\"0\" ");
                        }
                    }

                    // The start tag closes after the trailing space of the last attribute, e.g.
                    // functionId="5" hasGUI="1" printable="0" resizable="0" >, and the Status
                    // element follows as the first child.
                    strInfo += ( ">" );
                  
                    strInfo += FunctionInfo.GetStatusElement(_iStatus, bHasCommmunication );

                    // For a standard function the stored label is the ApplicationId element, so it
                    // becomes a second child after Status.
                    if ( _bStandardFunction == true )
                        strInfo += ( _strLabel );

                    if ( _bStandardFunction == false )
                        strInfo += ( "</Function>" );
                    else
                        strInfo += ( "</StandardFunction>" );
                }

                return ( strInfo );
            }
        }

        //  members
        //  ...............................................................
        private CyleNor.CWBaseDTM _DTMModule;
        /// <summary>
        /// Entries of this node in insertion order; this is both the XML output order and the
        /// search order of GetFunctionEntry.
        /// </summary>
        private ArrayList _ArrayFunctions;
        /// <summary>
        /// Nested FunctionInfo groups; they are rendered after all entries of this node, whatever
        /// order entries and groups were added in.
        /// </summary>
        private ArrayList _ArraySubFunctions;
        /// <summary>
        /// Default label of a user group; stays empty for the root and standard groups, which
        /// render no label attribute.
        /// </summary>
        private string _strLabel;
        private string _strHelp;
        private string _strFdtName;
        /// <summary>
        /// Application id of a standard group; UNDEFINED for the root and user groups.
        /// </summary>
        private APPLIDS _ApplId;
        /// <summary>
        /// Status flags rendered into a standard group's Status element; the root and user groups
        /// keep the value but do not render it.
        /// </summary>
        private STATUS _enStatus;
        /// <summary>
        /// True for the root and standard groups, false for user groups; gates AddStandardFunction
        /// and selects the XML wrapper.
        /// </summary>
        private bool _bStandardFunction;
        /// <summary>
        /// Only the root subscribes to DTM events, so only it unsubscribes in Release and only it
        /// may create standard groups.
        /// </summary>
        private bool _bIsRoot;
        /// <summary>
        /// Flag tested by IsFunctionAvailable; a group copies it from its parent when created, and
        /// the root also updates it on every communication-state event.
        /// </summary>
        private bool _bHasCommunication;

        //  ctor
        //  ...............................................................
        internal FunctionInfo ( CyleNor.CWBaseDTM DTMModule )
        {
            _DTMModule              = DTMModule;
            _bStandardFunction      = true;
            _ArrayFunctions         = new ArrayList();
            _ArraySubFunctions      = new ArrayList();
            _strLabel               = "";
            _ApplId                 = APPLIDS.UNDEFINED;
            _strHelp                = "";
            _strFdtName             = "";
            _enStatus               = STATUS.NOTHING;
            _bIsRoot                = true;

            // Initial flag: the five states from COMMUNICATIONSET through GOINGOFFLINE count as
            // having communication, every other state as not.
            if(    DTMModule.CurrentState == FDT_STATE.COMMUNICATIONSET
                || DTMModule.CurrentState == FDT_STATE.GOINGONLINE
                || DTMModule.CurrentState == FDT_STATE.ONLINE_VALIDATING
                || DTMModule.CurrentState == FDT_STATE.ONLINE
                || DTMModule.CurrentState == FDT_STATE.GOINGOFFLINE )
                    _bHasCommunication  = true;
            else    _bHasCommunication  = false;

            // These handlers keep the root's flag current and signal function changes; they stay
            // attached to the DTM's delegates until Release removes them.
            _DTMModule.Delegates.DelegateCommunicationStateChanged  += new CyleNor.DelegateCommunicationStateChanged ( OnCommunicationStateChange );
            _DTMModule.Delegates.DelegateLanguageChanged            += new CyleNor.DelegateLanguageChanged ( OnLanguageIdChange );
        }

        /// <summary>
        /// Builds a standard function group for one application id, which is later rendered as the
        /// group's ApplicationId element.
        /// </summary>
        protected FunctionInfo ( CyleNor.CWBaseDTM DTMModule,
                                 APPLIDS applId,
                                 string strHelp,
                                 string strFdtName,
                                 STATUS enStatus,
                                 bool bHasCommunication )
        {
            _DTMModule          = DTMModule;
            _bStandardFunction  = true; 
            _ArrayFunctions     = new ArrayList();
            _ArraySubFunctions  = new ArrayList();
            _strLabel           = "";
            _ApplId             = applId;
            _strHelp            = strHelp;
            _strFdtName         = strFdtName;
            _enStatus           = enStatus;
            // Not a root, so it hooks no events and needs no unsubscription.
            _bIsRoot            = false;
            _bHasCommunication  = bHasCommunication;
        }

        /// <summary>
        /// Builds a user function group whose default label becomes the label attribute of its
        /// Functions element.
        /// </summary>
        protected FunctionInfo ( CyleNor.CWBaseDTM DTMModule,
                                 string strDefaultLabel,
                                 string strHelp,
                                 string strFdtName,
                                 STATUS enStatus,
                                 bool bHasCommunication )
        {
            _DTMModule         = DTMModule;
            _bStandardFunction = false; 
            _ArrayFunctions    = new ArrayList();
            _ArraySubFunctions = new ArrayList();
            _strLabel          = strDefaultLabel;
            _ApplId            = APPLIDS.UNDEFINED;
            _strHelp           = strHelp;
            _strFdtName        = strFdtName;
            _enStatus          = enStatus;
            _bIsRoot           = false;
            _bHasCommunication = bHasCommunication;
       }

        //  release
        //  ...............................................................
        internal void Release ( )
        {
            // Nested groups are released recursively before this node drops its own DTM reference.
            foreach(FunctionInfo info in _ArraySubFunctions)
                info.Release();

            if ( _bIsRoot == true )
            {
                // Removing a newly built delegate works because delegate equality compares target
                // and method, so the handlers added in the constructor are matched.
                _DTMModule.Delegates.DelegateCommunicationStateChanged   -= new CyleNor.DelegateCommunicationStateChanged ( OnCommunicationStateChange );
                _DTMModule.Delegates.DelegateLanguageChanged             -= new CyleNor.DelegateLanguageChanged ( OnLanguageIdChange );
            }

            // After this, XML generation and the event handlers would dereference a null module,
            // so no other call may follow Release.
            _DTMModule = null;
        }
         
   //  DTM functions for user created function groups
        //  ..............................................................................
        public FunctionInfo CreateFunctionGroup ( APPLIDS applId, string strHelp, string strFdtName, STATUS enStatus )
        {
            FunctionInfo info = null;
            try
            {
                // Only the root may create standard groups; on any other node this returns null
                // and adds nothing.
                if ( _bIsRoot == true )
                {
                    info = new FunctionInfo ( _DTMModule,
                                              applId,
                                              strHelp,
                                              strFdtName,
                                              enStatus,
                                              _bHasCommunication);
                    _ArraySubFunctions.Add ( info );
                }
            }
            catch
            {
                // Any exception while building or adding the group becomes a null return.
                info = null;
            }

            return ( info );        
        }

        /// <summary>
        /// Unlike the application-id overload, a user group can be created under any node, so user
        /// groups may nest to any depth.
        /// </summary>
        public FunctionInfo CreateFunctionGroup(string strDefaultLabel, string strHelp, string strFdtName, STATUS enStatus)
        {
            FunctionInfo info = null;
            try
            {
                info = new FunctionInfo(_DTMModule,
                                          strDefaultLabel,
                                          strHelp,
                                          strFdtName,
                                          enStatus,
                                          _bHasCommunication);
                // The group inherits this node's communication flag as it is at creation time.
                _ArraySubFunctions.Add(info);
            }
            catch
            {
                info = null;
            }

            return (info);
        }
        
        //  DTM functions for standard functions
        //  ..............................................................................
        public bool AddStandardFunction ( APPLIDS applId,
                                        string  strFdtName,
                                        string  strHelp,
                                        int     iFunctionId,
                                        STATUS  enStatus,
                                        string  strInnerProgId,
                                        string  strInitString,
                                        DATASET  enDataset)
        {
            // Shortcut that gives the standard function a GUI and makes it printable, but not
            // resizable.
            return( AddStandardFunction(    applId,
                                            strFdtName,
                                            strHelp,
                                            iFunctionId,
                                            enStatus,
                                            FEATURE.HASGUI | FEATURE.PRINTABLE,
                                            strInnerProgId,
                                            strInitString,
                                            enDataset ));
        }

        public bool AddStandardFunction ( APPLIDS applId,
                                        string  strFdtName,
                                        string  strHelp,
                                        int     iFunctionId,
                                        STATUS  enStatus,
                                        FEATURE enFeature,
                                        string  strInnerProgId,
                                        string  strInitString,
                                        DATASET enDataset)
        {
            bool bRet = false;
            //
            // fill data into local structure:
            //
            if ( _bStandardFunction == true && ( GetFunctionEntry ( iFunctionId ) == null ) )
            {
                // The application id is turned into its XML element now and stored as the label;
                // an unmapped id stores an empty string, which later makes
                // GetFunctionEntryFragment skip the entry.
                _ArrayFunctions.Add (   new FunctionEntry ( true,
                                                            GetApplicationElement( applId ),
                                                            strFdtName,
                                                            strHelp,
                                                            iFunctionId,
                                                            enStatus,
                                                            enFeature,
                                                            strInnerProgId,
                                                            strInitString,
                                                            enDataset) );
                bRet = true;
            }
            return( bRet );
        }
        public bool AddUserFunction ( string strDefaultLabel,
                                      string strFdtName,
                                      string strHelp,
                                      int iFunctionId,
                                      STATUS enStatus,
                                      FEATURE enFeature,
                                      string strInnerProgId,
                                      string strInitString,
                                      DATASET enDataset )
        {
            bool bRet = false;
            //
            // fill data into local structure:
            //
            if ( GetFunctionEntry ( iFunctionId ) == null )
            {
                _ArrayFunctions.Add (   new FunctionEntry ( false,
                                                        strDefaultLabel,
                                                        strFdtName,
                                                        strHelp,
                                                        iFunctionId,
                                                        enStatus,
                                                        enFeature,
                                                        strInnerProgId,
                                                        strInitString,
                                                        enDataset) );
                bRet = true;
            }
            return( bRet );
        }
        /// <summary>
        /// Separators always succeed and are never checked for duplicates; each one carries id -1,
        /// so GetFunctionEntry(-1) returns the first separator found.
        /// </summary>
        public bool AddSeparator ( )
        {
            //
            // fill data into local structure:
            //
            _ArrayFunctions.Add (   new FunctionEntry   (   false,
                                                            "",
                                                            "",
                                                            "",
                                                            (-1),
                                                            STATUS.SEPARATOR,
                                                            FEATURE.NOTHING,
                                                            "",
                                                            "",
                                                            DATASET.OFFLINE) );
            return( true );

        }
        /// <summary>
        /// Empties this node's entries and nested groups; on the root this makes GetFunctionInfo
        /// return its empty form.
        /// </summary>
        public void ClearAll ()
        {
            // 
            // remove all function entries:
            //
            _ArrayFunctions.Clear();
            _ArraySubFunctions.Clear();
        }
        /// <summary>
        /// Depth-first search: this node's entries first in insertion order, then each nested group
        /// in turn; returns the first match, or null.
        /// </summary>
        public FunctionEntry GetFunctionEntry ( int FunctionId )
        {
            FunctionEntry entry = null;
            //
            // check functions:
            //
            foreach ( FunctionEntry subentry in _ArrayFunctions ) {
                if ( subentry.FunctionId == FunctionId ) {
                    entry = subentry;
                    break;
                }
            }
            //
            // check sub functions:
            //
            if ( entry == null )
            {
                foreach ( FunctionInfo info in _ArraySubFunctions ) {
                    // A group's result ends the loop only when the id was found; a null from one
                    // group lets the next group be searched.
                    entry = info.GetFunctionEntry( FunctionId );
                    if ( entry != null ) 
                        break;
                }
            }

            return ( entry );
        }

        //  events handling DTM functions and properties
        //  ..............................................................................
        internal void OnCommunicationStateChange ( bool bHasCommunication )
        {
            // Stored so that later availability checks and XML generation see the new state; the
            // event tells the host to fetch the function description again.
            _bHasCommunication = bHasCommunication;

            _DTMModule.Events.OnFunctionChanged ( );
        }

        /// <summary>
        /// No state changes here: labels are looked up from resources on every XML generation, so
        /// raising the change event is enough to get translated labels.
        /// </summary>
        internal void OnLanguageIdChange ( int idNewLanguage )
        {
            _DTMModule.Events.OnFunctionChanged ( );
        }

        //  DTM function helper
        //  ..............................................................................
        internal bool IsFunctionAvailable ( int iFunctionId, bool bAsGUIFunction )
        {
            bool bRet       = false;
            FunctionEntry entry  = GetFunctionEntry( iFunctionId );
            if ( entry != null )
            {
                // The requested kind must match the entry: a user function matches when its HASGUI
                // bit equals bAsGUIFunction, a standard function only when a GUI function is
                // requested; for example, a user function without HASGUI is available for false
                // but not for true.
                if (    (   entry.IsStandardFunction == false && 
                            bAsGUIFunction == ( ( entry.Feature & FEATURE.HASGUI) != 0 ) ) ||
                        (   entry.IsStandardFunction == true && 
                            bAsGUIFunction == true ) )
                {
                    // The entry must also be shown in the current mode, or carry HIDDEN, which
                    // makes it available in either mode.
                    if (    ( ( entry.Status & STATUS.SHOWONLINE ) > 0 && _bHasCommunication == true ) ||
                            ( ( entry.Status & STATUS.SHOWOFFLINE) > 0 && _bHasCommunication == false ) ||
                            ( ( entry.Status & STATUS.HIDDEN ) > 0 ) )
                        bRet = true;
                }
            }
            return ( bRet );
        }

        //  FDT function helper
        //  ..............................................................................
        internal string GetFunctionInfo ()
        {
            string strInfo;
            //
            // generate xml entries
            //
            if ( _ArrayFunctions.Count > 0 || _ArraySubFunctions.Count > 0 ) {
                // The non-empty document declares the three schema namespaces and wraps everything
                // in one top-level Functions element, with the root's entries before its groups.
                strInfo  = "<?xml version=\"1.0\"?>";
                strInfo += "<FDT xmlns=\"x-schema:DTMFunctionsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" ";
                strInfo += "xmlns:appId=\"x-schema:FDTApplicationIdSchema.xml\">";
                strInfo += "<Functions label=\"Functions\" fdt:name=\"\" help=\"\">";
                foreach ( FunctionEntry entry in _ArrayFunctions )
                    strInfo += ( entry.GetFunctionEntryFragment( _DTMModule, _bHasCommunication ) );
                foreach ( FunctionInfo info in _ArraySubFunctions )
                    strInfo += ( info.GetFunctionInfoFragment ( _bHasCommunication ) );
                strInfo += "</Functions>";
                strInfo += "</FDT>";
            }
            else
                strInfo = "<?xml version=\"1.0\" ?>" +
                            "<FDT xmlns=\"x-schema:DTMFunctionsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" " +
                            "xmlns:appId=\"x-schema:FDTApplicationIdSchema.xml\" >" +
                            "\t\t<Functions label=\"Functions\" fdt:name=\"\" help=\"\"/></FDT>";

            return ( strInfo );
        }

        /// <summary>
        /// Renders one group and, recursively, its entries and nested groups: a user group writes a
        /// labelled Functions element, while a standard group writes StandardFunctions with its
        /// ApplicationId and Status elements before the entries.
        /// </summary>
        internal string GetFunctionInfoFragment ( bool bHasCommmunication )
        {
            string strInfo;
            if ( _bStandardFunction == false )
                strInfo = "<Functions label=\"" + _strLabel + "\" fdt:name=\"" + _strFdtName +
                            "\" help=\"" + _strHelp + "\">";
            else
            {
                strInfo = "<StandardFunctions fdt:name=\"" + _strFdtName + "\" help=\"" + _strHelp + "\">";
                strInfo += ( GetApplicationElement( _ApplId) );
                strInfo += ( GetStatusElement( _enStatus, bHasCommmunication ) );
            }

            foreach ( FunctionEntry entry in _ArrayFunctions )
                strInfo += ( entry.GetFunctionEntryFragment( _DTMModule, bHasCommmunication ) );

            foreach ( FunctionInfo info in _ArraySubFunctions )
                strInfo += ( info.GetFunctionInfoFragment( bHasCommmunication ) );

            if ( _bStandardFunction == false )
                strInfo += "</Functions>";
            else
                strInfo += "</StandardFunctions>";

            return ( strInfo );
        }

        /// <summary>
        /// Maps an application id to its ApplicationId element, e.g. DIAGNOSIS gives
        /// &lt;appId:ApplicationId applicationId="fdtDiagnosis"/&gt;; any unmapped value, including
        /// UNDEFINED, gives an empty string.
        /// </summary>
        private string GetApplicationElement ( APPLIDS applId )
        {
            string strInfo;
            strInfo = "<appId:ApplicationId applicationId=\"";
            switch ( applId )
            {
                case APPLIDS.ADJUSTSETVALUE:
                    strInfo += "fdtAdjustSetValue";
                    break;
                case APPLIDS.ASSETMANAGEMENT:
                    strInfo += "fdtAssetManagement";
                    break;
                case APPLIDS.CONFIGURATION:
                    strInfo += "fdtConfiguration";
                    break;
                case APPLIDS.DIAGNOSIS:
                    strInfo += "fdtDiagnosis";
                    break;
                case APPLIDS.FORCE:
                    strInfo += "fdtForce";
                    break;
                case APPLIDS.OBSERVE:
                    strInfo += "fdtObserve";
                    break;
                case APPLIDS.OFFLINECOMPARE:
                    strInfo += "fdtOfflineCompare";
                    break;
                case APPLIDS.OFFLINEPARAMETERIZE:
                    strInfo += "fdtOfflineParameterize";
                    break;
                case APPLIDS.ONLINECOMPARE:
                    strInfo += "fdtOnlineCompare";
                    break;
                case APPLIDS.ONLINEPARAMETERIZE:
                    strInfo += "fdtOnlineParameterize";
                    break;
                default:
                    strInfo = "";
                    break;
            }
            // The closing part is added only for a mapped id, so an unmapped id stays an empty
            // string rather than half an element.
            if ( strInfo != "")
                strInfo += "\"/>";
            return ( strInfo );
        }
        
        /// <summary>
        /// Renders the Status element with all five attributes, and toggle is always "0"; for
        /// example, CHECKED|SHOWOFFLINE while offline gives &lt;Status checked="1" enabled="1"
        /// toggle="0" hidden="0" separator="0" /&gt;.
        /// </summary>
        private static string GetStatusElement ( STATUS iStatus, bool bShowOnlineFunctions )
        {
            string strInfo = "<Status ";
            if ( ( iStatus & STATUS.CHECKED ) > 0 )
                strInfo += "checked=\"1\" ";
            else
                strInfo += "checked=\"0\" ";
            // Enabled follows the same online/offline rule as printable: an entry with both
            // SHOWONLINE and SHOWOFFLINE is enabled in either mode, and one with neither is never
            // enabled.
            if (    ( ( iStatus & STATUS.SHOWONLINE ) > 0 && bShowOnlineFunctions == true ) ||
                    ( ( iStatus & STATUS.SHOWOFFLINE ) > 0 && bShowOnlineFunctions == false ) )
                strInfo += "enabled=\"1\" ";
            else
                strInfo += "enabled=\"0\" ";
            strInfo += "toggle=\"0\" ";
            if ( ( iStatus & STATUS.HIDDEN ) > 0 )
                strInfo += "hidden=\"1\" ";
            else
                strInfo += "hidden=\"0\" ";
            if ( ( iStatus & STATUS.SEPARATOR ) > 0 )
                strInfo += "separator=\"1\" ";
            else
                strInfo += "separator=\"0\" ";
            strInfo += "/>";
            return ( strInfo );
        }
    }
}
