/*
 * Loads localization XML files from a data folder into a three-level lookup of language ID, then
 * scope ID, then parameter name, ending in a ParamDataBase. Each file is checked against a schema
 * file in the same folder before it is read. The constructor loads the fixed main file first and
 * then each additional file in order. Later files merge into existing language and scope tables,
 * but a parameter name already present in a scope keeps its first definition. HELPFILE elements
 * become two internal parameters under a reserved scope key. GetParameterData serves exact
 * lookups, and it must not be called after Release, which leaves the language table null.
 */
namespace ZenbeFen.SDKModule.LabelModule
{
	using System;
	using System.Diagnostics;
	using System.Collections;
	using System.Xml;
	using System.Resources;
	using SDKTYPELIBLib;

	// Disable no events used warning
	#pragma warning disable 0067

    public class DianavLocExposer : IParamDataProvider
    {
        // XML tags

        private const string    _cstrDianavLocName                      = "DianavLoc.xml";

        /// <summary>
        /// Namespace that the default alias is mapped to when the root element declares no default
        /// xmlns of its own.
        /// </summary>
        private const string    _cstrDianavLocNameSpace                 = "http://www.zenbefen.biz/2003/dianavloc";
        private const string    _cstrLangElementName                    = "LANG";
        private const string    _cstrLangIDAttributetName               = "ID";

        private const string    _cstrHelpFileElementName                = "HELPFILE";

        private const string    _cstrScopeElementName                   = "SCOPE";
        private const string    _cstrGlobalAttributeName                = "GLOBAL";
        private const string    _cstrScopeIDAttributetName              = "ID";

        /// <summary>
        /// Parameter entries are elements literally named "ID", and the parameter's name is carried
        /// in their NAME attribute.
        /// </summary>
        private const string    _cstrParamElementName                   = "ID";
        private const string    _cstrParamIDAttributetName              = "NAME";

        private const string    _cstrLabelElementName                   = "LABEL";
        private const string    _cstrTooltipElementName                 = "TOOLTIP";
        private const string    _cstrHelptopicElementName               = "HELPTOPIC";

        private const string    _cstrEnumElementName                    = "ENUM";
        private const string    _cstrIDAttributetName                   = "ID";
        private const string    _cstrDDStringAttributetName             = "DDSTRING";
        private const string    _cstrLegendAttributetName               = "LEGEND";


        // module internal used dianavloc elements/attributes


		internal const string	_cstrInternalHelpFileParameters			= "__LABEL_MODULE_PARAMETERS";
        /// <summary>
        /// Attributes of a HELPFILE element, copied into the two internal parameters named by the
        /// constants below each one.
        /// </summary>
        private const string    _cstrFREFAttribute                      = "FREF";
		internal const string	_cstrInternalParamHelpFileFRef			= "__LABEL_MODULE_PARAM_HELPFILE_FREF";
		private const string    _cstrAnchorAttibute                     = "ANCHORS";
		internal const string	_cstrInternalParamHelpFileAnchors		= "__LABEL_MODULE_PARAM_HELPFILE_ANCHORS";

        //private members

        private XmlNamespaceManager         _NameSpaceMgr       = null;
        /// <summary>
        /// Replaced on every load whose files open, so it refers to the most recently read file,
        /// not to a merge of all files.
        /// </summary>
        private XmlDocument                 _DianavLoc          = null;
        /// <summary>
        /// Records only whether the main file loaded; results for additional files are not kept.
        /// </summary>
        private bool                        _bIsDianavLocLoaded = false;
        /// <summary>
        /// Maps language ID to a Hashtable of scope ID, which maps to a Hashtable of parameter name
        /// to ParamDataBase.
        /// </summary>
        private Hashtable                   _LanguageList;
        private string                       _strDataPath;

