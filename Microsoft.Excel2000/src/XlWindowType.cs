/*
 * Names window kinds by explicit integers, and no member has the value 2.
 */
namespace Microsoft.Excel2000 {
public enum XlWindowType { xlChartAsWindow = 5, xlChartInPlace = 4, xlClipboard = 3, xlInfo = -4129, xlWorkbook = 1 }
}
