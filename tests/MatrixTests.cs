/*
 * Checks the mMatrix helper class against small hand-worked values: CSV files, normalisations and
 * their inverses, linear algebra, building and reshaping, random generation, statistics and
 * ordering, and console printing. Most tests use the 2 x 3 field A, and Near compares double
 * matrices to nine decimal places where results carry rounding. Many methods are checked in both
 * their double and int forms. Copies are checked to be independent of their source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace DNNNR.Tests
{
    public class MatrixTests
    {
        mMatrix mm = new mMatrix();
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from this A. Its
        /// element sum is 21 and its sum of squares is 91.
        /// </summary>
        double[,] A = { { 1, 2, 3 }, { 4, 5, 6 } };

        /// <summary>
        /// The shapes are compared first, so the element loop cannot index past a smaller Actual.
        /// </summary>
        static void Near(double[,] Expected, double[,] Actual)
        {
            Assert.Equal(Expected.GetLength(0), Actual.GetLength(0));
            Assert.Equal(Expected.GetLength(1), Actual.GetLength(1));
            for (int i = 0; i < Expected.GetLength(0); i++)
            {
                for (int j = 0; j < Expected.GetLength(1); j++)
                {
                    Assert.Equal(Expected[i, j], Actual[i, j], 9);
                }
            }
        }

        [Fact]
        public void Csv_Files_Are_Written_And_Read_Back()
        {
            string Temp = Helpers.TempFolder();
            string Dir = Path.Combine(Temp, "a", "b");
            // CreateFolder runs twice on the same nested path. It must create the missing parent a
            // and then accept the folder that already exists without throwing.
            mm.CreateFolder(Dir);
            mm.CreateFolder(Dir);
            Assert.True(Directory.Exists(Dir));
            string FileLoc = Path.Combine(Dir, "m.csv");
            // Nothing has been written yet, so CheckFileExist must return false.
            Assert.False(mm.CheckFileExist(FileLoc));

            double[,] X = { { 1.5, -2 }, { 0.25, 1e-7 } };
            mm.WriteMatrixToCsvFile(X, FileLoc);
            Assert.True(mm.CheckFileExist(FileLoc));
            Assert.Equal(X, mm.ReadCsvFile(FileLoc));
            // Fields are written as a comma and a space, so read as strings the second field keeps
            // its leading space. 1e-7 is written as 1E-07.
            Assert.Equal(new string[,] { { "1.5", " -2" }, { "0.25", " 1E-07" } }, mm.ReadCsvFileAsString(FileLoc));

            // Writing an int matrix replaces the file, and the row ends with Environment.NewLine.
            mm.WriteMatrixToCsvFile(new int[,] { { 1, 2, 3 } }, FileLoc);
            Assert.Equal("1, 2, 3" + Environment.NewLine, File.ReadAllText(FileLoc));
            //Windows line ends and blank lines are passed over
            File.WriteAllText(FileLoc, "1,2\r\n\r\n3,4\r\n");
            Assert.Equal(new double[,] { { 1, 2 }, { 3, 4 } }, mm.ReadCsvFile(FileLoc));
            Directory.Delete(Temp, true);
        }

        [Fact]
        public void Normalisations_And_Their_Inverses()
        {
            // Column means are 2 and 30. The second column's deviations -20, -10 and 30 square to
            // 1400, and 1400 / (3 - 1) = 700.
            double[,] X = { { 1, 10 }, { 2, 20 }, { 3, 60 } };
            double[,] Mean = mm.MeanMatrixColumn(X);
            double[,] Std = mm.StdMatrixColumn(X);
            Assert.Equal(new double[,] { { 2, 30 } }, Mean);
            Near(new double[,] { { 1, Math.Sqrt(700) } }, Std); //sample standard deviation, n - 1

            // Each value minus its column mean, over the column's sample std: (1 - 2) / 1 = -1 and
            // (10 - 30) / sqrt(700).
            double[,] Z = mm.ZScoreNormalization(X);
            Near(new double[,] { { -1, -20 / Math.Sqrt(700) }, { 0, -10 / Math.Sqrt(700) }, { 1, 30 / Math.Sqrt(700) } }, Z);
            // Given the mean and std computed above, the _MeanStd form must match the one-step
            // result.
            Near(Z, mm.ZScoreNormalization_MeanStd(X, Mean, Std));
            // Remapping multiplies by the std and adds the mean back, restoring X. The
            // single-column form takes the mean and std as scalars.
            Near(X, mm.ZScoreRemappingMatrix(Z, Mean, Std));
            Near(mm.ExtractMatrixColumn(X, 1), mm.ZScoreRemapping(mm.ExtractMatrixColumn(Z, 1), 30, Math.Sqrt(700)));

            // Min-max per column: (20 - 10) / (60 - 10) = 0.2.
            double[,] U = mm.ZeroOneNormalization(X);
            Near(new double[,] { { 0, 0 }, { 0.5, 0.2 }, { 1, 1 } }, U);
            // Undoing the scaling needs the original column maxima and minima.
            Near(X, mm.Reconvert_ZeroOneNormalization(U, mm.FindMaxColumnsOfMatrix(X), mm.FindMinColumnsOfMatrix(X)));
            //A column with the same value in every row maps to 0
            double[,] C = { { 1, 5 }, { 3, 5 } };
            Near(new double[,] { { 0, 0 }, { 1, 0 } }, mm.ZeroOneNormalization(C));
            // The constant column also gives 0 under z-score. The first column has mean 2 and
            // sample std sqrt(2), so (1 - 2) / sqrt(2) = -sqrt(0.5).
            Near(new double[,] { { -Math.Sqrt(0.5), 0 }, { Math.Sqrt(0.5), 0 } }, mm.ZScoreNormalization(C));
            Near(mm.ZScoreNormalization(C), mm.ZScoreNormalization_MeanStd(C, mm.MeanMatrixColumn(C), mm.StdMatrixColumn(C)));

            // Deviations from the mean 2 are 1, 0 and 1, so dividing by n gives 2/3, where
            // StdMatrixColumn would divide by 2.
            Assert.Equal(Math.Sqrt(2.0 / 3), mm.ComputeVectorStd(new double[] { 1, 2, 3 }), 12); //population, n
            Assert.Equal(1.5, mm.ComputeVectorMean(new double[] { 1, 2 }));
            // The int overload gives 1 for the mean of 1 and 2, where the double overload gives
            // 1.5.
            Assert.Equal(1, mm.ComputeVectorMean(new int[] { 1, 2 }));
        }

        [Fact]
        public void Linear_Algebra()
        {
            double[,] B = { { 1, 2 }, { 3, 4 } };
            // A times its transpose: 1 + 4 + 9 = 14, 4 + 10 + 18 = 32 and 16 + 25 + 36 = 77.
            Assert.Equal(new double[,] { { 14, 32 }, { 32, 77 } }, mm.MultiplyMatrix(A, mm.TransposeMatrix(A)));
            Assert.Equal(new int[,] { { 1 }, { 2 } }, mm.TransposeMatrix(new int[,] { { 1, 2 } }));
            // det(B) = 1*4 - 2*3 = -2, so the inverse is [[4, -2], [-3, 1]] / -2.
            Near(new double[,] { { -2, 1 }, { 1.5, -0.5 } }, mm.MatrixInverse(B));
            // MatrixDeterminant takes a jagged array, hence the conversion.
            Assert.Equal(-2, mm.MatrixDeterminant(mm.ConvertMatrixToJaggedMatrix(B)), 12);
            //A row swap in the decomposition turns the sign
            Assert.Equal(-1, mm.MatrixDeterminant(new double[][] { new double[] { 0, 1 }, new double[] { 1, 0 } }), 12);
            // The matrix is lower triangular, so the determinant is the product of the diagonal,
            // 2*3*4 = 24.
            Assert.Equal(24, mm.MatrixDeterminant(new double[][] { new double[] { 2, 0, 0 }, new double[] { 1, 3, 0 }, new double[] { 5, 7, 4 } }), 12);
            //A singular matrix gives zeros where the inverse is not finite
            Assert.All(mm.ConvertMatrixToVector(mm.MatrixInverse(new double[,] { { 1, 2 }, { 2, 4 } })), v => Assert.False(double.IsNaN(v) || double.IsInfinity(v)));
            // Two 2 x 3 matrices have inner sizes 3 and 2, so the jagged product throws a plain
            // Exception with this message.
            Assert.Equal("Non-conformable matrices", Assert.Throws<Exception>(() => mm.MatrixProduct(mm.ConvertMatrixToJaggedMatrix(A), mm.ConvertMatrixToJaggedMatrix(A))).Message);

            //Left inverse for independent columns, right inverse for independent rows
            Near(mm.CreateEyeMatrix(2), mm.MultiplyMatrix(mm.PseudoInverse_IndependentColumns(mm.TransposeMatrix(A)), mm.TransposeMatrix(A)));
            Near(mm.CreateEyeMatrix(2), mm.MultiplyMatrix(A, mm.PseudoInverse_IndependentRows(A)));

            // The norm of [3, 4] is sqrt(9 + 16) = 5. The distance from (1, 1) to (4, 5) is also
            // sqrt(9 + 16) = 5.
            Assert.Equal(5, mm.MatrixNorm(new double[,] { { 3 }, { 4 } }));
            Assert.Equal(91, mm.DotProduct2Matrix(A, A));
            Assert.Equal(5, mm.Distance2Vector(new double[,] { { 1, 1 } }, new double[,] { { 4, 5 } }));
            Assert.Equal(mm.MultiplyMatrixWithScalar(A, 2), mm.Add2Matrix(A, A));
            // A minus itself is all zeros, the same as a new 2 x 3 double array.
            Assert.Equal(new double[2, 3], mm.Substract2Matrix(A, A));
        }

        [Fact]
        public void Building_And_Reshaping()
        {
            // Xaxis puts the second matrix to the right of the first, and Yaxis puts it below.
            Assert.Equal(new double[,] { { 1, 2, 3, 7 }, { 4, 5, 6, 8 } }, mm.Append_Two_Matrix_Xaxis(A, new double[,] { { 7 }, { 8 } }));
            Assert.Equal(new double[,] { { 1, 2, 3 }, { 4, 5, 6 }, { 7, 8, 9 } }, mm.Append_Two_Matrix_Yaxis(A, new double[,] { { 7, 8, 9 } }));
            Assert.Equal(new int[,] { { 1, 2 } }, mm.Append_Two_Matrix_Xaxis(new int[,] { { 1 } }, new int[,] { { 2 } }));
            Assert.Equal(new int[,] { { 1 }, { 2 } }, mm.Append_Two_Matrix_Yaxis(new int[,] { { 1 } }, new int[,] { { 2 } }));
            Assert.Equal(new double[,] { { 4, 5, 6 } }, mm.ExtractMatrixRow(A, 1));
            Assert.Equal(new int[,] { { 4, 5, 6 } }, mm.ExtractMatrixRow(mm.ConvertDoubleToInt(A), 1));
            Assert.Equal(new double[,] { { 2 }, { 5 } }, mm.ExtractMatrixColumn(A, 1));
            // Rows and columns come out in the order of the index array, so {1, 0} swaps the two
            // rows.
            Assert.Equal(new double[,] { { 4, 5, 6 }, { 1, 2, 3 } }, mm.ExtractMultipleRows(A, new[] { 1, 0 }));
            Assert.Equal(new double[,] { { 3, 1 }, { 6, 4 } }, mm.ExtractMultipleColumns(A, new[] { 2, 0 }));
            Assert.Equal(new double[,] { { 4, 5, 6 } }, mm.RemoveFirstRow(A));
            Assert.Equal(new double[,] { { 2, 3 }, { 5, 6 } }, mm.RemoveFirstColumn(A));
            Assert.Equal(new double[,] { { 1, 2 }, { 4, 5 } }, mm.RemoveLastColumn(A));
            // The list of 1 x 3 rows is stacked back into A.
            Assert.Equal(A, mm.ConvertListToMatrix(new List<double[,]> { new double[,] { { 1, 2, 3 } }, new double[,] { { 4, 5, 6 } } }));

            double[][] J = mm.ConvertMatrixToJaggedMatrix(A);
            Assert.Equal(new double[] { 4, 5, 6 }, J[1]);
            Assert.Equal(A, mm.ConvertJaggedMatrixToMatrix(J));
            // The copy has its own row arrays: appending 7 to row 1 of JCopy leaves J[1] at length
            // 3.
            double[][] JCopy = mm.CopyJaggedMatrix(J);
            mm.Append_JaggedMatrix_Scalar(ref JCopy, 7, 1);
            Assert.Equal(new double[] { 4, 5, 6, 7 }, JCopy[1]);
            Assert.Equal(3, J[1].Length);
            // The elements are copied, so writing to the copy leaves A unchanged.
            double[,] Copy = mm.CopyMatrixValue(A);
            Copy[0, 0] = 9;
            Assert.Equal(1, A[0, 0]);

            // Flattening goes row by row.
            Assert.Equal(new double[] { 1, 2, 3, 4, 5, 6 }, mm.ConvertMatrixToVector(A));
            Assert.Equal(new int[] { 1, 2, 3, 4, 5, 6 }, mm.ConvertMatrixToVector(mm.ConvertDoubleToInt(A)));
            // For A this returns the first row only.
            Assert.Equal(new double[] { 1, 2, 3 }, mm.ConvertRowMatrixToVector(A));
            Assert.Equal(new double[,] { { 1 }, { 2 } }, mm.ConvertVectorNtoMatNx1(new double[] { 1, 2 }));
            Assert.Equal(new double[,] { { 1, 2 } }, mm.ConvertVectorNtoMat1xN(new double[] { 1, 2 }));
            Assert.Equal(new int[,] { { 1, 2 } }, mm.ConvertVectorNtoMat1xN(new int[] { 1, 2 }));
            // Each value goes to the nearest integer: 2.4 to 2, 3.5 to 4 and -2.6 to -3.
            Assert.Equal(new int[,] { { 2, 4, -3 } }, mm.ConvertDoubleToInt(new double[,] { { 2.4, 3.5, -2.6 } }));
            Assert.Equal(new double[,] { { 2, 4 } }, mm.ConvertIntToDouble(new int[,] { { 2, 4 } }));
            Assert.Equal(new double[] { 1, 2, 7 }, mm.AppendVector(new double[] { 1, 2 }, 7));

            Assert.Equal(new double[,] { { 1, 0 }, { 0, 1 } }, mm.CreateEyeMatrix(2));
            Assert.Equal(new double[,] { { 5, 0 }, { 0, 5 } }, mm.CreateDiagonalMatrix(5, 2));
            // The diagonal comes back as a column.
            Assert.Equal(new double[,] { { 1 }, { 5 } }, mm.ExtractDiagonalFromSquareMatrix(new double[,] { { 1, 2 }, { 4, 5 } }));
            Assert.Equal(new double[,] { { 1, 1, 1 }, { 1, 1, 1 } }, mm.Ones(2, 3));
            Assert.Equal(mm.Ones(2, 3), mm.GenerateOnesMatrix(2, 3));
            Assert.Equal(new double[2, 3], mm.CreatZerosMatrix(2, 3));
            Assert.Equal(new double[,] { { 2.5 }, { 2.5 } }, mm.Create_Col_Matrix_OneVal(2, 2.5));
            Assert.Equal(new double[,] { { 3 }, { 3 } }, mm.Create_Col_Matrix_OneVal(2, 3));
            Assert.Equal(new int[,] { { 3 }, { 3 } }, mm.Create_Col_Matrix_OneVal_Int(2, 3));
        }

        [Fact]
        public void Random_Generation()
        {
            // The sample has 10000 values with mean 3 and std 2. The margin of 0.1 is five
            // standard errors of the mean (2 / sqrt(10000) = 0.02).
            double[,] G = mm.GenerateStandardGaussianRandMatrix(200, 50, 3, 2);
            Assert.InRange(mm.ComputeVectorMean(mm.ConvertMatrixToVector(G)), 2.9, 3.1);
            Assert.InRange(mm.ComputeVectorStd(mm.ConvertMatrixToVector(G)), 1.9, 2.1);

            Assert.All(mm.ConvertMatrixToVector(mm.GenerateRandMatrix(20, 20)), v => Assert.InRange(v, 0, 1));
            Assert.All(mm.ConvertMatrixToVector(mm.CreateRandomMatrix(20, 20, 5, 10)), v => Assert.InRange(v, 5, 10));
            // Each row takes its own length from the array of lengths.
            double[][] J = mm.CreateRandomJaggedMatrix(3, new[] { 1, 2, 400 }, 5, 10);
            Assert.Equal(new[] { 1, 2, 400 }, J.Select(Row => Row.Length));
            Assert.All(J.SelectMany(Row => Row), v => Assert.InRange(v, 5, 10));
            //Upper bound excluded
            Assert.Equal(new[] { 2, 3, 4 }, mm.ConvertMatrixToVector(mm.CreateRandomIntMatrix(20, 20, 2, 5)).Distinct().OrderBy(v => v));

            // Sorted, a permutation of 30 is exactly 0 to 29.
            Assert.Equal(Enumerable.Range(0, 30), mm.RandPerm(30).OrderBy(v => v));
            Assert.Equal(Enumerable.Range(0, 30), mm.RandPermV2(30).OrderBy(v => v));
        }

        [Fact]
        public void Statistics_And_Ordering()
        {
            // A sums to 21, with row sums 6 and 15 and column sums 5, 7 and 9.
            Assert.Equal(21, mm.SumMatrixElement(A));
            Assert.Equal(21, mm.SumMatrixElement(mm.ConvertDoubleToInt(A)));
            Assert.Equal(6, mm.SumVectorElement(new double[] { 1, 2, 3 }));
            Assert.Equal(new double[,] { { 5, 7, 9 } }, mm.SumMatrixColumn(A));
            Assert.Equal(new double[,] { { 6 }, { 15 } }, mm.Sum_Row_Matrix(A));
            Assert.Equal(new double[,] { { 1, 2 } }, mm.AbsMatrix(new double[,] { { -1, 2 } }));
            Assert.Equal(new double[] { 2, 3 }, mm.RoundingDoubleVector(new double[] { 2.4, 2.6 }));

            // With an odd count the middle value after sorting is taken. With an even count the
            // two middle values are averaged: (2 + 3) / 2 = 2.5.
            Assert.Equal(2, mm.MedianOfVector(new double[] { 3, 1, 2 }));
            Assert.Equal(2.5, mm.MedianOfVector(new double[] { 4, 1, 3, 2 }));
            Assert.Equal(3, mm.MedianOfVector(new int[] { 5, 1, 3 }));
            Assert.Equal(6, mm.FindMaxMatrix(A));
            Assert.Equal(1, mm.FindMinMatrix(A));
            Assert.Equal(6, mm.FindMaxMatrix(mm.ConvertDoubleToInt(A)));
            Assert.Equal(1, mm.FindMinMatrix(mm.ConvertDoubleToInt(A)));
            Assert.Equal(-1, mm.FindMinVector(new double[] { 2, -1, 5 }));
            Assert.Equal(5, mm.FindMaxVector(new double[] { 2, -1, 5 }));
            // The maxima and minima per column come back as a 1 x n row.
            Assert.Equal(new double[,] { { 4, 6 } }, mm.FindMaxColumnsOfMatrix(new double[,] { { 1, 6 }, { 4, 2 } }));
            Assert.Equal(new double[,] { { 1, 2 } }, mm.FindMinColumnsOfMatrix(new double[,] { { 1, 6 }, { 4, 2 } }));

            double[] V = { 3, 1, 2 };
            // Sort returns a sorted array and leaves V in its old order.
            Assert.Equal(new double[] { 1, 2, 3 }, mm.Sort(V));
            Assert.Equal(new double[] { 3, 1, 2 }, V);
            Assert.Equal(new int[] { 1, 2, 3 }, mm.Sort(new int[] { 3, 1, 2 }));
            int[] Idx = { 0, 1, 2 };
            // BubbleSort sorts in place and moves Idx with the values, so Idx ends as 1, 2, 0: the
            // old positions of 1, 2 and 3.
            mm.BubbleSort(ref V, ref Idx);
            Assert.Equal(new double[] { 1, 2, 3 }, V);
            Assert.Equal(new int[] { 1, 2, 0 }, Idx);
            double[,] M = { { 3 }, { 1 }, { 2 } };
            Idx = new int[] { 0, 1, 2 };
            // The matrix overload sorts a one-column matrix in the same way.
            mm.BubbleSort(ref M, ref Idx);
            Assert.Equal(new double[,] { { 1 }, { 2 }, { 3 } }, M);
            Assert.Equal(new int[] { 1, 2, 0 }, Idx);

            // Five intervals of (100 - 0) / 5 = 20 give six points, from start to end.
            Assert.Equal(new List<int> { 0, 20, 40, 60, 80, 100 }, mm.Linspace(0, 100, 5));
            Assert.Equal(new List<int> { 0, 1, 2, 3, 4, 5 }, mm.Linspace(0, 5, 10));
            // Four intervals of 0.25 give five points.
            Assert.Equal(new List<double> { 0, 0.25, 0.5, 0.75, 1 }, mm.Linspace(0.0, 1.0, 4));
            List<double> Tenths = mm.Linspace(0.0, 1.0, 10);
            // Ten intervals give 11 points. Tenths[9] is compared to 12 places, while the last
            // point must equal 1 exactly.
            Assert.Equal(11, Tenths.Count);
            Assert.Equal(0.9, Tenths[9], 12);
            Assert.Equal(1, Tenths[10]);
            // With one argument the index runs from 0 to n - 1. With two arguments it runs from
            // the first to the second, both included.
            Assert.Equal(new[] { 0, 1, 2 }, mm.CreateIndexVector(3));
            Assert.Equal(new[] { 2, 3, 4, 5 }, mm.CreateIndexVector(2, 5));
            Assert.Equal(new[] { 0, 1, 2 }, mm.OrderList(3));
        }

        [Fact]
        public void Printing_To_The_Console()
        {
            // Everything the calls print is captured and compared as one text.
            string Text = Helpers.Printed(() =>
            {
                mm.PrintMatrix("A", A);
                mm.PrintMatrix("I", new int[,] { { 7 } });
                mm.PrintMatrix("B", new byte[,] { { 8, 9 } });
                mm.PrintVector("v", new int[] { 1, 2 });
                mm.PrintVector("w", new double[] { 0.5 });
                mm.PrintList(new List<double> { 1.5, 2 });
                mm.PrintList(new List<int> { 4 });
                mm.PrintList(new List<int[,]> { new int[,] { { 5 } } });
                mm.PrintVar("d", 0.5);
                mm.PrintVar("n", 3);
                mm.PrintVar("b", (byte)4);
                mm.PrintJaggedMatix("J", new double[][] { new double[] { 1 }, new double[] { 2, 3 } });
                mm.DisplayMatrixSize("A", A);
            });
            // Each matrix row ends with a space, and vectors print one value per line. Lists print
            // x[i] = value, or element i = followed by the matrix for a list of matrices. PrintVar
            // ends with a full stop, and the empty last entry stands for the final newline.
            string[] Expected = { "A = ", "1 2 3 ", "4 5 6 ", "I = ", "7 ", "B = ", "8 9 ", "v = ", "1", "2", "w = ", "0.5",
                "x[0] = 1.5", "x[1] = 2", "x[0] = 4", "element 0 = ", "5 ", "d = 0.5.", "n = 3.", "b = 4.",
                "J = ", "1 ", "2 3 ", "Size of A = [2 x 3]", "" };
            Assert.Equal(string.Join(Environment.NewLine, Expected), Text);
        }
    }
}