        public DianavLocExposer(string strDataPath, string[] strAdditionalFiles)
        {
            _LanguageList = new Hashtable();
            _strDataPath = strDataPath;
            // The main file must load before the additional files, because the first definition of
            // a parameter is the one kept.
            _bIsDianavLocLoaded = LoadDianavLoc(_cstrDianavLocName);
            if (strAdditionalFiles != null)
            {
                foreach(string str in strAdditionalFiles)
                {
                    // Path.Combine returns a rooted name unchanged, so additional names can be
                    // relative to the data path or absolute. A file that fails validation adds
                    // nothing, while one that throws during CreateHashtable keeps the entries
                    // added before the exception.
                    LoadDianavLoc(str);
                }
            }
        }
        public void Release()
        {           
            // Every stored value is cast with "as" and then used directly, so each level must hold
            // exactly the types CreateHashtable stores.
            foreach(DictionaryEntry language in _LanguageList)
            {
                Hashtable htScopeList = language.Value as Hashtable;
                foreach(DictionaryEntry scope in htScopeList)
                {
                    Hashtable htParamList = scope.Value as Hashtable;
                    foreach(DictionaryEntry param in htParamList)
                    {
                        ParamDataBase paramdata = param.Value as ParamDataBase;
                        // Each parameter is released before its table is cleared, so enum storage
                        // is dropped while the object is still reachable.
                        paramdata.OnRelease();
                    }
                    htParamList.Clear();
                }
                htScopeList.Clear();
            }  
            _LanguageList.Clear();
            _LanguageList = null;
        }
        /// <summary>
        /// Returns false if either stream cannot be opened, or if schema reading, parsing or
        /// validation throws. Without a ValidationEventHandler, the validating reader throws on the
        /// first schema error. docXml is replaced with a new XmlDocument before loading, so after a
        /// failed load the caller's reference may hold a partly filled document.
        /// </summary>
        private bool ReadAndValidateXML(string strFileName, string strSchemaName, ref XmlDocument docXml)
        {
            bool                            bResult = true;
            System.Xml.Schema.XmlSchema             xmlSchema;
            XmlValidatingReader             xvrReader;
            System.IO.FileStream            fsDianavLocXml  = null;
            System.IO.FileStream            fsSchema        = null;

            try
            {
                fsSchema = System.IO.File.OpenRead(strSchemaName);
                fsDianavLocXml = System.IO.File.OpenRead(strFileName);   
            }
            catch
            {
                bResult = false;
                // When the XML file fails to open after the schema opened, only the schema stream
                // exists and needs closing.
                if (fsSchema != null) fsSchema.Close();
            }
            if(bResult == true)
            {
                xvrReader = new XmlValidatingReader(fsDianavLocXml, XmlNodeType.Element, null);
                // With a null resolver, external DTDs and entities referenced by the file are not
                // fetched.
                xvrReader.XmlResolver = null;
                try
                {
                    xmlSchema = System.Xml.Schema.XmlSchema.Read(fsSchema, null);
                    xvrReader.Schemas.Add(xmlSchema);
                    xvrReader.ValidationType = ValidationType.Schema;
                    docXml = new XmlDocument();
                    docXml.Load(xvrReader);
                }
                catch
                {
                    bResult = false;
                }
                // Both streams are closed whether or not validation succeeded; the document is
                // fully loaded by this point.
                fsDianavLocXml.Close();
                fsSchema.Close();
            }
            return bResult;
        }
        /// <summary>
        /// Registers every prefixed xmlns declaration on the node under its own prefix, and the
        /// node's default namespace under DefaultAlias. An empty alias becomes "x". For example, a
        /// root with xmlns="urn:a" and xmlns:p="urn:b" gives x→urn:a and p→urn:b. With no default
        /// declaration, x maps to the module namespace. The return value is always true.
        /// </summary>
        public static bool InitializeXMLNSManager(ref XmlNamespaceManager nsMgr,
            System.Xml.XmlNode node, string DefaultAlias)
        {
            bool bIsDefaultNameSpaceDefined = false;
            if(DefaultAlias == "") DefaultAlias = "x";
            foreach(XmlAttribute att in node.Attributes)
            {
                if (att.Prefix == "xmlns")
                {
                    nsMgr.AddNamespace(att.LocalName, att.Value);
                }
                else if (att.LocalName == "xmlns")
                {
                    bIsDefaultNameSpaceDefined = true;
                    nsMgr.AddNamespace(DefaultAlias, att.Value);
                }
            }
            if( ! bIsDefaultNameSpaceDefined )
            {
                nsMgr.AddNamespace(DefaultAlias, _cstrDianavLocNameSpace);
            }
            return true; // not used
        }
        /// <summary>
        /// Instance convenience overload that fixes the default alias to "x".
        /// </summary>
        public bool InitializeXMLNSManager(ref XmlNamespaceManager nsMgr,
            System.Xml.XmlNode node)
        {
            return InitializeXMLNSManager(ref nsMgr,node, "x");
        }

