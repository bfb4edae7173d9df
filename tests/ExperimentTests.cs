/*
 * Runs the regression experiment end to end on small generated data in a fresh temporary folder,
 * then checks the console report, the CSV files it writes and their sizes. It also checks the
 * parts the experiment builds on: cross-validation over hidden shapes, the k-fold split and the
 * random train/test split. xUnit creates a new instance for each test, so each test gets its own
 * Model, mm and folder, and Dispose deletes that folder afterwards. Calls that can show message
 * boxes go through Helpers.PressOk so they return without a user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace DNNNR.Tests
{
    public class ExperimentTests : IDisposable
    {
        AdamDeepAnnRegression Model = new AdamDeepAnnRegression();
        mMatrix mm = new mMatrix();
        string Dir = Helpers.TempFolder();

        public void Dispose()
        {
            // The delete is recursive, so it also removes the out and CV_Result subfolders the
            // experiment creates.
            Directory.Delete(Dir, true);
        }

        /// <summary>
        /// Each ActCode comes with the hidden shape that the last assertion expects for it.
        /// </summary>
        [Theory]
        [InlineData(0, 4, 8)]
        [InlineData(1, 4, 8)]
        [InlineData(2, 6, 6)]
        public void Experiment_Writes_Every_Result_For_Each_Activation(int ActCode, int Layers, int Nodes)
        {
            string DataLoc = Path.Combine(Dir, "data.csv");
            // The input is 30 rows: three feature columns and the target in the last column.
            mm.WriteMatrixToCsvFile(Helpers.SmoothData(30), DataLoc);
            string SavedLoc = Path.Combine(Dir, "out");
            // Printed captures the console while PressOk closes message boxes, so Text holds the
            // whole report of the three runs.
            string Text = Helpers.Printed(() => Helpers.PressOk(() => Model.Experiment(DataLoc, SavedLoc, ActCode, 3, MaxEpochNumber: 20)));
            Assert.Contains("Current run = 2.", Text);
            Assert.Contains("Testing Phase: RMSE = ", Text);
            Assert.Contains("Mean Testing Performance:", Text);
            // Each file name is Name + Phase + "Phase.csv", for example ResidualTestingPhase.csv.
            // The assert message Name + Phase names any file that is missing.
            foreach (string Phase in new[] { "Training", "Testing" })
            {
                foreach (string Name in new[] { "Result_", "Residual", "AbsoluteResidual", "REECurve" })
                {
                    Assert.True(File.Exists(Path.Combine(SavedLoc, Name + Phase + "Phase.csv")), Name + Phase);
                }
            }
            Assert.True(File.Exists(Path.Combine(SavedLoc, "TotalComputationalTime.csv")));
            //27 training rows and 3 testing rows in the last run
            Assert.Equal(3, mm.ReadCsvFile(Path.Combine(SavedLoc, "ResidualTestingPhase.csv")).GetLength(0));

            // Each of the three runs gives one row. The six columns match the six measures, so
            // Stat holds 6 training rows and 6 testing rows.
            double[,] Train = mm.ReadCsvFile(Path.Combine(SavedLoc, "PerformanceTrainAllRuns.csv"));
            double[,] Test = mm.ReadCsvFile(Path.Combine(SavedLoc, "PerformanceTestAllRuns.csv"));
            double[,] Stat = mm.ReadCsvFile(Path.Combine(SavedLoc, "Stat_Performance.csv"));
            Assert.Equal(new[] { 3, 6 }, new[] { Train.GetLength(0), Train.GetLength(1) });
            Assert.Equal(new[] { 12, 2 }, new[] { Stat.GetLength(0), Stat.GetLength(1) });
            // Expected rebuilds the summary: for training and then testing, each measure's column
            // mean sits beside its sample standard deviation, giving 12 rows of [mean, std].
            double[,] Expected = mm.Append_Two_Matrix_Yaxis(
                mm.Append_Two_Matrix_Xaxis(mm.TransposeMatrix(mm.MeanMatrixColumn(Train)), mm.TransposeMatrix(mm.StdMatrixColumn(Train))),
                mm.Append_Two_Matrix_Xaxis(mm.TransposeMatrix(mm.MeanMatrixColumn(Test)), mm.TransposeMatrix(mm.StdMatrixColumn(Test))));
            for (int i = 0; i < 12; i++)
            {
                // Compared to nine decimal places, because the values have been through a CSV
                // file.
                Assert.Equal(Expected[i, 0], Stat[i, 0], 9);
                Assert.Equal(Expected[i, 1], Stat[i, 1], 9);
            }

            //The activation selects the hidden layers: ReLU 6 x 6, Sigmoid and Tanh 4 x 8
            double[,] CV = mm.ReadCsvFile(Path.Combine(SavedLoc, "CV_Result", "CV_Result.csv"));
            // The first two CV columns are the error and the learning rate, as the
            // cross-validation test shows. What is left is one node count per hidden layer.
            Assert.Equal(Enumerable.Repeat((double)Nodes, Layers), mm.ConvertMatrixToVector(mm.RemoveFirstColumn(mm.RemoveFirstColumn(CV))));
        }

        [Fact]
        public void Experiment_Runs_On_More_Rows_Than_A_Short_Holds_And_On_A_Constant_Column()
        {
            // 37000 rows is more than 32767, the largest short. Setting column 1 to 1 makes a
            // feature with zero spread.
            double[,] Data = Helpers.SmoothData(37000);
            for (int i = 0; i < 37000; i++)
            {
                Data[i, 1] = 1;
            }
            string DataLoc = Path.Combine(Dir, "data.csv");
            mm.WriteMatrixToCsvFile(Data, DataLoc);
            string SavedLoc = Path.Combine(Dir, "out");
            // One run, with one training epoch and one cross-validation epoch, keeps the large
            // data quick.
            Helpers.PressOk(() => Model.Experiment(DataLoc, SavedLoc, 1, 1, MaxEpochNumber: 1, MaxEpochNum_CV: 1));

            // 3700 testing rows is a tenth of 37000, the same share as 3 of 30 in the test above.
            Assert.Equal(3700, mm.ReadCsvFile(Path.Combine(SavedLoc, "ResidualTestingPhase.csv")).GetLength(0));
            // The constant column must not turn any testing measure into NaN.
            Assert.DoesNotContain(mm.ConvertMatrixToVector(mm.ReadCsvFile(Path.Combine(SavedLoc, "PerformanceTestAllRuns.csv"))), double.IsNaN);
        }

        [Fact]
        public void Cross_Validation_Picks_The_Candidate_And_Saves_It()
        {
            // The data is z-scored first. The first three columns are the features and column 3 is
            // the target.
            double[,] Data = mm.ZScoreNormalization(Helpers.SmoothData(40));
            (int[], double) Best = (null, 0);
            // Best is only a placeholder here and is set inside the lambda that PressOk runs.
            Helpers.PressOk(() => Best = Model.CrossValidation(mm.RemoveLastColumn(Data), mm.ExtractMatrixColumn(Data, 3), Model.Tanh, Model.D_Tanh, Dir, MaxEpochNumber: 2));

            // With this data and two epochs, the search returns four layers of 8 nodes and a rate
            // of 0.01.
            Assert.Equal(new[] { 8, 8, 8, 8 }, Best.Item1);
            Assert.Equal(0.01, Best.Item2);
            // The saved file holds one row: the error, which must lie between 0 and 100000, then
            // the rate and the node counts.
            double[,] CV = mm.ReadCsvFile(Path.Combine(Dir, "CV_Result.csv"));
            Assert.Equal(new[] { 1, 6 }, new[] { CV.GetLength(0), CV.GetLength(1) });
            Assert.True(CV[0, 0] > 0 && CV[0, 0] < 100000);
            Assert.Equal(new double[] { 0.01, 8, 8, 8, 8 }, mm.ConvertMatrixToVector(mm.RemoveFirstColumn(CV)));
        }

        [Fact]
        public void Folds_Test_Every_Row_Once_And_Never_Train_On_Their_Test_Rows()
        {
            //Row i holds i in every column, so the target names the row
            double[,] Data = new double[50, 3];
            for (int i = 0; i < 50; i++)
            {
                Data[i, 0] = Data[i, 1] = Data[i, 2] = i;
            }
            var Xtr = new List<double[,]>();
            var Ttr = new List<double[,]>();
            var Xte = new List<double[,]>();
            var Tte = new List<double[,]>();
            // Five folds over 50 rows, so each test fold holds 10 rows and each training set the
            // other 40.
            Model.CrossFoldSeparation_Reg(ref Xtr, ref Ttr, ref Xte, ref Tte, Data, 5);

            Assert.Equal(5, Tte.Count);
            // Sorted together, the test targets are exactly 0 to 49, so every row is tested once
            // and no row twice.
            Assert.Equal(Enumerable.Range(0, 50).Select(i => (double)i), Tte.SelectMany(mm.ConvertMatrixToVector).OrderBy(v => v));
            for (int f = 0; f < 5; f++)
            {
                Assert.Equal(new[] { 10, 2 }, new[] { Xte[f].GetLength(0), Xte[f].GetLength(1) });
                Assert.Equal(40, Ttr[f].GetLength(0));
                // Every column of a row holds the same value, so matching the targets against a
                // feature column shows that X and T rows stay paired.
                Assert.Equal(mm.ConvertMatrixToVector(Tte[f]), mm.ConvertMatrixToVector(mm.ExtractMatrixColumn(Xte[f], 0)));
                Assert.Equal(mm.ConvertMatrixToVector(Ttr[f]), mm.ConvertMatrixToVector(mm.ExtractMatrixColumn(Xtr[f], 1)));
                // Each value names one row, so no shared values means no row is in both the
                // training and the test set.
                Assert.Empty(mm.ConvertMatrixToVector(Ttr[f]).Intersect(mm.ConvertMatrixToVector(Tte[f])));
            }

            //14 rows: the last fold takes the 4 rows left over
            Tte.Clear();
            // OrderList(14) takes rows 0 to 13. 14 / 5 = 2 by integer division, so the first four
            // folds take 2 rows each and the last takes 2 + 4.
            Model.CrossFoldSeparation_Reg(ref Xtr, ref Ttr, ref Xte, ref Tte, mm.ExtractMultipleRows(Data, mm.OrderList(14)), 5);
            Assert.Equal(new[] { 2, 2, 2, 2, 6 }, Tte.Select(T => T.GetLength(0)));
        }

        [Fact]
        public void Random_Split_Puts_Every_Row_In_Exactly_One_Set()
        {
            // Column 1 is ten times column 0. That link only survives if whole rows move together.
            double[,] Data = new double[10, 2];
            for (int i = 0; i < 10; i++)
            {
                Data[i, 0] = i;
                Data[i, 1] = 10 * i;
            }
            double[,] Train = new double[7, 2];
            double[,] Test = new double[3, 2];
            // Train and Test are allocated beforehand with the 7 and 3 rows asked for, and are
            // filled through ref.
            Model.RandomSamplingTrTeData(Data, 7, 3, ref Train, ref Test);

            double[,] Both = mm.Append_Two_Matrix_Yaxis(Train, Test);
            // Stacked together, the two sets hold each of 0 to 9 exactly once.
            Assert.Equal(Enumerable.Range(0, 10).Select(i => (double)i), mm.ConvertMatrixToVector(mm.ExtractMatrixColumn(Both, 0)).OrderBy(v => v));
            for (int i = 0; i < 10; i++)
            {
                Assert.Equal(10 * Both[i, 0], Both[i, 1]);
            }
        }
    }
}
