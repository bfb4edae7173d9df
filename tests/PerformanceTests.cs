/*
 * Checks ModelPerformance and the error measures behind it against values worked by hand, and
 * checks the per-phase CSV files it writes. Column turns numbers into the n x 1 matrix these
 * methods take for actual and predicted values. The REC curve has two rows: the error levels, then
 * the share of points whose error is at most that level.
 */
using System;
using System.IO;
using Xunit;

namespace DNNNR.Tests
{
    public class PerformanceTests
    {
        AdamDeepAnnRegression Model = new AdamDeepAnnRegression();
        mMatrix mm = new mMatrix();

        static double[,] Column(params double[] X)
        {
            return new mMatrix().ConvertVectorNtoMatNx1(X);
        }

        [Fact]
        public void Six_Figures_On_Hand_Checked_Values_And_The_Files()
        {
            string Dir = Helpers.TempFolder();
            double[,] T = Column(2, 4, 6, 8, 10);
            double[,] Y = Column(1, 4, 6, 9, 5);
            // Residuals T - Y are 1, 0, 0, -1 and 5. Their squares sum to 27, and 27 / 5 = 5.4
            // under the square root.
            double[,] P = Model.ModelPerformance(T, Y, PhaseName: "Testing", Dir);

            Assert.Equal(Math.Sqrt(5.4), P[0, 0], 12); //RMSE
            Assert.Equal(22.5, P[1, 0], 12); //MAPE: (1/2 + 1/8 + 5/10) / 5
            // T has mean 6, and its deviations -4, -2, 0, 2 and 4 square to 40.
            Assert.Equal(1 - 27.0 / 40, P[2, 0], 12); //R^2: RSS 27, TSS 40
            Assert.Equal(0.725, P[3, 0], 12); //REC area 36.25 over the largest error 50%
            Assert.Equal(20, P[4, 0], 12); //only the residual 5 lies beyond 2 SD (4.15) of the absolute residual
            Assert.Equal(40, P[5, 0], 12); //two actual values above the prediction

            Assert.Equal(mm.Append_Two_Matrix_Xaxis(T, Y), mm.ReadCsvFile(Path.Combine(Dir, "Result_TestingPhase.csv")));
            Assert.Equal(Column(1, 0, 0, -1, 5), mm.ReadCsvFile(Path.Combine(Dir, "ResidualTestingPhase.csv")));
            Assert.Equal(Column(1, 0, 0, 1, 5), mm.ReadCsvFile(Path.Combine(Dir, "AbsoluteResidualTestingPhase.csv")));
            // Sorted percentage errors are 0, 0, 12.5, 50 and 50. The trapezoids give 12.5*0.5 +
            // 37.5*0.8 = 36.25.
            Assert.Equal(new double[,] { { 0, 0, 12.5, 50, 50 }, { 0.4, 0.4, 0.6, 1, 1 } }, mm.ReadCsvFile(Path.Combine(Dir, "REECurveTestingPhase.csv")));

            //R^2 takes the mean of the actual values, not of a constant prediction
            Assert.Equal(0, Model.ModelPerformance(Column(1, 2, 3, 4), Column(2.5, 2.5, 2.5, 2.5), "Testing", Dir)[2, 0], 12);
            Directory.Delete(Dir, true);
        }

        [Fact]
        public void Error_Measures()
        {
            double[,] T = Column(2, 4, 5);
            double[,] Y = Column(1, 4, 7);
            // Y - T is -1, 0 and 2, and their squares sum to 5 over 3 points.
            Assert.Equal(5.0 / 3, Model.ComputeMse(Y, T), 12);
            Assert.Equal(Math.Sqrt(5.0 / 3), Model.ComputeRmse(Y, T), 12);
            Assert.Equal((0.5 + 0.4) * 100 / 3, Model.ComputeMape(T, Y), 12);
            //A zero actual or predicted value counts as 0.00001
            Assert.Equal(0, Model.ComputeMape(Column(0), Column(0)));
            // 1 against a predicted 0.00001 gives (1 - 0.00001) / 1, which is 99.999 percent.
            Assert.Equal(99.999, Model.ComputeMape(Column(1), Column(0)), 9);
        }

        [Fact]
        public void Rec_Curve_And_Its_Area()
        {
            double[,] Actual = Column(1, 2, 3);
            double[,] Predicted = Column(1, 1.5, 2);
            //Absolute errors 0, 0.5, 1; a larger MaxError is appended as the last point
            double[,] Rec = Model.RegressionErrorCCurveRequireMaxError(Actual, Predicted, 2);
            // Adding MaxError gives four points, so the share steps by 0.25 and reaches 1 at
            // MaxError.
            Assert.Equal(new double[,] { { 0, 0.5, 1, 2 }, { 0.25, 0.5, 0.75, 1 } }, Rec);
            // The trapezoids are 0.5*(0.25+0.5)/2, 0.5*(0.5+0.75)/2 and 1*(0.75+1)/2.
            Assert.Equal(0.1875 + 0.3125 + 0.875, Model.ComputeAreaUnderREECC(Rec), 12);
            // The proportional area divides by the largest error, 2.
            Assert.Equal(1.375 / 2, Model.ComputePropAreaUnderREECC(Rec), 12);
            // When MaxError equals the largest error, no point is added and the shares are thirds.
            Assert.Equal(new double[,] { { 0, 0.5, 1 }, { 1.0 / 3, 2.0 / 3, 1 } }, Model.RegressionErrorCCurveRequireMaxError(Actual, Predicted, 1));

            //Percentage errors 50, 0, 25, sorted
            Assert.Equal(new double[,] { { 0, 25, 50 }, { 1.0 / 3, 2.0 / 3, 1 } }, Model.RegressionErrorCCurve(Column(2, 4, 8), Column(1, 4, 6)));
            // (2 + 3) / 2 times a width of 3 gives 7.5.
            Assert.Equal(7.5, Model.TrapezoidArea(2, 3, 3));
        }
    }
}
