/*
 * Names trendline kinds by explicit integers, mixing small positive and negative values.
 */
namespace Microsoft.Excel2000 {
public enum XlTrendlineType { xlExponential = 5, xlLinear = -4132, xlLogarithmic = -4133, xlMovingAvg = 6, xlPolynomial = 3, xlPower = 4 }
}
