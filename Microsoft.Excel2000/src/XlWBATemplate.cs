/*
 * Names workbook template kinds with explicit, non-contiguous integer values, two of them
 * negative.
 */
namespace Microsoft.Excel2000 {
public enum XlWBATemplate { xlWBATChart = -4109, xlWBATExcel4IntlMacroSheet = 4, xlWBATExcel4MacroSheet = 3, xlWBATWorksheet = -4167 }
}
