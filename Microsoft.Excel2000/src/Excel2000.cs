namespace Microsoft.Excel2000
{
	/// <summary>
	/// Enum xLSubtototalLocationType
	/// </summary>
	public enum xLSubtototalLocationType
	{
		/// <summary>
		/// xlAtTop
		/// Value: 1
		/// </summary>
		xlAtTop = 0x00000001,
		/// <summary>
		/// xlAtBottom
		/// Value: 2
		/// </summary>
		xlAtBottom = 0x00000002,
	}
	
	/// <summary>
	/// Enum xlColumnDataType
	/// </summary>
	public enum xlColumnDataType
	{
		/// <summary>
		/// xlGeneralFormat
		/// Value: 1
		/// </summary>
		xlGeneralFormat = 0x00000001,
		/// <summary>
		/// xlTextFormat
		/// Value: 2
		/// </summary>
		xlTextFormat = 0x00000002,
		/// <summary>
		/// xlMDYFormat
		/// Value: 3
		/// </summary>
		xlMDYFormat = 0x00000003,
		/// <summary>
		/// xlDMYFormat
		/// Value: 4
		/// </summary>
		xlDMYFormat = 0x00000004,
		/// <summary>
		/// xlYMDFormat
		/// Value: 5
		/// </summary>
		xlYMDFormat = 0x00000005,
		/// <summary>
		/// xlMYDFormat
		/// Value: 6
		/// </summary>
		xlMYDFormat = 0x00000006,
		/// <summary>
		/// xlDYMFormat
		/// Value: 7
		/// </summary>
		xlDYMFormat = 0x00000007,
		/// <summary>
		/// xlYDMFormat
		/// Value: 8
		/// </summary>
		xlYDMFormat = 0x00000008,
		/// <summary>
		/// xlSkipColumn
		/// Value: 9
		/// </summary>
		xlSkipColumn = 0x00000009,
		/// <summary>
		/// xlEMDFormat
		/// Value: 10
		/// </summary>
		xlEMDFormat = 0x0000000A,
	}
	
	/// <summary>
	/// Enum xlDisplayDrawingObjects
	/// </summary>
	public enum xlDisplayDrawingObjects
	{
		/// <summary>
		/// xlDisplayShapes
		/// Value: -4104
		/// </summary>
		xlDisplayShapes = unchecked((int) 0xFFFFEFF8),
		/// <summary>
		/// xlHide
		/// Value: 3
		/// </summary>
		xlHide = 0x00000003,
		/// <summary>
		/// xlPlaceholders
		/// Value: 2
		/// </summary>
		xlPlaceholders = 0x00000002,
	}
	
	/// <summary>
	/// Enum xlQueryType
	/// </summary>
	public enum xlQueryType
	{
		/// <summary>
		/// xlODBCQuery
		/// Value: 1
		/// </summary>
		xlODBCQuery = 0x00000001,
		/// <summary>
		/// xlDAORecordSet
		/// Value: 2
		/// </summary>
		xlDAORecordSet = 0x00000002,
		/// <summary>
		/// xlWebQuery
		/// Value: 4
		/// </summary>
		xlWebQuery = 0x00000004,
		/// <summary>
		/// xlOLEDBQuery
		/// Value: 5
		/// </summary>
		xlOLEDBQuery = 0x00000005,
		/// <summary>
		/// xlTextImport
		/// Value: 6
		/// </summary>
		xlTextImport = 0x00000006,
		/// <summary>
		/// xlADORecordset
		/// Value: 7
		/// </summary>
		xlADORecordset = 0x00000007,
	}
	
	/// <summary>
	/// Enum xlWebFormatting
	/// </summary>
	public enum xlWebFormatting
	{
		/// <summary>
		/// xlWebFormattingAll
		/// Value: 1
		/// </summary>
		xlWebFormattingAll = 0x00000001,
		/// <summary>
		/// xlWebFormattingRTF
		/// Value: 2
		/// </summary>
		xlWebFormattingRTF = 0x00000002,
		/// <summary>
		/// xlWebFormattingNone
		/// Value: 3
		/// </summary>
		xlWebFormattingNone = 0x00000003,
	}
	
	/// <summary>
	/// Enum xlWebSelectionType
	/// </summary>
	public enum xlWebSelectionType
	{
		/// <summary>
		/// xlEntirePage
		/// Value: 1
		/// </summary>
		xlEntirePage = 0x00000001,
		/// <summary>
		/// xlAllTables
		/// Value: 2
		/// </summary>
		xlAllTables = 0x00000002,
		/// <summary>
		/// xlSpecifiedTables
		/// Value: 3
		/// </summary>
		xlSpecifiedTables = 0x00000003,
	}
}
