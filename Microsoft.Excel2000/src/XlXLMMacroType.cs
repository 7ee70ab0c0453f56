/*
 * Names macro kinds valued 1 to 3, so the default value 0 matches none.
 */
namespace Microsoft.Excel2000 {
public enum XlXLMMacroType { xlCommand = 2, xlFunction = 1, xlNotXLM = 3 }
}
