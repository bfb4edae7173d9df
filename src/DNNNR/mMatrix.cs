/*
 * Gathers numeric helpers for rectangular double[,] and int[,] arrays, jagged double[][] arrays
 * and plain vectors. They cover filled, identity and random matrices, element-wise arithmetic,
 * products and transposes, column statistics, normalization and its reversal, sorting,
 * permutations, CSV input and output, and console printing. The class holds no fields, so each
 * method works only on its arguments. Methods that build on others, such as normalization,
 * pseudo-inverses and multi-row extraction, call them on this instance or on a fresh mMatrix.
 * Inversion runs from MatrixInverse through jagged conversion to a pivoted LU decomposition,
 * per-column triangular solves and zeroing of NaN or infinite entries. Per-column statistics come
 * back as 1×C row matrices that the normalization methods index as [0, j].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DNNNR
{
    class mMatrix
    {
        /// <summary>
        /// Prints the two dimensions of X with the given label, rows first; a 3×2 array named W
        /// prints "Size of W = [3 x 2]".
        /// </summary>
        public  void DisplayMatrixSize(string MatrixName, double[,] X)
        {
            int num_row = X.GetLength(0);
            int num_column = X.GetLength(1);
            Console.WriteLine("Size of " + MatrixName + " = [{0} x {1}]", num_row, num_column);
        }
        /// <summary>
        /// Min-max scales each column to the range 0 to 1, using that column's own minimum and
        /// maximum. Both come from FindMinColumnsOfMatrix and FindMaxColumnsOfMatrix as 1×C rows.
        /// For a column holding 2, 4 and 6, the min is 2 and the max is 6, so 4 becomes (4 − 2) /
        /// (6 − 2) = 0.5. The returned matrix does not carry the min and max. A caller that will
        /// undo the scaling with Reconvert_ZeroOneNormalization must compute them from the same
        /// data.
        /// </summary>
        public double[,] ZeroOneNormalization(double[,] X)
        {
            mMatrix M1 = new mMatrix();
            double[,] U_val = M1.FindMaxColumnsOfMatrix(X);
            double[,] L_val = M1.FindMinColumnsOfMatrix(X);
            int num_row = X.GetLength(0);
            int num_column = X.GetLength(1);
            double[,] Y = new double[num_row, num_column];

            for (int i = 0; i < num_row; i++)
            {
                for (int j = 0; j < num_column; j++)
                {
                    // A constant column has its max equal to its min; it maps to 0 here instead of
                    // dividing by zero.
                    Y[i, j] = U_val[0, j] == L_val[0, j] ? 0 : (X[i, j] - L_val[0, j]) / (U_val[0, j] - L_val[0, j]);
                }
            }
            return Y;
        }
        /// <summary>
        /// Inverts the min-max scaling column by column with Xn·(max − min) + min, where MaxX and
        /// MinX are 1×C rows indexed [0, j]. With min 2 and max 6, the value 0.5 maps back to 0.5·4
        /// + 2 = 4. A column that was constant was scaled to 0 and returns to its min, which equals
        /// its original value.
        /// </summary>
        public double[,] Reconvert_ZeroOneNormalization(double[,] Xn, double[,] MaxX, double[,] MinX)
        {
            int Num_rows = Xn.GetLength(0);
            int Num_cols = Xn.GetLength(1);
            double[,] Y = new double[Num_rows, Num_cols];
            for (int i = 0; i < Num_rows; i++)
            {
                for (int j = 0; j < Num_cols; j++)
                {
                    Y[i, j] = Xn[i, j] * (MaxX[0, j] - MinX[0, j]) + MinX[0, j];
                }
            }
            return Y;
        }
        /// <summary>
        /// Copies element by element into a new array, so later writes to either array do not
        /// affect the other.
        /// </summary>
        public int[] CopyVectorValue(int[] X)
        {
            int Num = X.Length;
            int[] X_out = new int[Num];
            for (int i = 0; i < Num; i++)
            {
                X_out[i] = X[i];
            }
            return X_out;
        }
        /// <summary>
        /// Same element copy for double vectors.
        /// </summary>
        public double[] CopyVectorValue(double[] X)
        {
            int Num = X.Length;
            double[] X_out = new double[Num];
            for (int i = 0; i < Num; i++)
            {
                X_out[i] = X[i];
            }
            return X_out;
        }

        /// <summary>
        /// Takes the square root of the sum of every squared entry (the Frobenius norm). For the
        /// 1×2 matrix [3 4] the sum is 9 + 16 = 25 and the result is 5; an empty matrix gives 0.
        /// </summary>
        public double MatrixNorm(double [,] W)
        {
            mMatrix M1 = new mMatrix();
            var size = M1.Size(W);
            var rows = size.Item1;
            var cols = size.Item2;
            double sumi = 0;
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    sumi = sumi + (W[i, j] * W[i, j]);
                }
            }
            return Math.Sqrt(sumi);
        }

        /// <summary>
        /// Returns the dimensions as a named tuple, rows first; MatrixNorm reads them through Item1
        /// and Item2.
        /// </summary>
        public (int row, int col) Size(double[,] X)
        {
            int Row = X.GetLength(0);
            int Col = X.GetLength(1);
            return (Row, Col);
        }
        /// <summary>
        /// Reads x as binary digits, most significant first, giving x[i] the weight 2^(Nx − i − 1).
        /// It then divides by 10^DecimalNum to place a decimal point. For x = {1, 0, 1} and
        /// DecimalNum = 1, the sum is 4 + 0 + 1 = 5 and the result is 0.5. Entries other than 0 and
        /// 1 are weighted the same way, and an empty x gives 0.
        /// </summary>
        public double ConvertBinaryVectorToDecimal( byte[] x, double DecimalNum)
        {
            int Nx = x.Length;
            double DecimalNum_ = 0;
            for (int i = 0; i < Nx; i++)
            {
                DecimalNum_ = DecimalNum_ + (x[i] * (Math.Pow(2, (Nx - i - 1))));
            }
            return DecimalNum_ / (Math.Pow(10, DecimalNum));
        }

        /// <summary>
        /// Fills a dim0×dim1 matrix with normal draws of the given mean and stdDev. One Random is
        /// created here and passed to every GenerateGaussianRand call, so all entries come from a
        /// single generator sequence.
        /// </summary>
        public double [,] GenerateStandardGaussianRandMatrix(int dim0, int dim1,double mean, double stdDev)
        {
            double[,] Matrix = new double[dim0, dim1];
            Random Rand = new Random();
            for (int i = 0; i < dim0; i++)
            {
                for (int j = 0; j < dim1; j++)
                {
                    Matrix[i, j] = GenerateGaussianRand(mean, stdDev, Rand);
                }
            }
            return Matrix;
        }

        /// <summary>
        /// Entries are uniform in [0, 1), the range of Random.NextDouble; CreateRandomMatrix gives
        /// a chosen range instead.
        /// </summary>
        public double [,] GenerateRandMatrix(int dim0, int dim1)
        {
            Random Rand = new Random();
            double[,] Matrix = new double[dim0, dim1];
            for (int i = 0; i < dim0; i++)
            {
                for (int j = 0; j < dim1; j++)
                {
                    Matrix[i, j] = Rand.NextDouble();
                }
            }
            return Matrix;
        }
        /// <summary>
        /// Gives the same result as Ones: every entry set to 1.
        /// </summary>
        public double[,] GenerateOnesMatrix(int dim0, int dim1)
        {
            double[,] M = new double[dim0, dim1];
            for (int i = 0; i < dim0; i++)
            {
                for (int j = 0; j < dim1; j++)
                {
                    M[i, j] = 1;
                }
            }
            return M;
        }

        /// <summary>
        /// Builds the S×S identity; new double arrays start at zero, so only the diagonal needs
        /// writing.
        /// </summary>
        public double[,] CreateEyeMatrix(int S)
        {
            double[,] X = new double[S, S];
            for (int i = 0; i < S; i++)
            {
                for (int j = 0; j < S; j++)
                {
                    if (i == j)
                    {
                        X[i, j] = 1;
                    }
                }
            }
            return X;
        }
        /// <summary>
        /// Builds an NumRow×1 column with every entry equal to Val. The int overload below stores
        /// the same value converted to double, and Create_Col_Matrix_OneVal_Int keeps int storage.
        /// </summary>
        public double[,] Create_Col_Matrix_OneVal(int NumRow, double Val)
        {
            double[,] Mat_Out = new double[NumRow, 1];
            for (int c = 0; c < NumRow; c++)
            {
                Mat_Out[c, 0] = Val;
            }
            return Mat_Out;
        }

        public double[,] Create_Col_Matrix_OneVal(int NumRow, int Val)
        {
            double[,] Mat_Out = new double[NumRow, 1];
            for (int c = 0; c < NumRow; c++)
            {
                Mat_Out[c, 0] = Val;
            }
            return Mat_Out;
        }

        public int[,] Create_Col_Matrix_OneVal_Int(int NumRow, int Val)
        {
            int[,] Mat_Out = new int[NumRow, 1];
            for (int c = 0; c < NumRow; c++)
            {
                Mat_Out[c, 0] = Val;
            }
            return Mat_Out;
        }
        /// <summary>
        /// Computes the population standard deviation: squared deviations from ComputeVectorMean
        /// are divided by the count n, not n − 1 as in StdMatrixColumn. For {1, 3} the mean is 2,
        /// the squared deviations sum to 2, 2 / 2 = 1, and the result is 1.
        /// </summary>
        public double ComputeVectorStd(double[] X)
        {
            double mean = ComputeVectorMean(X);
            double vsum = 0;
            for (int i = 0; i < X.Length; i++)
            {
                vsum = vsum + ((X[i] - mean) * (X[i] - mean));
            }
            return Math.Sqrt(vsum / (X.Length));
        }
        /// <summary>
        /// Uses the same procedure as RandPerm, giving a random ordering of the indices 0 to Nd −
        /// 1; see RandPerm for how the random keys are sorted.
        /// </summary>
        public int[] RandPermV2(int Nd)
        {
            Random Rand = new Random();
            double[] V1 = new double[Nd];
            for (int i = 0; i < V1.Length; i++)
            {
                V1[i] = Rand.NextDouble();
            }
            int[] Z = new int[Nd];
            for (int i = 0; i < V1.Length; i++)
            {
                Z[i] = i;
            }
            for (int i = 0; i < V1.Length; i++)
            {
                for (int j = i; j < V1.Length; j++)
                {
                    if (V1[j] < V1[i])
                    {
                        double t = V1[i];
                        double A = V1[j];
                        V1[j] = t;
                        V1[i] = A;

                        int Nx = Z[i];
                        int Ny = Z[j];
                        Z[i] = Ny;
                        Z[j] = Nx;

                    }
                }
            }

            return Z;
        }

        /// <summary>
        /// Produces integer points from LB toward UB. The step D is (UB − LB) / IntervalNumber in
        /// integer division, raised to at least 1, and UB is always appended last. For LB = 0, UB =
        /// 10 and IntervalNumber = 3, D is 3 and the loop adds 0, 3 and 6, giving [0, 3, 6, 10].
        /// When UB is not above LB, the result is just [UB]. An IntervalNumber of 0 makes the
        /// integer division throw.
        /// </summary>
        public List<int> Linspace(int LB, int UB, int IntervalNumber)
        {
            var List_Out = new List<int>();
            int D = Math.Max(1, (UB - LB) / IntervalNumber);
            // Only points at least D below UB pass this test, so the appended UB is never closer
            // than one step to the point before it. The Count test caps the loop at IntervalNumber
            // points.
            for (int i = LB; i < UB - D + 1 && List_Out.Count < IntervalNumber; i = i + D)
            {
                List_Out.Add(i);
            }
            List_Out.Add(UB);
            return List_Out;
        }
        /// <summary>
        /// Produces evenly spaced doubles from LB to UB with step (UB − LB) / IntervalNumber,
        /// usually IntervalNumber + 1 values. For 0, 1 and 4 the step is 0.25 and the result is [0,
        /// 0.25, 0.5, 0.75, 1].
        /// </summary>
        public List<double> Linspace(double LB, double UB, int IntervalNumber)
        {
            var List_Out = new List<double>();
            double D = (UB - LB) / IntervalNumber;
            // Stopping half a step below UB leaves room for rounding drift in the repeated
            // additions. A sum that lands just under UB is then not added in front of the exact UB
            // appended after the loop.
            for (double i = LB; i < UB - D / 2; i = i + D)
            {
                List_Out.Add(i);
            }
            List_Out.Add(UB);
            return List_Out;
        }

        /// <summary>
        /// Returns 0, 1, …, D − 1, the same as CreateIndexVector(D).
        /// </summary>
        public int[] OrderList(int D)
        {
            int[] Idx = new int[D];
            for (int i = 0; i < D; i++)
            {
                Idx[i] = i;
            }
            return Idx;
        }
        /// <summary>
        /// Packs the row and column counts into a 1×2 double matrix, [rows cols].
        /// </summary>
        public double[,] GetMatrixSize(double[,] X)
        {
            double[,] X1 = {{X.GetLength(0),X.GetLength(1)} };
            return X1;
        }
        public double[,] GetMatrixSize(int[,] X)
        {
            double[,] X1 = { { X.GetLength(0), X.GetLength(1) } };
            return X1;
        }
        /// <summary>
        /// Standardizes each column to zero mean and unit standard deviation, using
        /// MeanMatrixColumn and StdMatrixColumn (which divides by n − 1). For a column 1, 2, 3 the
        /// mean is 2 and the standard deviation is 1, so the values become −1, 0 and 1. The
        /// statistics are not returned; ZScoreNormalization_MeanStd and ZScoreRemappingMatrix need
        /// them computed separately.
        /// </summary>
        public double[,] ZScoreNormalization(double[,] Data)
        {
            int r = Data.GetLength(0);
            int c = Data.GetLength(1);

            double[,] Mean = MeanMatrixColumn(Data);
            double[,] Std = StdMatrixColumn(Data);

            double[,] DataZ = new double[r, c];
            for (int i = 0; i < r; i++)
            {
                for (int j = 0; j < c; j++)
                {
                    // A column with zero spread holds only its mean value, so it is mapped to 0
                    // rather than divided by zero.
                    DataZ[i, j] = Std[0, j] == 0 ? 0 : (Data[i, j] - Mean[0, j]) / Std[0, j];
                }
            }

            return DataZ;
        }
        /// <summary>
        /// Standardizes Data with statistics the caller supplies as 1×C rows, such as ones taken
        /// from another data set, so several matrices can share one scaling. A zero entry in StdD
        /// maps its whole column to 0.
        /// </summary>
        public double[,] ZScoreNormalization_MeanStd(double[,] Data, double[,] MeanD, double[,] StdD)
        {
            int r = Data.GetLength(0);
            int c = Data.GetLength(1);

            double[,] DataZ = new double[r, c];
            for (int i = 0; i < r; i++)
            {
                for (int j = 0; j < c; j++)
                {
                    DataZ[i, j] = StdD[0, j] == 0 ? 0 : (Data[i, j] - MeanD[0, j]) / StdD[0, j];
                }
            }

            return DataZ;
        }
        /// <summary>
        /// Undoes standardization for a single column. Only column 0 of Yz is read, and each value
        /// becomes z·StdT + MeanT in an N×1 result. With MeanT 10 and StdT 2, a z of −1 becomes 8.
        /// </summary>
        public double[,] ZScoreRemapping(double[,] Yz, double MeanT, double StdT)
        {
            int Nr = Yz.GetLength(0);
            double[,] Y_out = new double[Nr, 1];
            for (int i = 0; i < Nr; i++)
            {
                Y_out[i, 0] = (Yz[i, 0] * StdT) + MeanT;
            }

            return Y_out;
        }
        /// <summary>
        /// Undoes ZScoreNormalization_MeanStd column by column: each entry becomes z·StdD[0, j] +
        /// MeanD[0, j]. Columns that were mapped to 0 because their StdD was zero come back as
        /// their mean.
        /// </summary>
        public double[,] ZScoreRemappingMatrix(double[,] DataZ, double[,] MeanD, double[,] StdD)
        {
            int r = DataZ.GetLength(0);
            int c = DataZ.GetLength(1);
            double[,] DataOut = new double[r, c];
            for (int i = 0; i < r; i++)
            {
                for (int j = 0; j < c; j++)
                {
                    DataOut[i, j] = (DataZ[i, j] * StdD[0, j] )+ MeanD[0, j];
                }
            }

            return DataOut;
        }
        /// <summary>
        /// Computes the left pseudo-inverse (XᵀX)⁻¹Xᵀ of an m×n matrix X, sized n×m. When the
        /// columns of X are independent, this result times X is the n×n identity. Multiplying it by
        /// a target column gives the least-squares coefficients for that column. For a singular
        /// XᵀX, MatrixInverse zeroes NaN and infinite entries rather than throwing.
        /// </summary>
        public double[,] PseudoInverse_IndependentColumns(double[,] X)
        {
            mMatrix M1 = new mMatrix();
            double[,] MT = M1.TransposeMatrix(X);
            double[,] MTM = M1.MultiplyMatrix(MT, X);
            double[,] INV = M1.MatrixInverse(MTM);
            double[,] PInv = M1.MultiplyMatrix(INV, MT);
            return PInv;
        }
        /// <summary>
        /// Computes the right pseudo-inverse Xᵀ(XXᵀ)⁻¹. Here the variable MTM holds X·Xᵀ, an m×m
        /// matrix, and X times the n×m result is the m×m identity when the rows of X are
        /// independent.
        /// </summary>
        public double[,] PseudoInverse_IndependentRows(double[,] X)
        {
            mMatrix M1 = new mMatrix();
            double[,] MT = M1.TransposeMatrix(X);
            double[,] MTM = M1.MultiplyMatrix(X, MT);
            double[,] INV = M1.MatrixInverse(MTM);
            double[,] PInv = M1.MultiplyMatrix(MT, INV);
            return PInv;
        }



        /// <summary>
        /// Applies the Box–Muller transform: two uniform draws u1 and u2 become one standard normal
        /// value sqrt(−2 ln u1)·sin(2π u2), which is then scaled by stdDev and shifted by mean. The
        /// caller supplies the Random so a batch of draws can share one generator, as
        /// GenerateStandardGaussianRandMatrix does.
        /// </summary>
        public double GenerateGaussianRand(double mean, double stdDev, Random rand)
        {
            // Subtracting from 1 moves NextDouble's [0, 1) range away from 0, so Math.Log below
            // never receives 0.
            double u1 = 1.0 - rand.NextDouble(); //uniform(0,1] random doubles
            double u2 = 1.0 - rand.NextDouble();
            double randStdNormal = Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Sin(2.0 * Math.PI * u2); //random normal(0,1)
            return mean + stdDev * randStdNormal; //random normal(mean,stdDev^2)
        }

        /// <summary>
        /// Sorts x in place into ascending order and applies each swap to idx as well. If idx
        /// starts as 0, 1, 2, …, it ends up recording where each sorted value came from. Passes
        /// repeat until one makes no swap. Swaps happen only on a strict greater-than, so equal
        /// values keep their relative order. idx must be at least as long as x.
        /// </summary>
        public void BubbleSort(ref double[] x, ref int[] idx)
        {

            bool swapped;
            do
            {
                swapped = false;
                for (int i = 0; i < x.Length - 1; i++)
                {
                    if (x[i] > x[i + 1])
                    {
                        double temp = x[i];
                        x[i] = x[i + 1];
                        x[i + 1] = temp;

                        int idx_tmp = idx[i];
                        idx[i] = idx[i + 1];
                        idx[i + 1] = idx_tmp;

                        swapped = true;
                    }
                }
            } while (swapped);
        }


        /// <summary>
        /// Sorts the first column of an N×1 column matrix in place, swapping idx alongside. The
        /// loop bound is x.Length, the total element count, which equals N for such a column.
        /// </summary>
        public void BubbleSort(ref double [,] x, ref int[] idx)
        {

            bool swapped;
            do
            {
                swapped = false;
                for (int i = 0; i < x.Length - 1; i++)
                {
                    if (x[i,0] > x[i + 1,0])
                    {
                        double temp = x[i,0];
                        x[i,0] = x[i + 1,0];
                        x[i + 1,0] = temp;

                        int idx_tmp = idx[i];
                        idx[i] = idx[i + 1];
                        idx[i + 1] = idx_tmp;

                        swapped = true;
                    }
                }
            } while (swapped);
        }

        /// <summary>
        /// Returns a plain running sum; an empty vector gives 0.
        /// </summary>
        public double SumVectorElement(double [] X)
        {
            double sum = 0;
            for (int i = 0; i < X.Length; i++)
            {
                sum = sum + X[i];
            }
            return sum;
        }
        /// <summary>
        /// Rounds each element to a whole number but keeps double storage. Math.Round with no mode
        /// rounds halves to the even neighbour, so 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        public double[] RoundingDoubleVector(double[] X)
        {
            int NumRow = X.Length;
            double[] X_round = new double[NumRow];
            for (int i = 0; i < NumRow; i++)
            {
                X_round[i] = Math.Round(X[i], 0);
            }
            return X_round;
        }

        /// <summary>
        /// Returns row 0 of the matrix as a vector; any further rows are ignored.
        /// </summary>
        public double[] ConvertRowMatrixToVector(double [,] Matrix_X)
        {
            int n = Matrix_X.GetLength(1);
            double[] X_Vec = new double[n];
            for (int i = 0; i < n; i++)
            {
                X_Vec[i] = Matrix_X[0, i];
            }
            return X_Vec;
        }
        /// <summary>
        /// Random.Next excludes its upper bound, so entries fall in LB to UB − 1. Next throws if LB
        /// is greater than UB.
        /// </summary>
        public int[,] CreateRandomIntMatrix(int H, int W, int LB, int UB)
        {
            int[,] X = new int[H, W];
            Random Rand = new Random();
            for (int i = 0; i < H; i++)
            {
                for (int j = 0; j < W; j++)
                {
                    X[i, j] = Rand.Next(LB, UB);
                }
            }
            return X;
        }
        /// <summary>
        /// Turns a length-N vector into an N×1 column matrix; ConvertVectorNtoMat1xN below gives
        /// the 1×N row form.
        /// </summary>
        public double[,] ConvertVectorNtoMatNx1(double[] X)
        {
            int num_row = X.Length;
            double[,] X_Mat = new double[num_row, 1];
            for (int i = 0; i < num_row; i++)
            {
                X_Mat[i, 0] = X[i];
            }
            return X_Mat;
        }
        public double[,] ConvertVectorNtoMat1xN(double[] X)
        {
            int num_row = X.Length;
            double[,] X_Mat = new double[1, num_row];
            for (int i = 0; i < num_row; i++)
            {
                X_Mat[0, i] = X[i];
            }
            return X_Mat;
        }
        public int[,] ConvertVectorNtoMat1xN(int[] X)
        {
            int num_row = X.Length;
            int[,] X_Mat = new int[1, num_row];
            for (int i = 0; i < num_row; i++)
            {
                X_Mat[0, i] = X[i];
            }
            return X_Mat;
        }
        /// <summary>
        /// Adds every entry; despite their names, width holds the row count and height the column
        /// count.
        /// </summary>
        public double SumMatrixElement(double [,] X)
        {
            double sum_total = 0;
            int width = X.GetLength(0);
            int height = X.GetLength(1);
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    sum_total = sum_total + X[i,j];
                }
            }
            return sum_total;
        }
        /// <summary>
        /// Integer counterpart of the double sum above.
        /// </summary>
        public int SumMatrixElement(int[,] X)
        {
            int sum_total = 0;
            int width = X.GetLength(0);
            int height = X.GetLength(1);
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    sum_total = sum_total + X[i, j];
                }
            }
            return sum_total;
        }
        /// <summary>
        /// Prints the label, then one element per line.
        /// </summary>
        public void PrintVector(string name, int[] X)
        {
            Console.WriteLine(name + " = ");
            for(int i = 0; i < X.Length; i++)
            {
                Console.WriteLine(X[i]);
            }
        }
        public void PrintVector(string name, double[] X)
        {
            Console.WriteLine(name + " = ");
            for (int i = 0; i < X.Length; i++)
            {
                Console.WriteLine(X[i]);
            }
        }

        //This Function Convert Int to Double Matrix
        public double[,] ConvertIntToDouble(int[,] X)
        {
            // Every int is exactly representable as a double, so this conversion loses nothing.
            int num_row = X.GetLength(0);
            int num_col = X.GetLength(1);
            double[,] X_out = new double[num_row, num_col];
            for (int i = 0; i < num_row; i++)
            {
                for (int j = 0; j < num_col; j++)
                {
                    X_out[i, j] = Convert.ToDouble(X[i, j]);
                }
            }
            return X_out;
        }
        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer, with halves going to the even neighbour,
        /// so 2.5 becomes 2 and 2.6 becomes 3. It throws OverflowException for values outside the
        /// int range.
        /// </summary>
        public int[,] ConvertDoubleToInt(double[,] X)
        {
            int num_row = X.GetLength(0);
            int num_col = X.GetLength(1);
            int[,] X_out = new int[num_row, num_col];
            for (int i = 0; i < num_row; i++)
            {
                for (int j = 0; j < num_col; j++)
                {
                    X_out[i, j] = Convert.ToInt32(X[i, j]);
                }

            }
            return X_out;
        }

        //This Function Find Mean of 1 vector X
        public double ComputeVectorMean(double[] X)
        {
            // An empty vector gives 0 / 0, which is NaN for doubles.
            double vsum = 0;
            for (int i = 0; i < X.Length; i++)
            {
                vsum = vsum + X[i];
            }
            return vsum / X.Length;
        }
        //This Function Find Mean of 1 vector X
        public int ComputeVectorMean(int[] X)
        {
            // The sum and the division are both integer, so the mean is truncated toward zero: {1,
            // 2} gives 3 / 2 = 1. An empty array throws DivideByZeroException.
            int vsum = 0;
            for (int i = 0; i < X.Length; i++)
            {
                vsum = vsum + X[i];
            }
            return vsum / X.Length;
        }
        public int FindMaxMatrix(int[,] X)
        {
            // Starting from X[0, 0] means an empty matrix throws IndexOutOfRangeException rather
            // than returning a default.
            int Val = X[0, 0];
            for (int i = 0; i < X.GetLength(0); i++)
            {
                for (int j = 0; j < X.GetLength(1); j++)
                {
                    if (X[i, j] > Val)
                    {
                        Val = X[i, j];
                    }
                }
            }
            return Val;
        }
        //This Function Find Min of 1 matrix
        public int FindMinMatrix(int[,] X)
        {

            // Seeded from X[0, 0] like FindMaxMatrix, so the matrix must have at least one entry.
            int Val = X[0, 0];
            for (int n = 0; n < X.GetLength(0); n++)
            {
                for (int m = 0; m < X.GetLength(1); m++)
                {
                    if (X[n, m] < Val)
                    {
                        Val = X[n, m];
                    }
                }
            }
            return Val;
        }



        //This Function Append 2 Matrix
        public int[,] Append_Two_Matrix_Yaxis(int[,] X, int[,] Y)
        {
            // Stacks Y below X. The output takes X's column count, so extra columns in Y are
            // dropped and a Y with fewer columns causes an index error. The two tests in the loop
            // pick the source by whether row i lies in X's block or Y's block.
            int Num_rows_X = X.GetLength(0);
            int Num_cols_X = X.GetLength(1);
            int Num_rows_Y = Y.GetLength(0);
            int Num_cols_Y = Y.GetLength(1);
            int[,] Out_Mat = new int[Num_rows_X + Num_rows_Y, Num_cols_X];

            for (int i = 0; i < Out_Mat.GetLength(0); i++)
            {
                for (int j = 0; j < Out_Mat.GetLength(1); j++)
                {
                    if (i < Num_rows_X && j < Num_cols_X) { Out_Mat[i, j] = X[i, j]; }
                    if (i >= Num_rows_X && j < Num_cols_X) { Out_Mat[i, j] = Y[i - Num_rows_X, j]; }
                }
            }
            return Out_Mat;
        }


        //This Function Append 2 Matrix
        public double[,] Append_Two_Matrix_Yaxis(double[,] X, double[,] Y)
        {
            // Double version of the vertical stack above; ExtractMultipleRows grows its result
            // through this call, one row at a time.
            int Num_rows_X = X.GetLength(0);
            int Num_cols_X = X.GetLength(1);
            int Num_rows_Y = Y.GetLength(0);
            int Num_cols_Y = Y.GetLength(1);
            double[,] Out_Mat = new double[Num_rows_X + Num_rows_Y, Num_cols_X];

            for (int i = 0; i < Out_Mat.GetLength(0); i++)
            {
                for (int j = 0; j < Out_Mat.GetLength(1); j++)
                {
                    if (i < Num_rows_X && j < Num_cols_X) { Out_Mat[i, j] = X[i, j]; }
                    if (i >= Num_rows_X && j < Num_cols_X) { Out_Mat[i, j] = Y[i - Num_rows_X, j]; }
                }
            }
            return Out_Mat;
        }

        //This Function Append 2 Matrix
        public double[,] Append_Two_Matrix_Xaxis(double[,] X, double[,] Y)
        {
            // Places Y to the right of X. The output keeps X's row count, so extra rows of Y are
            // dropped and a Y with fewer rows causes an index error. Columns from Num_cols_X
            // onward read Y at column j − Num_cols_X.
            int Num_rows_X = X.GetLength(0);
            int Num_cols_X = X.GetLength(1);
            int Num_rows_Y = Y.GetLength(0);
            int Num_cols_Y = Y.GetLength(1);
            double[,] Out_Mat = new double[Num_rows_X, Num_cols_X + Num_cols_Y];

            for (int i = 0; i < Out_Mat.GetLength(0); i++)
            {
                for (int j = 0; j < Out_Mat.GetLength(1); j++)
                {
                    if (i < Num_rows_X && j < Num_cols_X) { Out_Mat[i, j] = X[i, j]; }
                    if (i < Num_rows_X && j >= Num_cols_X) { Out_Mat[i, j] = Y[i, j - Num_cols_X]; }
                }
            }
            return Out_Mat;
        }

        //This Function Append 2 Matrix
        public int[,] Append_Two_Matrix_Xaxis(int[,] X, int[,] Y)
        {
            // Int version of the side-by-side join.
            int Num_rows_X = X.GetLength(0);
            int Num_cols_X = X.GetLength(1);
            int Num_rows_Y = Y.GetLength(0);
            int Num_cols_Y = Y.GetLength(1);
            int[,] Out_Mat = new int[Num_rows_X, Num_cols_X + Num_cols_Y];

            for (int i = 0; i < Out_Mat.GetLength(0); i++)
            {
                for (int j = 0; j < Out_Mat.GetLength(1); j++)
                {
                    if (i < Num_rows_X && j < Num_cols_X) { Out_Mat[i, j] = X[i, j]; }
                    if (i < Num_rows_X && j >= Num_cols_X) { Out_Mat[i, j] = Y[i, j - Num_cols_X]; }
                }
            }
            return Out_Mat;
        }

        /// <summary>
        /// Builds one output row from row 0 of each list item, in list order. The column count
        /// comes from the first item, so a shorter later item causes an index error and a longer
        /// one is cut. An empty list fails on X_v[0].
        /// </summary>
        public double[,] ConvertListToMatrix(List<double[,]> X_v)
        {
            int Num_rows = X_v.Count;
            int Num_cols = X_v[0].GetLength(1);
            double[,] X = new double[Num_rows, Num_cols];
            for (int i = 0; i < Num_rows; i++)
            {
                double[,] Xd = X_v[i];
                for (int j = 0; j < Num_cols; j++)
                {
                    X[i, j] = Xd[0, j];
                }
            }
            return X;
        }
        /// <summary>
        /// Prints each value with its position, for example "x[0] = 1.5".
        /// </summary>
        public void PrintList(List<double> Xlist)
        {
            int n = 0;
            foreach (var item1 in Xlist)
            {
                Console.WriteLine("x[{0}] = {1}", n, item1);
                n = n + 1;
            }
        }
        /// <summary>
        /// Prints each int matrix through PrintMatrix under the label "element n".
        /// </summary>
        public void PrintList(List<int[,]> Xlist)
        {
            int n = 0;
            foreach (var item1 in Xlist)
            {
                mMatrix Mx = new mMatrix();
                Mx.PrintMatrix("element " + n.ToString(), item1);
                n = n + 1;
            }
        }
        public void PrintList(List<int> Xlist)
        {
            int n = 0;
            foreach (var item1 in Xlist)
            {
                Console.WriteLine("x[{0}] = {1}", n, item1);
                n = n + 1;
            }
        }

        //This function multiply 2 matrix called a and b (expected input x,y)(y,z)= result( x,z)
        public double[,] MultiplyMatrix(double[,] a, double[,] b)
        {
            // Uses the standard triple loop: each output entry is the dot product of row i of a
            // with column j of b. The inner length comes from a's column count and is not checked
            // against b's row count. If b has fewer rows, the index fails; if it has more, the
            // extra rows are never read. MatrixProduct below is the jagged version that checks and
            // throws.
            double[,] Output = new double[a.GetLength(0), b.GetLength(1)];
            for (int i = 0; i < Output.GetLength(0); i++)
            {
                for (int j = 0; j < Output.GetLength(1); j++)
                {
                    Output[i, j] = 0;
                    for (int k = 0; k < a.GetLength(1); k++)
                    {
                        Output[i, j] = Output[i, j] + (a[i, k] * b[k, j]);
                    }
                }
            }

            return Output;
        }

        /// <summary>
        /// Returns one normal draw with the given mean and standard deviation, using the same
        /// formula as GenerateGaussianRand but with its own Random.
        /// </summary>
        public double GaussianRandNum(double mean, double stdDev)
        {
            Random rand = new Random(); //reuse this if you are generating many
            double u1 = 1.0 - rand.NextDouble(); //uniform(0,1] random doubles
            double u2 = 1.0 - rand.NextDouble();
            double randStdNormal = Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Sin(2.0 * Math.PI * u2); //random normal(0,1)
            return mean + stdDev * randStdNormal; //random normal(mean,stdDev^2)
        }
        /// <summary>
        /// Makes a deep copy of a rectangular double matrix into a new array of the same shape.
        /// </summary>
        public double[,] CopyMatrixValue(double[,] Y)
        {
            int na = Y.GetLength(0);
            int nb = Y.GetLength(1);

            double[,] X = new double[na, nb];

            for (int i = 0; i < na; i++)
            {
                for (int j = 0; j < nb; j++)
                {
                    X[i, j] = Y[i, j];
                }
            }
            return X;
        }
        public int[,] CopyMatrixValue(int[,] Y)
        {
            int na = Y.GetLength(0);
            int nb = Y.GetLength(1);

            int[,] X = new int[na, nb];

            for (int i = 0; i < na; i++)
            {
                for (int j = 0; j < nb; j++)
                {
                    X[i, j] = Y[i, j];
                }
            }
            return X;
        }
        /// <summary>
        /// Returns a dim0×dim1 matrix of zeros.
        /// </summary>
        public double [,] CreatZerosMatrix(int dim0, int dim1)
        {
            double[,] X = new double[dim0, dim1];
            for (int i = 0; i < dim0; i++)
            {
                for (int j = 0; j < dim1; j++)
                {
                    X[i, j] = 0;
                }
            }
            return X;
        }

        public void WriteMatrixToCsvFile(double[,] ArrData, string csvFileName)
        {
            StringBuilder Sb = new StringBuilder();
            for (int i = 0; i < ArrData.GetLength(0); i++)
            {
                for (int j = 0; j < ArrData.GetLength(1); j++)
                {
                    if (j < ArrData.GetLength(1) - 1)
                    {
                        Sb.AppendFormat("{0}, ", ArrData[i, j].ToString());
                    }
                    else
                    {
                        Sb.AppendFormat("{0}", ArrData[i, j].ToString());
                    }
                }
                // AppendLine ends every row, including the last, with Environment.NewLine.
                Sb.AppendLine();
            }
            System.IO.File.WriteAllText(csvFileName, Sb.ToString());
        }

        public void WriteMatrixToCsvFile(int[,] ArrData, string csvFileName)
        {
            StringBuilder Sb = new StringBuilder();
            for (int i = 0; i < ArrData.GetLength(0); i++)
            {
                for (int j = 0; j < ArrData.GetLength(1); j++)
                {
                    if (j < ArrData.GetLength(1) - 1)
                    {
                        Sb.AppendFormat("{0}, ", ArrData[i, j].ToString());
                    }
                    else
                    {
                        Sb.AppendFormat("{0}", ArrData[i, j].ToString());
                    }
                }
                Sb.AppendLine();
            }
            System.IO.File.WriteAllText(csvFileName, Sb.ToString());
        }

        /// <summary>
        /// Returns a new matrix with every entry multiplied by x; arr is unchanged.
        /// </summary>
        public double[,] MultiplyMatrixWithScalar(double[,] arr, double x)
        {
            int r = arr.GetLength(0);
            int c = arr.GetLength(1);
            double[,] Mm = new double[r, c];
            for (int i = 0; i < r; i++)
            {
                for(int j = 0; j < c; j++)
                {
                    Mm[i,j] = arr[i, j] * x;
                }
            }
            return Mm;
        }
        /// <summary>
        /// Builds a random permutation of 0 to Nd − 1: one uniform key is drawn per index, and the
        /// keys are sorted ascending while the indices move with them. The nested loop swaps
        /// whenever a later key is smaller than the one at position i, so after pass i the smallest
        /// remaining key sits at i. For keys [0.7, 0.2, 0.5], pass 0 swaps positions 0 and 1,
        /// giving Z = [1, 0, 2]. Pass 1 swaps positions 1 and 2, giving [1, 2, 0].
        /// </summary>
        public int[] RandPerm(int Nd)
        {
            Random Rand = new Random();
            double[] V1 = new double[Nd];
            for (int i = 0; i < V1.Length; i++)
            {
                V1[i] = Rand.NextDouble();
            }
            int[] Z = new int[Nd];
            for (int i = 0; i < V1.Length; i++)
            {
                Z[i] = i;
            }
            for (int i = 0; i < V1.Length; i++)
            {
                for (int j = i; j < V1.Length; j++)
                {
                    if (V1[j] < V1[i])
                    {
                        double t = V1[i];
                        double A = V1[j];
                        V1[j] = t;
                        V1[i] = A;

                        int Nx = Z[i];
                        int Ny = Z[j];
                        Z[i] = Ny;
                        Z[j] = Nx;

                    }
                }
            }

            return Z;
        }
        //This function calculate transpose for matrix (expected input x,y)
        public double[,] TransposeMatrix(double[,] matrix)
        {
            //get number of rows and columns of the matrix
            int x = matrix.GetLength(0);
            int y = matrix.GetLength(1);
            //create a result matrix with switched rows and columns sizes
            double[,] result = new double[y, x];

            //go through rows and columns and populate the result matrix with values
            //placed in opposite order
            for (int row = 0; row < x; row++)
                for (int col = 0; col < y; col++)
                    result[col, row] = matrix[row, col];

            return result;
        }
        //This function calculate transpose for matrix (expected input x,y)
        public int[,] TransposeMatrix(int[,] matrix)
        {
            //get number of rows and columns of the matrix
            int x = matrix.GetLength(0);
            int y = matrix.GetLength(1);

            //create a result matrix with switched rows and columns sizes
            int[,] result = new int[y, x];

            //go through rows and columns and populate the result matrix with values
            //placed in opposite order
            for (int row = 0; row < x; row++)
                for (int col = 0; col < y; col++)
                    result[col, row] = matrix[row, col];

            return result;
        }
        /// <summary>
        /// Factors a square jagged matrix so that, after the row swaps recorded in perm, it equals
        /// L·U. Each column's pivot is the entry of largest absolute value at or below the
        /// diagonal. MatrixDeterminant uses the returned sign, and MatrixInverseJ uses lum and
        /// perm; both pass n×n input.
        /// </summary>
        public int MatrixDecompose(double[][] m, out double[][] lum, out int[] perm)
        {
            // Crout's LU decomposition for matrix determinant and inverse
            // stores combined lower & upper in lum[][]
            // stores row permuations into perm[]
            // returns +1 or -1 according to even or odd number of row permutations
            // lower gets dummy 1.0s on diagonal (0.0s above)
            // upper gets lum values on diagonal (0.0s below)

            int toggle = +1;
            int n = m.Length;

            // Each row of lum is a fresh array filled element by element, so the row swaps and
            // elimination below never touch m.
            lum = MatrixCreate(n, n);
            for (int i = 0; i < n; ++i)
                for (int j = 0; j < n; ++j)
                    lum[i][j] = m[i][j];

            perm = new int[n];
            for (int i = 0; i < n; ++i)
                perm[i] = i;

            // The last column has no rows below its diagonal to pivot against or eliminate, so the
            // loop stops one column early.
            for (int j = 0; j < n - 1; ++j)  // note j < n-1
            {
                double max = Math.Abs(lum[j][j]);
                int piv = j;

                for (int i = j + 1; i < n; ++i)
                {
                    double xij = Math.Abs(lum[i][j]);

                    if (xij > max)
                    {
                        max = xij;
                        piv = i;
                    }
                } // i

                // Rows are swapped by exchanging array references, and perm gets the same swap, so
                // perm[r] names the original row now at position r. Each swap flips the sign kept
                // in toggle.
                if (piv != j)
                {
                    double[] tmp = lum[piv];
                    lum[piv] = lum[j];
                    lum[j] = tmp;

                    int t = perm[piv];
                    perm[piv] = perm[j];
                    perm[j] = t;

                    toggle = -toggle;
                }

                double xjj = lum[j][j];

                // A zero pivot means, after pivoting, the whole column at and below the diagonal
                // is zero; elimination for this column is then skipped. That zero stays on U's
                // diagonal, which makes the determinant 0 and makes SolveLuSystem divide by it.
                if (xjj != 0)
                {
                    for (int i = j + 1; i < n; ++i)
                    {
                        // The multiplier is stored in place below the diagonal, forming L, while
                        // the row update below it forms U. For rows [2 4] and [1 5], the
                        // multiplier is 0.5 and the second row becomes [0.5 3].
                        double xij = lum[i][j] / xjj;
                        lum[i][j] = xij;
                        for (int k = j + 1; k < n; ++k)
                            lum[i][k] -= xij * lum[j][k];
                    } // i
                }
            } // j

            return toggle;
        }

        /// <summary>
        /// Solves L·U·x = b with the combined matrix from MatrixDecompose. A forward pass uses L
        /// with its diagonal taken as 1, so no division occurs; a backward pass then divides by U's
        /// diagonal. b must already be in the permuted row order, which MatrixInverseJ provides. b
        /// is copied into x first, so the caller's array is not overwritten.
        /// </summary>
        public double[] SolveLuSystem(double[][] luMatrix, double[] b)
        {
            int n = luMatrix.Length;
            double[] x = new double[n];
            b.CopyTo(x, 0);

            // Forward substitution starts at row 1 because row 0 of a unit lower triangle already
            // gives x[0] = b[0].
            for (int i = 1; i < n; ++i)
            {
                double sum = x[i];
                for (int j = 0; j < i; ++j)
                    sum -= luMatrix[i][j] * x[j];
                x[i] = sum;
            }

            // Back substitution starts at the last row, which has only its diagonal term; a zero
            // there yields infinity or NaN rather than an exception.
            x[n - 1] /= luMatrix[n - 1][n - 1];
            for (int i = n - 2; i >= 0; --i)
            {
                double sum = x[i];
                for (int j = i + 1; j < n; ++j)
                    sum -= luMatrix[i][j] * x[j];
                x[i] = sum / luMatrix[i][i];
            }

            return x;
        }
        /// <summary>
        /// Multiplies the permutation sign by the product of U's diagonal. For [[0, 1], [1, 0]],
        /// the decomposition swaps the rows, sets the sign to −1 and leaves U with diagonal 1 and
        /// 1, so the result is −1.
        /// </summary>
        public double MatrixDeterminant(double[][] matrix)
        {
            double[][] lum; int[] perm;
            double result = MatrixDecompose(matrix, out lum, out perm);
            for (int i = 0; i < lum.Length; ++i)
                result *= lum[i][i];
            return result;
        }
        //helper function to create zero matrix of neccesery size
        public double[][] MatrixCreate(int rows, int cols)
        {
            // Allocates each row separately as a zero-filled array of length cols.
            double[][] result = new double[rows][];
            for (int i = 0; i < rows; ++i)
                result[i] = new double[cols];
            return result;
        }
        //This function calculate product for two matrices and returns the result as a matrix
        public double[][] MatrixProduct(double[][] matrixA, double[][] matrixB)
        {
            // make sure it is ok to mult
            int aRows = matrixA.Length; int aCols = matrixA[0].Length;
            // The column count of A must equal the row count of B, otherwise an Exception is
            // thrown before any work. Each matrix's column count is read from its row 0, so all
            // its rows are taken to share that length. result starts at zero from MatrixCreate,
            // which is why += accumulates correctly.
            int bRows = matrixB.Length; int bCols = matrixB[0].Length;
            if (aCols != bRows)
                throw new Exception("Non-conformable matrices");

            // create result matrix
            double[][] result = MatrixCreate(aRows, bCols);

            //go through each row and column wile updating the result matrix contents
            for (int i = 0; i < aRows; i++) // each row of A
                for (int j = 0; j < bCols; j++) // each col of B
                    for (int k = 0; k < aCols; k++)
                        result[i][j] += matrixA[i][k] * matrixB[k][j];


            return result;
        }
        /// <summary>
        /// Builds the inverse one column at a time: column i solves A·x = eᵢ, which after pivoting
        /// becomes L·U·x = P·eᵢ. So b gets its 1 at the position j whose perm[j] equals i, and each
        /// solution is written down column i of result. Every entry of result is overwritten by
        /// these solves.
        /// </summary>
        public double[][] MatrixInverseJ(double[][] matrix)
        {
            int n = matrix.Length;
            double[][] result = MatrixCreate(n, n); // make a copy of matrix
            for (int i = 0; i < n; ++i)
                for (int j = 0; j < n; ++j)
                    result[i][j] = matrix[i][j];

            double[][] lum; int[] perm;
            // The sign returned by MatrixDecompose is not needed for the inverse.
            MatrixDecompose(matrix, out lum, out perm);

            double[] b = new double[n];
            for (int i = 0; i < n; ++i)
            {
                for (int j = 0; j < n; ++j)
                {
                    if (i == perm[j])
                        b[j] = 1.0;
                    else
                        b[j] = 0.0;
                }

                double[] x = SolveLuSystem(lum, b);
                for (int j = 0; j < n; ++j)
                    result[j][i] = x[j];
            }
            return result;
        }


        //This function calculate inverse for matrix (expected input x,y)
        public double [,] MatrixInverse(double [,] MatrixX)
        {
            // Converts the rectangular input to jagged form, inverts it with MatrixInverseJ and
            // copies the result back. Only GetLength(0) sets the size, so the input is read as
            // S×S. Any NaN or infinite entry, as produced by a zero pivot in a singular matrix, is
            // replaced by 0. Callers therefore receive finite numbers rather than an exception.
            int S = MatrixX.GetLength(0);
            double[][] X = new double[S][];
            for (int i = 0; i < S; i++) 
            { 
                X[i] = new double[S]; 
            }
            for (int i = 0; i < S; i++)
            {
                for (int j = 0; j < S; j++)
                {
                    X[i][j] = MatrixX[i, j];
                }
            }
            double[][] InvX = MatrixInverseJ(X);
            double[,] InvX_Out = new double[S, S];
            for (int i = 0; i < S; i++)
            {
                for (int j = 0; j < S; j++)
                {
                    if (double.IsNaN(InvX[i][j]))
                    {
                        InvX_Out[i, j] = 0;
                    }
                    else if (double.IsInfinity(InvX[i][j]))
                    {
                        InvX_Out[i, j] = 0;
                    }
                    else
                    {
                        InvX_Out[i, j] = InvX[i][j];
                    }

                }
            }
            return InvX_Out;
        }

        //This function append scalar a to the end of vector arrayA
        public double[] AppendVector(double[] arrayA, double a)
        {
            // Returns a new array one element longer, holding arrayA followed by a; {1, 2} with 3
            // gives {1, 2, 3}.
            int sizeA = arrayA.Length;
            int outSize = sizeA + 1;
            double[] c = new double[outSize];
            for (int i = 0; i < outSize; i++)
            {
                if (i < sizeA) { c[i] = arrayA[i]; }
                if (i == sizeA) { c[i] = a; }
            }
            return c;
        }

        //This function append scalar value into Jagged Matrix which is a column vector
        public void Append_JaggedMatrix_Scalar(ref double [][] M, double scalar_a, int rowIdx)
        {
            // Replaces row rowIdx of M with a new array one element longer. Any other variable
            // still holding the old row array does not see the added value.
            double[] arrayA = M[rowIdx];
            M[rowIdx] = AppendVector(arrayA, scalar_a);
        }

        //This function add 2 matrix
        public double[,] Add2Matrix(double[,] X, double[,] Y)
        {
            // Sums element by element over X's shape; Y must be at least as large in both
            // dimensions.
            double[,] Z = new double[X.GetLength(0), X.GetLength(1)];
            for (int i = 0; i < X.GetLength(0); i++)
            {
                for (int j = 0; j < X.GetLength(1); j++)
                {
                    Z[i, j] = X[i, j] + Y[i, j];
                }
            }
            return Z;
        }
        //This function substract 2 matrix
        public double[,] Substract2Matrix(double[,] X, double[,] Y)
        {
            // Computes X − Y element by element over X's shape, with the same size condition as
            // Add2Matrix.
            double[,] Z = new double[X.GetLength(0), X.GetLength(1)];
            for (int i = 0; i < X.GetLength(0); i++)
            {
                for (int j = 0; j < X.GetLength(1); j++)
                {
                    Z[i, j] = X[i, j] - Y[i, j];
                }
            }
            return Z;
        }
        //This function dot product between 2 matrix
        public double DotProduct2Matrix(double[,] X, double[,] Y)
        {
            // Returns the sum of products of matching entries, the Frobenius inner product; for
            // 1×N rows this is the ordinary dot product. For [1 2] and [3 4] it is 3 + 8 = 11.
            double Z = 0;
            for (int i = 0; i < X.GetLength(0); i++)
            {
                for (int j = 0; j < X.GetLength(1); j++)
                {
                    Z = Z + X[i, j] * Y[i, j];
                }
            }
            return Z;
        }
        //This function copy value between jagged matrix A to B
        public double[][] CopyJaggedMatrix(double[][] X)
        {

            // Copies each row with its own length, so ragged rows are kept and no row array is
            // shared with X. GetLength(0) on a jagged array is its outer length.
            int NumRow = X.GetLength(0);

            double[][] X_Copy = new double[NumRow][];

            for (int i = 0; i < NumRow; i++)
            {
                int NumCol = X[i].Length;
                X_Copy[i] = new double[NumCol];
                for (int a = 0; a < NumCol; a++)
                {
                    X_Copy[i][a] = X[i][a];
                }
            }
            return X_Copy;
        }

        //This function rearrange value in vector A from smallest to largest
        public double [] Sort(double [] x)
        {
            // Bubble-sorts a copy, so x is left unchanged; BubbleSort is the in-place variant that
            // also moves an index array.
            double[] X_ordered = new double[x.Length];
            for (int i=0; i < x.Length; i++)
            {
                X_ordered[i] = x[i];
            }
            bool swapped;
            do
            {
                swapped = false;
                for (int i = 0; i < X_ordered.Length - 1; i++)
                {
                    if (X_ordered[i] > X_ordered[i + 1])
                    {
                        double temp = X_ordered[i];
                        X_ordered[i] = X_ordered[i + 1];
                        X_ordered[i + 1] = temp;
                        swapped = true;
                    }
                }
            } while (swapped);
            return X_ordered;
        }
        //This function rearrange value in vector A from smallest to largest
        public int[] Sort(int[] x)
        {
            // Integer version of the copying sort.
            int[] X_ordered = new int[x.Length];
            for (int i = 0; i < x.Length; i++)
            {
                X_ordered[i] = x[i];
            }
            bool swapped;
            do
            {
                swapped = false;
                for (int i = 0; i < X_ordered.Length - 1; i++)
                {
                    if (X_ordered[i] > X_ordered[i + 1])
                    {
                        int temp = X_ordered[i];
                        X_ordered[i] = X_ordered[i + 1];
                        X_ordered[i + 1] = temp;
                        swapped = true;
                    }
                }
            } while (swapped);
            return X_ordered;
        }
        /// <summary>
        /// Flattens in row-major order: [[1, 2], [3, 4]] becomes [1, 2, 3, 4].
        /// </summary>
        public double[] ConvertMatrixToVector(double[,] Matrix_X)
        {
            int num_idx = 0;
            int n1 = Matrix_X.GetLength(0);
            int n2 = Matrix_X.GetLength(1);
            double[] X_Vec = new double[(n1) * (n2)];

            for (int d1 = 0; d1 < n1; d1++)
            {
                for (int d2 = 0; d2 < n2; d2++)
                {
                    X_Vec[num_idx] = Matrix_X[d1, d2];
                    num_idx = num_idx + 1;
                }
            }
            return X_Vec;
        }
        public int[] ConvertMatrixToVector(int[,] Matrix_X)
        {
            int num_idx = 0;
            int n1 = Matrix_X.GetLength(0);
            int n2 = Matrix_X.GetLength(1);
            int[] X_Vec = new int[(n1) * (n2)];

            for (int d1 = 0; d1 < n1; d1++)
            {
                for (int d2 = 0; d2 < n2; d2++)
                {
                    X_Vec[num_idx] = Matrix_X[d1, d2];
                    num_idx = num_idx + 1;
                }
            }
            return X_Vec;
        }




        /// <summary>
        /// Finds the median at the interpolated position 0.5·(n − 1) in a sorted copy. For n = 5
        /// the position is 2, and the middle element is returned. For n = 4 it is 1.5, giving
        /// ordered[1] + 0.5·(ordered[2] − ordered[1]), the mean of the two middle values. x itself
        /// is not reordered.
        /// </summary>
        public double MedianOfVector(double[] x)
        {
            var ordered_x = Sort(x);

            double position;

            position = 0.5 * (ordered_x.Length - 1);

            int fPos = Convert.ToInt32((Math.Floor(position)));
            int cPos = Convert.ToInt32(Math.Ceiling(position));

            if (fPos == cPos)
            {
                return ordered_x[fPos];
            }
            else
            {
                return ordered_x[fPos] + (position - fPos) * (ordered_x[cPos] - ordered_x[fPos]);
            }

        }


        /// <summary>
        /// Applies the same position rule to ints, then converts the interpolated value with
        /// Convert.ToInt32, which rounds halves to the even neighbour. So {1, 2, 3, 4} gives 2.5
        /// and then 2.
        /// </summary>
        public  int MedianOfVector(int[] x)
        {
            var ordered_x = Sort(x);

            double position;

            position = 0.5 * (ordered_x.Length - 1);

            int fPos = Convert.ToInt32((Math.Floor(position)));
            int cPos = Convert.ToInt32(Math.Ceiling(position));

            if (fPos == cPos)
            {
                return ordered_x[fPos];
            }
            else
            {
                return Convert.ToInt32(ordered_x[fPos] + (position - fPos) * (ordered_x[cPos] - ordered_x[fPos]));
            }

        }

        //This function create integer start from 0 to  known as index
        public int[] CreateIndexVector(int VectorSize)
        {
            // Returns 0 to VectorSize − 1 in order.
            int[] IdxVec = new int[VectorSize];
            for (int i = 0; i < VectorSize; i++)
            {
                IdxVec[i] = i;
            }
            return IdxVec;
        }

        public int[] CreateIndexVector(int StartIdx, int EndIdx)
        {
            // Includes both ends: StartIdx 2 and EndIdx 5 give [2, 3, 4, 5]. EndIdx = StartIdx − 1
            // gives an empty array, and anything smaller makes the array length negative, which
            // throws.
            int[] outVec = new int[EndIdx - StartIdx + 1];
            int n1 = 0;
            for (int i = StartIdx; i < EndIdx + 1; i++) // include end index
            {
                outVec[n1] = i;
                n1 = n1 + 1;

            }
            return outVec;
        }

        //This function find maximum value in matrix A
        public double FindMaxMatrix(double[,] X)
        {

            // Finds the largest entry, seeded from X[0, 0], so an empty matrix throws.
            double Val = X[0, 0];
            for (int n = 0; n < X.GetLength(0); n++)
            {
                for (int m = 0; m < X.GetLength(1); m++)
                {
                    if (X[n, m] > Val)
                    {
                        Val = X[n, m];
                    }
                }
            }
            return Val;
        }

        //This function find minimum value in matrix A
        public double FindMinMatrix(double[,] X)
        {

            // Finds the smallest entry, seeded the same way.
            double Val = X[0, 0];
            for (int n = 0; n < X.GetLength(0); n++)
            {
                for (int m = 0; m < X.GetLength(1); m++)
                {
                    if (X[n, m] < Val)
                    {
                        Val = X[n, m];
                    }
                }
            }
            return Val;
        }

        //This function find minimum value in vector
        public double FindMinVector(double[] X)
        {
            // Finds the smallest element; an empty vector throws on X[0].
            double Val = X[0];

            for (int i = 0; i < X.Length; i++)
            {
                if (X[i] < Val)
                {
                    Val = X[i];
                }
            }

            return Val;
        }

        //This function find maximum value in vector
        public double FindMaxVector(double[] X)
        {
            // Finds the largest element, with the same non-empty requirement.
            double Val = X[0];

            for (int i = 0; i < X.Length; i++)
            {
                if (X[i] > Val)
                {
                    Val = X[i];
                }
            }

            return Val;
        }

        // This function find distance between 2 vector X1 and X2
        public double Distance2Vector(double[,] X1, double[,] X2)
        {
            // Computes the Euclidean distance between the first rows of two row matrices, over
            // X1's column count; X2 must have at least as many columns. For [0 0] and [3 4] the
            // squared differences sum to 25 and the result is 5.
            double Val = 0;

            for (int i = 0, n1 = X1.GetLength(1); i < n1; i++)
            {
                Val = Val + (X1[0, i] - X2[0, i]) * (X1[0, i] - X2[0, i]);
            }
            Val = Math.Sqrt(Val);

            return Val;
        }

        //This function sum value by row from matrix
        public double[,] Sum_Row_Matrix(double [,] X)
        {
            // Sums across each row into an N×1 column; SumMatrixColumn gives the 1×C column totals
            // instead.
            int NROWS = X.GetLength(0);
            int NCOLS = X.GetLength(1);
            double[,] out_matrix = new double[NROWS, 1];

            for (int i = 0; i < NROWS; i++)
            {
                double sum_val = 0;
                for (int j = 0; j < NCOLS; j++)
                {
                    sum_val = sum_val + X[i, j];
                }

                out_matrix[i, 0] = sum_val;
            }

            return out_matrix;
        }

        //This function read CsvFile
        //Comma Seperated Value
        public double[,] ReadCsvFile(string fileName)
        {
            string[] lines = System.IO.File.ReadAllText(fileName).Replace('\n', '\r').Split(new char[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);
            var rowCount = lines.Length;
            var columnCount = lines[0].Split(new char[] { ',' }).Length;

            var myValues_out = new double[rowCount, columnCount];
            for (var row = 0; row < rowCount; row++)
            {
                var line = lines[row];
                var values = line.Split(new char[] { ',' });
                for (var column = 0; column < columnCount; column++)
                {
                    myValues_out[row, column] = Convert.ToDouble(values[column]);
                }
            }
            return myValues_out;
        }

        //This function read CsvFile
        //Comma Seperated Value
        public string[,] ReadCsvFileAsString(string fileName)
        {
            // Uses the same line and field splitting as ReadCsvFile but keeps each field as text,
            // so headers and non-numeric columns survive; fields are not trimmed or unquoted.
            string[] lines = System.IO.File.ReadAllText(fileName).Replace('\n', '\r').Split(new char[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);
            var rowCount = lines.Length;
            var columnCount = lines[0].Split(new char[] { ',' }).Length;

            var myValues = new string[rowCount, columnCount];

            for (var row = 0; row < rowCount; row++)
            {
                var line = lines[row];
                var values = line.Split(new char[] { ',' });
                for (var column = 0; column < columnCount; column++)
                {
                    var value = values[column];
                    myValues[row, column] = value;
                }
            }
            return myValues;
        }

        //This function remove the first row of the matrix
        public double[,] RemoveFirstRow(double[,] X)
        {
            // Copies rows 1 onward into a matrix one row shorter; a one-row input gives an empty
            // 0×C matrix.
            int num_row = X.GetLength(0);
            int num_col = X.GetLength(1);
            double[,] M1 = new double[num_row - 1, num_col];
            for (int i = 0; i < (num_row - 1); i++)
            {
                for (int j = 0; j < num_col; j++)
                {
                    M1[i, j] = X[i + 1, j];

                }
            }
            return M1;

        }

        //This function extract multiple row of matrix?
        public double[,] ExtractMultipleRows(double[,] A, int[] ExtractedList)
        {
            // Starts from a 1×C zero row so Append_Two_Matrix_Yaxis always has a matrix to stack
            // onto. The requested rows are appended in list order, then RemoveFirstRow drops that
            // seed row. Indices may repeat, and an empty list yields a 0×C matrix. For
            // ExtractedList {2, 0}, the result is row 2 of A followed by row 0.
            double[,] M = new double[1, A.GetLength(1)];
            for (int i = 0; i < ExtractedList.Length; i++)
            {
                double[,] M1 = ExtractMatrixRow(A, ExtractedList[i]);
                M = Append_Two_Matrix_Yaxis(M, M1);
            }

            return RemoveFirstRow(M);
        }

        //This function remove the first column of the matrix
        public double[,] RemoveFirstColumn(double[,] X)
        {
            // Copies columns 1 onward, shifting each left by one; ExtractMultipleColumns uses it
            // to drop its seed column.
            int num_row = X.GetLength(0);
            int num_col = X.GetLength(1);
            double[,] M1 = new double[num_row, num_col - 1];

            for (int i = 0; i < num_row; i++)
            {
                for (int j = 0; j < num_col - 1; j++)
                {
                    M1[i, j] = X[i, j + 1];

                }

            }

            return M1;
        }

        //This function remove the last column of the matrix
        public double[,] RemoveLastColumn(double[,] X)
        {
            // Copies every column except the last.
            int num_row = X.GetLength(0);
            int num_col = X.GetLength(1);
            double[,] M1 = new double[num_row, num_col - 1];

            for (int i = 0; i < num_row; i++)
            {
                for (int j = 0; j < num_col - 1; j++)
                {
                    M1[i, j] = X[i, j];

                }

            }

            return M1;
        }

        //This function extract column vector from a matrix
        public double[,] ExtractMatrixColumn(double[,] X, int ColumnIdx)
        {
            // Copies column ColumnIdx into an N×1 column matrix.
            int num_row = X.GetLength(0);
            double[,] X_out = new double[num_row, 1];
            for (int i = 0; i < num_row; i++)
            {
                X_out[i, 0] = X[i, ColumnIdx];
            }
            return X_out;
        }

        //This function create ones matrix size N x D
        public double[,] Ones(int Nd, int Dd)
        {
            // Returns an Nd×Dd matrix of ones, like GenerateOnesMatrix.
            double[,] X = new double[Nd, Dd];
            for (int i = 0; i < Nd; i++)
            {
                for (int j = 0; j < Dd; j++)
                {
                    X[i, j] = 1;
                }
            }
            return X;
        }

        //This function extract multiple column of matrix?
        public double[,] ExtractMultipleColumns(double[,] A, int[] ExtractedList)
        {
            // Works like ExtractMultipleRows but on columns: an N×1 zero seed column is extended
            // to the right with each listed column of A in order, then removed. So {3, 1} yields
            // column 3 followed by column 1.
            double[,] M = new double[A.GetLength(0), 1];
            for (int i = 0; i < ExtractedList.Length; i++)
            {
                double[,] M1 = ExtractMatrixColumn(A, ExtractedList[i]);
                M = Append_Two_Matrix_Xaxis(M, M1);
            }
            return RemoveFirstColumn(M);
        }

        //This function compute Std by column for a given matrix
        public double [,] StdMatrixColumn(double[,] Xm)
        {
            // Computes the sample standard deviation per column as a 1×C row: squared deviations
            // from MeanMatrixColumn are summed in a, then divided by n − 1. For a column 1, 2, 3
            // the sum is 2 and 2 / 2 = 1, so the standard deviation is 1. ComputeVectorStd divides
            // by n instead.
            double[,] a = new double[1, Xm.GetLength(1)];
            double[,] mean = MeanMatrixColumn(Xm);
            double[,] Std = new double[1, Xm.GetLength(1)];

            for (int i = 0; i < Xm.GetLength(1); i++) //column
            {
                for (int j = 0; j < Xm.GetLength(0); j++) // row
                {
                    a[0, i] = a[0, i] + Math.Pow((Xm[j, i] - mean[0, i]), 2);

                }
            }

            for (int i = 0; i < Xm.GetLength(1); i++)
            {
                Std[0, i] = Math.Sqrt((a[0, i]) / (Xm.GetLength(0) - 1));
            }

            return Std;

        }

        //This function compute Mean by column for a given matrix
        public double[,] MeanMatrixColumn(double[,] Xm)
        {
            // Computes the mean per column as a 1×C row: column sums are gathered in a, and each
            // is divided by the row count.
            double[,] a = new double[1, Xm.GetLength(1)];
            double[,] Out = new double[1, Xm.GetLength(1)];

            for (int i = 0; i < Xm.GetLength(1); i++) //column
            {
                for (int j = 0; j < Xm.GetLength(0); j++) // row
                {
                    a[0, i] = a[0, i] + Xm[j, i];

                }
            }

            for (int i = 0; i < Xm.GetLength(1); i++)
            {
                Out[0, i] = a[0, i] / (Xm.GetLength(0));
            }

            return Out;

        }
        //This function compute Sum by column for a given matrix
        public double[,] SumMatrixColumn(double[,] Xm)
        {
            // Returns column totals as a 1×C row, the same first pass as MeanMatrixColumn without
            // the division.
            double[,] a = new double[1, Xm.GetLength(1)];

            for (int i = 0; i < Xm.GetLength(1); i++) //column
            {
                for (int j = 0; j < Xm.GetLength(0); j++) // row
                {
                    a[0, i] = a[0, i] + Xm[j, i];

                }
            }

            return a;

        }

        // This function Convert value from Deg to Rad
        public double ConvertDeg2Rad(double D)
        {
            // Multiplies by 0.0174532925, π/180 rounded to ten decimals, so 180 degrees gives
            // 3.14159265.
            double Rad = D * 0.0174532925;
            return Rad;
        }

        //This function convert Matrix (double) to Jagged Matrix (double)
        public double[][] ConvertMatrixToJaggedMatrix(double[,] Xtr)
        {
            // Copies each row of the rectangular array into its own new double[] of length Nc.
            int Nr = Xtr.GetLength(0);
            int Nc = Xtr.GetLength(1);
            double[][] Out_Jagged = new double[Nr][];
            for (int i = 0; i < Nr; i++)
            {

                Out_Jagged[i] = new double[Nc];
                for (int j = 0; j < Nc; j++)
                {
                    Out_Jagged[i][j] = Xtr[i, j];
                }



            }
            return Out_Jagged;

        }

        //This function convert Jagged Matrix to Matrix
        public double[,] ConvertJaggedMatrixToMatrix(double[][] Xtr_Jagged)
        {
            // Takes the column count from row 0, so a shorter later row causes an index error and
            // a longer one is cut. An empty outer array fails on Xtr_Jagged[0].
            int Nr = Xtr_Jagged.Length;
            int Nc = Xtr_Jagged[0].Length;
            double[,] mat_out = new double[Nr, Nc];
            for (int i = 0; i < Nr; i++)
            {
                for (int j = 0; j < Nc; j++)
                {
                    mat_out[i, j] = Xtr_Jagged[i][j];
                }
            }
            return mat_out;
        }



        //This function create folder if:folder doesnt exit
        public void CreateFolder(string FolderLoc)
        {
            // Determine whether the directory exists.
            if (!System.IO.Directory.Exists(FolderLoc))
            {
                // Try to create the directory.
                System.IO.Directory.CreateDirectory(FolderLoc);

            }
        }

        //This function extract A matrix row i from matrix X
        public double[,] ExtractMatrixRow(double[,] X, int RowIdx)
        {
            // Copies row RowIdx into a new 1×C row matrix, so FindMinColumnsOfMatrix and
            // FindMaxColumnsOfMatrix can update it without touching X.
            int NCoL = X.GetLength(1);
            double[,] M = new double[1, NCoL];
            for (int i = 0; i < NCoL; i++)
            {
                M[0, i] = X[RowIdx, i];
            }
            return M;
        }

        //This function extract A matrix row i from matrix X
        public int[,] ExtractMatrixRow(int[,] X, int RowIdx)
        {
            // Int version of the row copy.
            int NCoL = X.GetLength(1);
            int[,] M = new int[1, NCoL];
            for (int i = 0; i < NCoL; i++)
            {
                M[0, i] = X[RowIdx, i];
            }
            return M;
        }

        //This function compute X minimum matrix by column in matrix X
        public double[,] FindMinColumnsOfMatrix(double[,] X)
        {
            // Starts from a copy of row 0 as the running minima, then scans each column and keeps
            // any smaller value, returning a 1×C row. For rows [3 5] and [1 7] the result is [1
            // 5].
            int NROWS = X.GetLength(0);
            int NCOLS = X.GetLength(1);
            double[,] Xmin = ExtractMatrixRow(X, 0);

            for (int C1 = 0; C1 < NCOLS; C1++) // col 
            {
                for (int R1 = 0; R1 < NROWS; R1++) // row
                {
                    if (X[R1, C1] < (Xmin[0, C1]))
                    {
                        Xmin[0, C1] = X[R1, C1];
                    }
                }
            }
            return Xmin;
        }
        //This function compute X maximum matrix by column in matrix X
        public double[,] FindMaxColumnsOfMatrix(double[,] X)
        {
            // Builds column-wise maxima the same way from a copy of row 0; for rows [3 5] and [1
            // 7] it gives [3 7].
            int NROWS = X.GetLength(0);
            int NCOLS = X.GetLength(1);
            double[,] Xmax = ExtractMatrixRow(X, 0);

            for (int C1 = 0; C1 < NCOLS; C1++) // col 
            {
                for (int R1 = 0; R1 < NROWS; R1++) // row
                {
                    if (X[R1, C1] > (Xmax[0, C1]))
                    {
                        Xmax[0, C1] = X[R1, C1];
                    }
                }
            }
            return Xmax;
        }

        //This function compute absolute value of matrix
        public double[,] AbsMatrix(double[,] X)
        {
            // Returns the absolute value of each element in a new matrix.
            int num_row = X.GetLength(0);
            int num_col = X.GetLength(1);
            double[,] Y = new double[num_row, num_col];
            for (int R1 = 0; R1 < num_row; R1++)
            {
                for (int C1 = 0; C1 < num_col; C1++)
                {
                    Y[R1, C1] = Math.Abs(X[R1, C1]);
                }

            }
            return Y;
        }

        //This function extract diagonal of a sqaure matrix X to create column vector Diag
        public double[,] ExtractDiagonalFromSquareMatrix(double[,] X)
        {
            // Collects X[i, i] into an N×1 column, with N taken from the row count. The inner loop
            // visits every column but writes only where R1 equals C1.
            int N = X.GetLength(0);
            double[,] Diag = new double[N, 1];
            for (int R1 = 0; R1 < N; R1++)
            {
                for (int C1 = 0; C1 < N; C1++)
                {
                    if (R1 == C1)
                    {
                        Diag[R1, 0] = X[R1, C1];
                    }
                }
            }
            return Diag;
        }

        //This function Create diagonal matrix (width) and (height) with constant value "Val"
        public double[,] CreateDiagonalMatrix(double Val, int DiagonalSize)
        {
            // Builds a square matrix with Val on the diagonal and zeros elsewhere; Val = 1 gives
            // the same result as CreateEyeMatrix.
            double[,] X = new double[DiagonalSize, DiagonalSize];
            for (int i = 0; i < DiagonalSize; i++)
            {
                for (int j = 0; j < DiagonalSize; j++)
                {
                    if (i == j)
                    {
                        X[i, j] = Val;
                    }
                }
            }
            return X;
        }

        //This function check it is file exist or not?
        public bool CheckFileExist(string FileLoc)
        {
            // Returns the result of File.Exists, so a path to a directory gives false.
            if (System.IO.File.Exists(FileLoc))
            {
                return true;
            }
            return false;
        }

        //This function create random jagged matrix with NumRow rows and NumCols[i] cols in row i
        public double[][] CreateRandomJaggedMatrix(int NumRow, int[] NumCols, double LB, double UB)
        {
            // Row i gets NumCols[i] entries drawn uniformly from [LB, UB); NumCols must have at
            // least NumRow elements.
            Random Rand = new Random();
            double[][] X = new double[NumRow][];

            for (int i = 0, width = X.GetLength(0); i < width; i++)
            {
                X[i] = new double[NumCols[i]];
                for (int j = 0; j < NumCols[i]; j++)
                {
                    X[i][j] = LB + (UB - LB) * Rand.NextDouble();
                }
            }
            return X;
        }
        //This function print Jagged matrix (double)
        public void PrintJaggedMatix(string Name, double[][] JagX)
        {
            // Prints each row on its own line, with values separated by spaces; rows may differ in
            // length.
            Console.WriteLine(Name + " = ");
            for (int i = 0, n = JagX.GetLength(0); i < n; i++)
            {
                int m = JagX[i].GetLength(0);
                string Val = "";
                for (int j = 0; j < m; j++)
                {
                    Val = Val + JagX[i][j].ToString() + " ";
                }
                Console.WriteLine(Val);
            }
        }
        //This function print variable double
        public void PrintVar(string name, double X)
        {
            // Prints "name = value" followed by a full stop; the int and byte overloads below use
            // the same layout.
            Console.WriteLine(name + " = {0}.", X);
        }

        //This function print variable Int
        public void PrintVar(string name, int X)
        {
            Console.WriteLine(name + " = {0}.", X);
        }
        //This function print variable Byte
        public void PrintVar(string name, byte X)
        {
            Console.WriteLine(name + " = {0}.", X);
        }

        //This function create random matrix A[H,W] with value contain between LB and UB
        public double[,] CreateRandomMatrix(int H, int W, double LB, double UB)
        {
            // Each entry is LB + (UB − LB)·u, with u from NextDouble in [0, 1), so values fall in
            // [LB, UB). If LB exceeds UB, they still lie between the two bounds.
            Random Rand = new Random();
            double[,] X = new double[H, W];
            for (int i = 0; i < H; i++)
            {
                for (int j = 0; j < W; j++)
                {
                    X[i, j] = LB + (UB - LB) * Rand.NextDouble();
                }
            }
            return X;
        }

        //This function print matrix (double)
        public void PrintMatrix(string Name, double[,] X)
        {
            // Prints one row per line with entries separated by spaces; width holds the row count
            // and height the column count.
            Console.WriteLine(Name + " = ");
            int width = X.GetLength(0);
            int height = X.GetLength(1);
            for (int i = 0; i < width; i++)
            {
                string Val = "";
                for (int j = 0; j < height; j++)
                {
                    Val = Val + X[i, j].ToString() + " ";
                }
                Console.WriteLine(Val);
            }
        }

        //This function print matrix (int)
        public void PrintMatrix(string Name, int[,] X)
        {
            // Same layout as the double version, for int matrices.
            Console.WriteLine(Name + " = ");
            int width = X.GetLength(0);
            int height = X.GetLength(1);
            for (int i = 0; i < width; i++)
            {
                string Val = "";
                for (int j = 0; j < height; j++)
                {
                    Val = Val + X[i, j].ToString() + " ";
                }
                Console.WriteLine(Val);
            }
        }

        //This function print matrix (byte)
        public void PrintMatrix(string Name, byte[,] X)
        {
            // Same layout again, for byte matrices.
            Console.WriteLine(Name + " = ");
            int width = X.GetLength(0);
            int height = X.GetLength(1);
            for (int i = 0; i < width; i++)
            {
                string Val = "";
                for (int j = 0; j < height; j++)
                {
                    Val = Val + X[i, j].ToString() + " ";
                }
                Console.WriteLine(Val);
            }
        }

    }
}
