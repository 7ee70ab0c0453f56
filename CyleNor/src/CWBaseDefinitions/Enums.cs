using System;

namespace CWBaseDefinitions
{
    /// <summary>FDT states of a DTM, in the order the DTM passes through them.</summary>
    public enum FDT_STATE
    {
        NOTLOADED = 0,
        NEWCREATED,
        EXISTINGCREATED,
        NEWENABLED,
        RUNNING,
        CONFIGURED,
        COMMUNICATIONSET,
        GOINGONLINE,
        ONLINE_VALIDATING,
        ONLINE,
        GOINGOFFLINE,
        DESTROYED,
        ZOMBIE,
        // 022's names: its connect/disconnect steps, and child requests are served while online
        FDT_STATE_CONNECTING = GOINGONLINE, FDT_STATE_CONNECTED = ONLINE_VALIDATING, FDT_STATE_ONLINE = ONLINE,
        FDT_STATE_DISCONNECTING = GOINGOFFLINE, FDT_STATE_OFFLINE = COMMUNICATIONSET, FDT_STATE_OFF = CONFIGURED,
        READY_TO_DOMAIN_SPECIFIC_ON_RUNNING = ONLINE,
        // 022's states in which it may not ask the topology; 002 never enters them
        READY_TO_CREATE_CHILD = 13, READY_TO_DELETE_CHILD, READY_TO_CREATE_DELETE_CHILD,
        // 010's names (FDT_STATE_INSCAN: a state of its own that 002 never enters)
        DISCONNECTED = COMMUNICATIONSET, FDT_STATE_FULLONLINE = ONLINE, FDT_STATE_INSCAN = 16,
        // 020's names
        ReadyToAct = COMMUNICATIONSET, DataExchange = CONFIGURED, FDT_STATE_Configured = CONFIGURED, FDT_STATE_Online = ONLINE, FDT_STATE_CommunicationSet = COMMUNICATIONSET
    }

    /// <summary>Index of a business object's data set.</summary>
    public enum DATASET
    {
        ONLINE = 0,
        OFFLINE = 1,
        WORKING = OFFLINE, DATASET_CURRENT = OFFLINE, DATASET_DEFAULT = ONLINE, // 022's names
        CURRENT = OFFLINE, PERSISTENT = OFFLINE, DS_PERSISTENCE_INTERN = OFFLINE, // 010's names
        TOOLINFO = OFFLINE, BINDING = OFFLINE, CONFIG = OFFLINE, DATASET_DEVICE = OFFLINE // 020's and 021's names
    }

    /// <summary>Status flags of a function: ENABLED means shown online and offline.</summary>
    [Flags]
    public enum STATUS
    {
        NOTHING = 0,
        CHECKED = 0x01,
        SHOWONLINE = 0x02,
        SHOWOFFLINE = 0x04,
        HIDDEN = 0x08,
        SEPARATOR = 0x10,
        VISIBLE = 0x20,
        ENABLED_ONLINE = SHOWONLINE,
        ENABLED_OFFLINE = SHOWOFFLINE,
        ENABLED = SHOWONLINE | SHOWOFFLINE,
        STATE_NONE = NOTHING, STATE_ENABLE = ENABLED, STATE_CHECK = CHECKED, STATE_HIDDEN = HIDDEN, STATE_SEPARATOR = SEPARATOR, // 010's names
        AVAILABLE = ENABLED, NOT_AVAILABLE = NOTHING // 020's names
    }

    [Flags]
    public enum FEATURE
    {
        NOTHING = 0,
        HASGUI = 0x01,
        PRINTABLE = 0x02,
        RESIZABLE = 0x04,
        HAS_UI = HASGUI, NO_UI = NOTHING, // 022's names
        COMMUNICATION = HASGUI, SINGLETASK = NOTHING, // 010's names (COMMUNICATION marks its functions with a UI)
        WITH_GUI = HASGUI, NO_ACCESS = NOTHING // 020's names
    }

