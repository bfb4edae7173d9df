/*
 * Trains small networks on the smooth generated function and checks the weight shapes, the fit
 * against guessing the mean, how often ReLU networks of the experiment's ReLU shape fit, how rows
 * are split into batches, and the activations with their derivatives. The data is z-scored first,
 * with column 3 as the target. Train runs inside PressOk, with DisplayInterval set to 0.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace DNNNR.Tests
{
    public class TrainingTests
    {
        AdamDeepAnnRegression Model = new AdamDeepAnnRegression();
        mMatrix mm = new mMatrix();

        [Fact]
        public void Trained_Network_Predicts_Far_Better_Than_The_Mean()
        {
            double[,] Data = mm.ZScoreNormalization(Helpers.SmoothData(60));
            double[,] X = mm.RemoveLastColumn(Data);
            double[,] T = mm.ExtractMatrixColumn(Data, 3);
            List<double[,]> W = null;
            Helpers.PressOk(() => W = Model.Train(X, T, new int[] { 8, 8, 8, 8 }, Model.Tanh, Model.D_Tanh, MaxEp: 200, BatchSize: 8, DisplayInterval: 0));

            // Four hidden layers plus the output give 5 matrices. The first is 8 x 4 (three
            // features plus one) and the last is 1 x 9 (eight nodes plus one).
            Assert.Equal(5, W.Count);
            Assert.Equal(new[] { 8, 4 }, new[] { W[0].GetLength(0), W[0].GetLength(1) });
            Assert.Equal(new[] { 1, 9 }, new[] { W[4].GetLength(0), W[4].GetLength(1) });
            //Predicting the mean of a z-scored target gives an RMSE near 1
            Assert.True(Model.ComputeRmse(Model.Predict(W, X, Model.Tanh), T) < 0.4);
        }

        //Back-propagation hands the layer below the signal multiplied by the activation's derivative.
        //Some ReLU networks go flat (a constant output) whatever the signal; the others fit,
        //where without the derivative most of them stop near R^2 0.4. A few stop short with it too.
        [Fact]
        public void Relu_Network_Of_The_Default_Shape_Fits_When_It_Does_Not_Go_Flat()
        {
            double[,] Data = mm.ZScoreNormalization(Helpers.SmoothData(120));
            double[,] X = mm.RemoveLastColumn(Data);
            double[,] T = mm.ExtractMatrixColumn(Data, 3);
            int Fitted = 0;
            int Unfitted = 0;
            // The loop stops after 6 fits, 4 misses or 40 tries. Flat networks count toward
            // neither.
            for (int Try = 0; Try < 40 && Fitted < 6 && Unfitted < 4; Try++)
            {
                List<double[,]> W = null;
                // Six layers of six, the shape the experiment uses for ReLU, with no L1, L2 or
                // weight decay.
                Helpers.PressOk(() => W = Model.Train(X, T, new int[] { 6, 6, 6, 6, 6, 6 }, Model.ReLU, Model.D_ReLU, alpha: 0.01, MaxEp: 600,
                    BatchSize: 8, lamdaRegL1: 0, lamdaRegL2: 0, lamdaWdecay: 0, DisplayInterval: 0));
                double[,] Y = Model.Predict(W, X, Model.ReLU);
                // An output whose std is below 0.001 is taken as flat and skipped.
                if (mm.StdMatrixColumn(Y)[0, 0] < 0.001)
                {
                    continue;
                }
                // An R^2 above 0.9 counts as a fit.
                if (Model.ComputeRSquare(Y, T) > 0.9)
                {
                    Fitted++;
                }
                else
                {
                    Unfitted++;
                }
            }
            Assert.True(Fitted == 6, $"{Fitted} networks fitted, {Unfitted} did not");
        }

        [Fact]
        public void Batches_Cover_Every_Row_Once_In_Order()
        {
            // 20 rows leave a last batch of 4, while 16 rows fill two batches exactly.
            foreach (int Rows in new[] { 20, 16 })
            {
                double[,] X = mm.CreateRandomMatrix(Rows, 2, 0, 1);
                double[,] T = mm.ExtractMatrixColumn(X, 0);
                var Batches = Model.Prepare_Batch(X, T, BatchSize: 8);

                double[,] AllX = new double[0, 2];
                double[,] AllT = new double[0, 1];
                for (int i = 0; i < Batches.Item1.Count; i++)
                {
                    AllX = mm.Append_Two_Matrix_Yaxis(AllX, Batches.Item1[i]);
                    AllT = mm.Append_Two_Matrix_Yaxis(AllT, Batches.Item2[i]);
                }
                // (Rows + 7) / 8 rounds Rows / 8 up: 3 for 20 rows and 2 for 16.
                Assert.Equal((Rows + 7) / 8, Batches.Item1.Count);
                // Stacking the batches back gives X and T unchanged, so batches keep both the row
                // order and the pairing of X with T.
                Assert.Equal(X, AllX);
                Assert.Equal(T, AllT);
            }
        }

        [Fact]
        public void Activations_And_Their_Derivatives()
        {
            double[,] X = { { -2, -0.5, 0.5, 3 } };
            double[,] Sig = Model.Sigmoid(X);
            double[,] Tan = Model.Tanh(X);
            double[,] Rel = Model.ReLU(X);
            double[,] D_Rel = Model.D_ReLU(X);
            // A central difference with step h gives the reference slope, compared to six places.
            double h = 1e-6;
            for (int j = 0; j < 4; j++)
            {
                double x = X[0, j];
                Assert.Equal(1 / (1 + Math.Exp(-x)), Sig[0, j], 12);
                Assert.Equal(Math.Tanh(x), Tan[0, j], 12);
                Assert.Equal(Math.Max(x, 0), Rel[0, j]);
                // The scalar overloads must agree with the matrix ones.
                Assert.Equal(Sig[0, j], Model.Sigmoid(x));
                Assert.Equal(Tan[0, j], Model.Tanh(x), 12);
                Assert.Equal(Rel[0, j], Model.ReLU(x));
                //The derivatives of Sigmoid and Tanh take the activation's output, that of ReLU its input
                Assert.Equal((Model.Sigmoid(x + h) - Model.Sigmoid(x - h)) / (2 * h), Model.D_Sigmoid(Sig[0, j]), 6);
                Assert.Equal((Model.Tanh(x + h) - Model.Tanh(x - h)) / (2 * h), Model.D_Tanh(Tan[0, j]), 6);
                // The expected ReLU derivative is 1 for the two positive inputs and 0 for the two
                // negative ones.
                Assert.Equal(x > 0 ? 1 : 0, Model.D_ReLU(x));
                Assert.Equal(x > 0 ? 1 : 0, D_Rel[0, j]);
            }
        }
    }
}
