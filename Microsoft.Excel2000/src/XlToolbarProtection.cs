/*
 * Names toolbar protection levels with fixed integers, listed out of numeric order.
 */
namespace Microsoft.Excel2000 {
public enum XlToolbarProtection { xlNoButtonChanges = 1, xlNoChanges = 4, xlNoDockingChanges = 3, xlToolbarProtectionNone = -4143, xlNoShapeChanges = 2 }
}