        /// <summary>
        /// Returns true only when the file opened, passed the schema, and was copied into the
        /// tables without an exception. The schema file is always Dianavloc_schema.xsd in the data
        /// path, for the main and additional files alike.
        /// </summary>
        private bool LoadDianavLoc(string strFileName)
        {
            bool bResult = false;
            //      LOAD DIANAVLOC.XML
            if (ReadAndValidateXML(System.IO.Path.Combine(_strDataPath, strFileName), System.IO.Path.Combine(_strDataPath, "Dianavloc_schema.xsd"), ref _DianavLoc) == true)
            { // load of dianavloc was successfull and schema check returned success
                // The namespace manager is rebuilt on the name table of each newly loaded
                // document.
                _NameSpaceMgr = new XmlNamespaceManager(_DianavLoc.NameTable);
                InitializeXMLNSManager( ref _NameSpaceMgr, _DianavLoc.DocumentElement);
                // A file the tables cannot take (e.g. a second HELPFILE for a language) counts as
                // not loaded instead of failing the whole exposer.
                try { CreateHashtable(_DianavLoc); bResult = true; }
                catch (Exception ex) { CWGenericSDKModule.CWLog.Log("exception: " + ex.ToString()); }
            }
            return bResult;
        }
        /// <summary>
        /// Only direct children of the root whose qualified name is exactly LANG are read, so a
        /// prefixed element would not match. A language table is created the first time its ID
        /// appears and reused afterwards. As a result, repeated LANG elements and the same language
        /// across files all merge into one table.
        /// </summary>
        private void CreateHashtable(XmlDocument xmlDianavLoc)
        {
            foreach(XmlNode node in xmlDianavLoc.DocumentElement.ChildNodes)
            {
                XmlElement xmlLang = node as XmlElement;
                
                if(xmlLang != null && xmlLang.Name == _cstrLangElementName)
                {
                    Hashtable htCurrentLang = null;
                    // GetAttribute returns an empty string for a missing attribute, so a LANG
                    // without an ID is stored under the key "".
                    string strLangName = xmlLang.GetAttribute(_cstrLangIDAttributetName, "");
                    if (_LanguageList.Contains(strLangName) == true)
                    {
                        htCurrentLang = _LanguageList[strLangName] as Hashtable;
                    }
                    else
                    {
                        htCurrentLang= new Hashtable();
                        _LanguageList.Add(strLangName, htCurrentLang);
                    }
                    ReadLanguage(xmlLang, htCurrentLang);
                }
            }
        }
        /// <summary>
        /// SCOPE children merge into scope tables created on demand. HELPFILE children add two
        /// internal parameters to the reserved scope. Any other child element is ignored.
        /// </summary>
        private void ReadLanguage(XmlElement xmlLang, Hashtable htLang)
        {
            foreach(XmlNode node in xmlLang)
            {
                XmlElement xmlScope = node as XmlElement;

                if(xmlScope != null)
                {
                    Hashtable htCurrentScope = null;
                    if (xmlScope.Name == _cstrScopeElementName)
                    {   // normal scope
                        string strScopeName = xmlScope.GetAttribute(_cstrScopeIDAttributetName, "");

                        if (htLang.Contains(strScopeName) == true)
                        {
                            htCurrentScope = htLang[strScopeName] as Hashtable;
                        }
                        else
                        {
                            htCurrentScope= new Hashtable();
                            htLang.Add(strScopeName, htCurrentScope);
                        }

                        ReadScope(xmlScope, htCurrentScope);
                    }
                    else if (xmlScope.Name == _cstrHelpFileElementName)
                    {   // helpfile representation
                        // The reserved help-file scope sits in the same table as normal scopes,
                        // keyed by the internal constant.
                        if ( ! htLang.Contains(_cstrInternalHelpFileParameters) )
                        {
                            htCurrentScope= new Hashtable();
                            htLang.Add(_cstrInternalHelpFileParameters, htCurrentScope);
                        }
                        else
                        {
                            htCurrentScope = htLang[_cstrInternalHelpFileParameters] as Hashtable;
                        }
                        ParamDataSimple param = new ParamDataSimple(_cstrInternalParamHelpFileFRef);
                        // The FREF value, or "" when the attribute is absent, is stored as the
                        // label with a null DD string.
                        param.AddLabel(xmlScope.GetAttribute(_cstrFREFAttribute, ""), null);
                        // Hashtable.Add throws ArgumentException when the key exists, which is how
                        // a second HELPFILE for the same language fails.
                        htCurrentScope.Add(_cstrInternalParamHelpFileFRef, param);
                        
                        param = new ParamDataSimple(_cstrInternalParamHelpFileAnchors);
                        param.AddLabel(xmlScope.GetAttribute(_cstrAnchorAttibute, ""), null);
                        htCurrentScope.Add(_cstrInternalParamHelpFileAnchors, param);
                    }

                    
                }
            }
        }
        /// <summary>
        /// Only child elements named "ID" are read. A parameter name already in the scope, whether
        /// from this file or an earlier one, is skipped silently, so the first definition wins.
        /// </summary>
        private void ReadScope(XmlElement xmlScope, Hashtable htScope)
        {
            foreach (XmlNode node in xmlScope)
            {
                XmlElement xmlParamElement = node as XmlElement;

                if (xmlParamElement != null && xmlParamElement.Name == _cstrParamElementName)
                {
                    ParamDataBase paramData = null;
                    string strParamName = xmlParamElement.GetAttribute(_cstrParamIDAttributetName, "");
                    if (htScope.Contains(strParamName) == false)
                    {
                        paramData = CreateParam(xmlParamElement);
                        htScope.Add(strParamName, paramData);
                    }
                    else
                    {
                        // mutiple definition of param
                    }
                }
            }
        }
        /// <summary>
        /// Every parameter starts as a ParamDataSimple. It becomes a ParamDataComplex the first
        /// time any ENUM, LABEL or TOOLTIP has a non-empty DDSTRING, and stays complex for the
        /// remaining children. Example: a LABEL with no DDSTRING and then a LABEL with DDSTRING="A"
        /// are both added. The first goes to the simple object, and the second goes to the complex
        /// object built from it. Unknown child elements are ignored.
        /// </summary>
        private ParamDataBase CreateParam(XmlElement xmlParamElement)
        {
            ParamDataBase   paramData = new ParamDataSimple(xmlParamElement.GetAttribute(_cstrParamIDAttributetName, ""));
            string          ddString = null;

            foreach (XmlNode node in xmlParamElement)
            {
                XmlElement element = node as XmlElement;
                if (element != null)
                {
                    switch (element.Name)
                    {
                        case _cstrEnumElementName:
                    
                            // The DD string is read afresh in every case, so a value never carries
                            // over from a previous child element; a missing attribute gives ""
                            // rather than null.
                            ddString = element.GetAttribute(_cstrDDStringAttributetName, "");
                            string strEnumID = element.GetAttribute(_cstrIDAttributetName, "");
                            string strEnumLegend = element.GetAttribute(_cstrLegendAttributetName, "");

                            if (ddString != "")
                                paramData = ConvertToComplex(ref paramData);
                    
                            // A non-numeric enum ID throws here; LoadDianavLoc then counts the file
                            // as not loaded.
                            paramData.AddEnumItem(Convert.ToInt64(strEnumID), element.InnerText, ddString, strEnumLegend);
                            break;

                        case _cstrLabelElementName:
                    
                            ddString = element.GetAttribute(_cstrDDStringAttributetName, "");

                            if (ddString != "")
                                paramData = ConvertToComplex(ref paramData);
                    
                            paramData.AddLabel(element.InnerText, ddString);
                            break;

                        case _cstrTooltipElementName:
                    
                            ddString = element.GetAttribute(_cstrDDStringAttributetName, "");

                            if (ddString != "")
                                paramData = ConvertToComplex(ref paramData);
                    
                            paramData.AddTooltip(element.InnerText, ddString);
                            break;

                        case _cstrHelptopicElementName:
                            // AddHelpTopic overwrites, so with several HELPTOPIC elements the last
                            // one is kept.
                            paramData.AddHelpTopic(element.InnerText);
                            break;
                    }
                }
            }
            return paramData;
        }
        /// <summary>
        /// Converts at most once: an object that is already complex is returned unchanged.
        /// Otherwise the simple object is handed to the ParamDataComplex constructor. The result is
        /// both written through the ref parameter and returned.
        /// </summary>
        private ParamDataBase ConvertToComplex(ref ParamDataBase ParamData)
        {
            if(!(ParamData is ParamDataComplex))
            {
                ParamData = new ParamDataComplex(ParamData as ParamDataSimple);
            }
            return ParamData;
        }
        /// <summary>
        /// Exact match on all three keys, returning null when any level is missing; there is no
        /// fallback here, since ObservationDataBase.GetParamData supplies it. Hashtable.Contains
        /// throws on a null key, so the language and scope must be non-null.
        /// </summary>
        public IParamData GetParameterData(string bstrLanguageId, string bstrScope, string bstrParameter)
        {
            ParamDataBase paramdata = null;

            if (_LanguageList.Contains(bstrLanguageId) == true)
            {
                Hashtable htScopeList = _LanguageList[bstrLanguageId] as Hashtable;
                Debug.Assert(htScopeList != null,"Scope hashtable not found");
                if(htScopeList.Contains(bstrScope) == true)
                {
                    Hashtable htParamList = htScopeList[bstrScope] as Hashtable;
                    Debug.Assert(htParamList != null,"Param hashtable not found");
                    if(htParamList.Contains(bstrParameter)== true)
                    {
                        paramdata = htParamList[bstrParameter] as ParamDataBase;
                    }
                }
            }
            return paramdata;
        }
    }
}
