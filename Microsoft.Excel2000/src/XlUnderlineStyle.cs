/*
 * Names underline styles; each member has a fixed integer, so casts keep these exact values.
 */
namespace Microsoft.Excel2000 {
public enum XlUnderlineStyle { xlUnderlineStyleDouble = -4119, xlUnderlineStyleDoubleAccounting = 5, xlUnderlineStyleNone = -4142, xlUnderlineStyleSingle = 2, xlUnderlineStyleSingleAccounting = 4 }
}
