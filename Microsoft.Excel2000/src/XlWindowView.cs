/*
 * Names two window views numbered 1 and 2, so the default value 0 matches neither.
 */
namespace Microsoft.Excel2000 {
public enum XlWindowView { xlNormalView = 1, xlPageBreakPreview = 2 }
}