    /// <summary>FDT application ids of standard functions.</summary>
    public enum APPLIDS
    {
        UNDEFINED = 0,
        ADJUSTSETVALUE,
        ASSETMANAGEMENT,
        CONFIGURATION,
        DIAGNOSIS,
        FORCE,
        OBSERVE,
        OFFLINECOMPARE,
        OFFLINEPARAMETERIZE,
        ONLINECOMPARE,
        ONLINEPARAMETERIZE,
        // 022's names (AUDIT_TRAIL and MANAGEMENT are ids of its own)
        ADJSETVALUE = ADJUSTSETVALUE, ASSET_MANAGEMENT = ASSETMANAGEMENT, DIAGNOSY = DIAGNOSIS, OFFLINE_COMPARE = OFFLINECOMPARE,
        OFFLINE_PARAMETERIZE = OFFLINEPARAMETERIZE, ONLINE_COMPARE = ONLINECOMPARE, ONLINE_PARAMETERIZE = ONLINEPARAMETERIZE,
        FUNCTION = UNDEFINED, AUDIT_TRAIL = 11, MANAGEMENT,
        // 010's names (NoGUI: its fdtConfiguration)
        AdjustSetValue = ADJUSTSETVALUE, AssetManagement = ASSETMANAGEMENT, AuditTrail = AUDIT_TRAIL, Diagnosis = DIAGNOSIS, Force = FORCE, Management = MANAGEMENT,
        Observe = OBSERVE, OfflineCompare = OFFLINECOMPARE, OfflineParameterize = OFFLINEPARAMETERIZE, OnlineCompare = ONLINECOMPARE,
        OnlineParameterize = ONLINEPARAMETERIZE, Unknown = UNDEFINED, NoGUI = CONFIGURATION,
        // 020's names
        ADJUST_SETPOINT_VALUES = ADJUSTSETVALUE, ASSET_NAMEPLATE_INFO = ASSETMANAGEMENT, AUDIT_TRAIL_INFO = AUDIT_TRAIL, DIAGNOSIS_INFO = DIAGNOSIS,
        FORCE_INPUT_VALUES = FORCE, ASSET_MANAGEMENT_INFO = MANAGEMENT, OBSERVE_INFO = OBSERVE, COMPARE_OFFLINE_PARAMS = OFFLINECOMPARE,
        MANAGE_OFFLINE_PARAMS = OFFLINEPARAMETERIZE, COMPARE_ONLINE_PARAMS = ONLINECOMPARE, MANAGE_ONLINE_PARAMS = ONLINEPARAMETERIZE
    }

    [Flags]
    public enum TRACE_MODULE
    {
        GENERICBASE = 0x001,
        COMMUNICATION = 0x002,
        DTM1 = 0x004,
        DTM2 = 0x008,
        DTM3 = 0x010,
        DTM4 = 0x020,
        FDT = 0x040,
        SDK = 0x080,
        JOB = 0x100,
        CHANNEL = 0x200,
        TMO_USER = DTM1, // 022's name
        T_APPLICATION = DTM1, UI_MODULE = DTM1, // 010's names
        TM_generic = GENERICBASE, DTM = DTM1, CW_EXTENDED = DTM1 // 020's and 021's names
    }

    /// <summary>A trace is written when the module's configured level is at least the requested one.</summary>
    public enum TRACE_LEVEL
    {
        ALWAYS = 1,
        AVERAGED = 2,
        FREQUENTLY = 3
    }

    /// <summary>Kind of a line sent to the debug tracer.</summary>
    public enum PROT
    {
        PTRACE = 0,
        PERROR = 1,
        PINFO = 2
    }

    /// <summary>Index of the transaction block queue (0 is served first, 5 queues).</summary>
    public enum TRANSACTION_PRIORITY
    {
        HIGHEST = 0,
        HIGH = 1,
        NORMAL = 2
    }

    public enum TRANSACTION_TYPE
    {
        STANDARD = 0,
        UPLOAD,
        DOWNLOAD,
        VALIDATE
    }

    public enum TBLOCK_STATE
    {
        NONE = 0,
        WAITING,
        RUNNING,
        FINISHED,
        ZOMBIE,
        CANCELLED,
        ABORTED
    }

    [Flags]
    public enum TBLOCK_ATTRIBUTES
    {
        NOTHING = 0,
        WAIT_UNTIL_FINISHED = 0x01
    }

    public enum BLOCK_RESULT
    {
        FALSE = 0,
        TRUE = 1
    }

    public enum COMMUNICATION_ERROR
    {
        NONE = 0,
        ABORT,
        BUSY,
        DTM_SPECIFIC,
        INVALID_COMMREF,
        NO_CONNECTION,
        NO_PARALLEL_SERVICE,
        NO_PENDING_REQUEST,
        TIMEOUT,
        UNKNOWN_ERROR
    }

    /// <summary>What of a variable is persisted: nothing, its value, or value, unit, handling and validity.</summary>
    public enum PERSISTENT
    {
        NOTHING = 0,
        VALUE,
        ALL,
        PERSISTENT_USER_PRESERVE = ALL, PERSISTENT_VOLATILE = NOTHING, // 022's names
        NO = NOTHING, YES = VALUE, // 010's names
        no = NOTHING, yes = VALUE, NODE_PERSISTENT = NOTHING, NODE_CONFIGURABLE = VALUE // 020's and 021's names
    }

