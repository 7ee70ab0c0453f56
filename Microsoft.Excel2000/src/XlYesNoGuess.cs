/*
 * Names yes, no and guess answers; xlGuess is 0, so it is the default value.
 */
namespace Microsoft.Excel2000 {
public enum XlYesNoGuess { xlGuess = 0, xlNo = 2, xlYes = 1 }
}
