using System;namespace SolsaTra.V1.Module.Report{[Flags()]public enum OnlineSummaryDocumentationFormats{Nothing=0x00,Html=0x01,Xml=0x02,Both=0x03,}}