    public enum HANDLING
    {
        READONLY = 0,
        READWRITE,
        WRITEONLY,
        HANDLING_READWRITE = READWRITE, HANDLING_OPERATIONAL = 3, // 022's names
        UPDATE = READWRITE, // 010's name
        transient = READONLY, HANDLING_UNIQUE_CONFIG_INTERN = READONLY, HANDLING_HIDDEN_CONFIG_INTERN = READWRITE // 020's and 021's names
    }

    public enum OBJECT_STATUS
    {
        BLANK = 0,
        OBJECT_STATUS_OK = 1, // 022's name
        CHANGED = 2, // 010's name
        OBJST_VALIDATED = OBJECT_STATUS_OK // 021's name
    }

    public enum DATATYPES
    {
        TYPE_STRING = 0,
        TYPE_BYTE,
        TYPE_USHORT,
        TYPE_SHORT,
        TYPE_INT,
        TYPE_FLOAT
    }

    /// <summary>Which variables a DTM exports and imports with its parameters (NOTHING: none).</summary>
    public enum EXPORT
    {
        NOTHING = 0,
        ALL,
        EXPLICIT,
        IMPLICIT,
        NOEXPORT = EXPLICIT, // 010's name: it exports its flagged variables (scan parameter, parent type, SDL data)
        TAG_ARRAY_ORDERED = EXPLICIT, // 022's name: it exports no variable of its own (its tag comes with fdt:tag)
        EXPORTMAIN = EXPLICIT, EXP_DEFAULT = EXPLICIT // 020's and 021's names
    }

    public enum DTMACCESS
    {
        READONLY = 0,
        WRITEONLY,
        READWRITE,
        ALLOWED = READWRITE, // 022's name
        ONLINE_OFFLINE = READWRITE, // 010's name
        DTM_REMOTE_OEM = READWRITE, DT_TBD = READWRITE // 020's and 021's names
    }

    public enum COMMTYPE
    {
        REQUIRED = 0,
        SUPPORTED,
        BOTH,
        REAL = SUPPORTED, SERIAL = 3, // 022's names
        COMMTYPE_SERIAL = BOTH, // 010's name (a field's first value)
        tSerial = BOTH, NONE = BOTH // 020's and 021's names (a field's first value)
    }

    public enum BUSCATEGORIES
    {
        FDT_DTM = 0,
        FDT_DEVICE,
        FDT_MODULE,
        FDT_CHANNEL,
        FDT_COMMUNICATION,
        FDT_PRESENTATIONCONTROL,
        FDT_PRESENTATION,
        FDT_PROFIBUS_DPV0,
        FDT_HART,
        FDT_PROFIBUS_DPV1
    }

    /// <summary>Windows language ids (LCID).</summary>
    public enum LANGUAGE_ID
    {
        ENGLISH = 0x409,
        GERMAN = 0x407,
        En_US = ENGLISH, De_DE = GERMAN, // 022's names
        LANG_ID_US = ENGLISH, LANG_ID_DE = GERMAN, // 010's names
        LANGID_ENGLISH_US = ENGLISH, LANGID_GERMAN = GERMAN // 021's names
    }

    public enum USERLEVEL
    {
        USER_LEVEL_OBSERVER = 0,
        USER_LEVEL_OPERATOR,
        USER_LEVEL_MAINTENENCE,
        USER_LEVEL_PLANNING_ENGINEER
    }

    public enum STORAGE_STATE
    {
        TRANSIENT = 0,
        PERSISTENT
    }

    public enum DATASET_STATE
    {
        DEFAULT = 0,
        INVALID_MODIFIED,
        VALID_MODIFIED,
        ALL_DATA_LOADED
    }

    public enum MSGBOXTYPE
    {
        EXCLAMATION = 0,
        INFORMATION,
        QUESTION,
        STOP
    }

    public enum MSGBOXBTNGROUP
    {
        ABORT_RETRY_IGNORE = 0,
        OK,
        OK_CANCEL,
        RETRY_CANCEL,
        YES_NO,
        YES_NO_CANCEL
    }

    public enum MSGBOXBTN
    {
        ABORT = 0,
        RETRY,
        IGNORE,
        OK,
        CANCEL,
        YES,
        NO
    }

    public enum LICENSE_OPERATION
    {
        INSTANTIATION = 0,
        PRINT,
        SAVE,
        ONLINE
    }

    public enum MODBUS_COMMAND
    {
        UNDEFINED = 0,
        USER_DEFINED,
        READ_HOLDING_REGISTER,
        READ_INPUT_REGISTER,
        WRITE_SINGLE_REGISTER,
        WRITE_MULTIPLE_REGISTER,
        READ_EXCEPTION_STATUS,
        DIAGNOSTIC,
        ENCAPSULATED_INTERFACE_TRANSPORT,
        READ_DEVICE_IDENTIFICATION
    }
}
