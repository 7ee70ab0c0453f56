/*
 * Names three window states, each given an explicit negative integer value.
 */
namespace Microsoft.Excel2000 {
public enum XlWindowState { xlMaximized = -4137, xlMinimized = -4140, xlNormal = -4143 }
}
