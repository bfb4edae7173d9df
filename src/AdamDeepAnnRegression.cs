/*
 * Fits a fully connected feed-forward neural network with one linear output to tabular CSV data
 * and reports how well it predicts. Experiment z-scores the whole table and runs CrossValidation
 * once to pick the hidden-layer sizes and step size. It then repeats, for each run, a fresh random
 * train/test split, a call to Train and a call to Predict, maps predictions back to the target's
 * original scale and passes them to ModelPerformance. Train does mini-batch backpropagation with
 * Adam-style moment estimates over batches from Prepare_Batch, and Predict repeats the same
 * forward pass with the returned weights, so both depend on identical weight shapes and on the
 * bias entry appended last to every layer input. ModelPerformance combines RMSE, MAPE, R² and the
 * area under a regression error curve, and results are saved as CSV files under the output folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;

namespace DNNNR
{
    /// <summary>
    /// Has no fields; methods that need matrix helpers create their own mMatrix, so calls share
    /// data only through arguments, return values and the files they write.
    /// </summary>
    internal class AdamDeepAnnRegression
    {
        /// <summary>
        /// Layer-wide activation applied to a whole pre-activation column; Experiment binds it to
        /// the matrix overload of Sigmoid, Tanh or ReLU, and the same delegate goes to both Train
        /// and Predict so their forward passes match.
        /// </summary>
        public delegate double[,] ActivationFunction(double[,] x);
        /// <summary>
        /// Scalar derivative used per neuron in backpropagation; for Sigmoid and Tanh it expects
        /// the neuron's activated output, for ReLU the pre-activation, which is why Train branches
        /// on the activation when calling it.
        /// </summary>
        public delegate double DerivativeOfActivationFunction(double x);
        /// <summary>
        /// Reads data from DataLoc, writes results under SavedLoc, and repeats split-train-evaluate
        /// NumberOfRun times with the architecture chosen once by cross-validation. ActCode 1
        /// selects Tanh, 2 selects ReLU and any other value keeps Sigmoid. MaxEpochNum_CV caps
        /// epochs only during cross-validation, and the three regularization parameters reach only
        /// the per-run training.
        /// </summary>
        public void Experiment(string DataLoc = "D:/myC#/resource/Velreno_2022.csv", string SavedLoc = "D:/ModelResult_Velreno_2022",
            int ActCode=2, int NumberOfRun=2,int MaxEpochNumber = 1000, int MaxEpochNum_CV = 2, double TrainingRatio = 0.9,
            double L1_RegularizationParameter = 0, double L2_RegularizationParameter = 0, double WeightDecayParameter = 0)
        {
            // Times the whole experiment, including cross-validation and file output; the elapsed
            // milliseconds are saved at the end.
            Stopwatch st = Stopwatch.StartNew();

            mMatrix mm = new mMatrix();
            // Epoch interval for console progress during the per-run training, passed to Train as
            // DisplayInterval.
            int DeltaFigDpcy = 50;

            //Folder for saving output.
            mm.CreateFolder(SavedLoc);

            //Data reading
            double[,] DataX = mm.ReadCsvFile(DataLoc);
            int NumbRows = DataX.GetLength(0);
            int NumbCols = DataX.GetLength(1);
            // Statistics come from the raw data, before z-scoring; the last column is the target.
            double[,] MeanDataX = mm.MeanMatrixColumn(DataX);
            double[,] StdDataX = mm.StdMatrixColumn(DataX);
            // The target's own mean and standard deviation, which ZScoreRemapping uses to bring
            // z-scored targets and predictions back to original units before scoring.
            double Mean_of_T = MeanDataX[0,NumbCols-1];
            double Std_of_T = StdDataX[0,NumbCols-1];


            /* ZScore Preprocessing*/
            double[,] ZScore_DataX = mm.ZScoreNormalization(DataX);

            //Training and testing data from the main data
            int Nd_tr1 = Convert.ToInt32(NumbRows * TrainingRatio);
            // Convert.ToInt32 rounds half to even, so 125 rows at ratio 0.9 give 112.5 → 112
            // training rows and 13 test rows; the two counts always sum to the row count, which
            // RandomSamplingTrTeData needs to fill every index.
            int Nd_te1 = NumbRows - Nd_tr1;
            // Allocated once and refilled in place by every run; each run writes every row and
            // column, so nothing carries over between runs.
            double[,] TrainData1 = new double[Nd_tr1, NumbCols];
            double[,] TestData1 = new double[Nd_te1, NumbCols];

            int BatchSize = 8;

            // Both delegates are reassigned together below because Train's backpropagation assumes
            // the derivative belongs to the activation.
            ActivationFunction ActFun = Sigmoid;
            DerivativeOfActivationFunction D_ActFun = D_Sigmoid;
            
            if (ActCode == 1)
            {
                ActFun = Tanh;
                D_ActFun = D_Tanh;

            }

            if (ActCode == 2)
            {
                ActFun = ReLU;
                D_ActFun = D_ReLU;

            }



            // One row per run and one column per metric, in ModelPerformance's order: RMSE, MAPE,
            // R², proportional REC area, percent outside the ±2 SD band, percent with target above
            // prediction.
            double[,] Performance_AllRunTrain = new double[NumberOfRun, 6];
            double[,] Performance_AllRunTest = new double[NumberOfRun, 6];

            //Perform CrossValidation
            double[,] Xtr_CV = mm.RemoveLastColumn(ZScore_DataX);
            // Cross-validation sees the whole z-scored table, not a held-out split; its fold
            // splitting is independent of the per-run splits below.
            double[,] Ttr_CV = mm.ExtractMatrixColumn(ZScore_DataX, NumbCols-1);
            string SavedLoc_CV = SavedLoc + "/CV_Result";

            mm.CreateFolder(SavedLoc_CV);

            (int[] M_CV,double Gamma_CV) = CrossValidation(Xtr_CV, Ttr_CV, ActFun, D_ActFun, SavedLoc_CV, MaxEpochNumber:MaxEpochNum_CV
                ,BatchSize:BatchSize);

            // Each run reuses M_CV and Gamma_CV but trains from fresh random weights on a fresh
            // random split, so the spread across runs reflects both sources of randomness.
            for (int j=0; j<NumberOfRun; j++)
            {
                Console.WriteLine($"Current run = {j}.");
                // Draws a new random row order; TrainData1 and TestData1 are overwritten through
                // ref.
                RandomSamplingTrTeData(ZScore_DataX, Nd_tr1, Nd_te1, ref TrainData1, ref TestData1);

                double[,] Xtr_z_1 = mm.RemoveLastColumn(TrainData1);
                double[,] Ttr_z_1 = mm.ExtractMatrixColumn(TrainData1, NumbCols - 1);
                double[,] Xte_z_1 = mm.RemoveLastColumn(TestData1);
                double[,] Tte_z_1 = mm.ExtractMatrixColumn(TestData1, NumbCols - 1);
                

                double alpha = Gamma_CV;
                // A fresh copy per run keeps M_CV separate from the array handed to Train.
                int[] HiddenLayerSize = mm.CopyVectorValue(M_CV);
                
                // MaxTime keeps its default, so training stops at MaxEpochNumber epochs or about
                // 10 seconds, whichever comes first, and Train shows a message box when done.
                List<double[,]> W_Generate = Train(Xtr_z_1, Ttr_z_1, HiddenLayerSize, ActFun, D_ActFun
                    ,alpha:alpha, MaxEp:MaxEpochNumber, BatchSize:BatchSize,
                    lamdaRegL1:L1_RegularizationParameter, lamdaRegL2:L2_RegularizationParameter,lamdaWdecay:WeightDecayParameter,DisplayInterval:DeltaFigDpcy);

                
                // Predictions are in z-score units of the target and are made for both the
                // training and the test rows.
                double[,] Ytr_1 = Predict(W_Generate, Xtr_z_1, ActFun);
                double[,] Yte_1 = Predict(W_Generate, Xte_z_1, ActFun);

                // Predictions and targets are mapped back with the raw target's mean and standard
                // deviation, so RMSE and MAPE are reported in original units.
                double[,] ReScaled_Ytr_1 = mm.ZScoreRemapping(Ytr_1, Mean_of_T, Std_of_T);
                double[,] ReScaled_Ttr_1 = mm.ZScoreRemapping(Ttr_z_1, Mean_of_T, Std_of_T);
                double[,] ReScaled_Yte_1 = mm.ZScoreRemapping(Yte_1, Mean_of_T, Std_of_T);
                double[,] ReScaled_Tte_1 = mm.ZScoreRemapping(Tte_z_1, Mean_of_T, Std_of_T);

                // Both phases write to the same SavedLoc with phase-specific file names, so after
                // the loop those CSVs hold the last run's results only.
                double[,] Performance_Train = ModelPerformance(ReScaled_Ttr_1, ReScaled_Ytr_1, PhaseName:"Training", SavedLoc);
                double[,] Performance_Test = ModelPerformance(ReScaled_Tte_1, ReScaled_Yte_1, PhaseName:"Testing", SavedLoc);
                
                
                // Rows 0, 1 and 2 of each metric column are RMSE, MAPE and R².
                Console.WriteLine("Training Phase: RMSE = {0}. MAPE = {1}. R^2 = {2}." , 
                    Performance_Train[0, 0], Performance_Train[1, 0], Performance_Train[2, 0]);
                Console.WriteLine("Testing Phase: RMSE = {0}. MAPE = {1}. R^2 = {2}.",
                    Performance_Test[0, 0], Performance_Test[1, 0], Performance_Test[2, 0]);
                
                for (int i=0; i<6; i++)
                {
                    Performance_AllRunTrain[j, i] = Performance_Train[i, 0];
                    Performance_AllRunTest[j, i] = Performance_Test[i, 0];
                }
                
            }


            // MeanMatrixColumn gives a 1 x 6 row of per-metric values; transposing gives 6 x 1 so
            // mean and standard deviation can sit side by side.
            double[,] MeanPerformance_Train = mm.TransposeMatrix(mm.MeanMatrixColumn(Performance_AllRunTrain));
            double[,] MeanPerformance_Test = mm.TransposeMatrix(mm.MeanMatrixColumn(Performance_AllRunTest));

            double[,] SdPerformance_Train = mm.TransposeMatrix(mm.StdMatrixColumn(Performance_AllRunTrain));
            double[,] SdPerformance_Test = mm.TransposeMatrix(mm.StdMatrixColumn(Performance_AllRunTest));

            // Each Stat matrix is 6 x 2 (mean, standard deviation); stacking training above
            // testing gives the 12 x 2 table saved as Stat_Performance.csv.
            double[,] Stat_Train = mm.Append_Two_Matrix_Xaxis(MeanPerformance_Train, SdPerformance_Train);
            double[,] Stat_Test = mm.Append_Two_Matrix_Xaxis(MeanPerformance_Test, SdPerformance_Test);
            double[,] Stat_MeanAndSdOfPerformance = mm.Append_Two_Matrix_Yaxis(Stat_Train, Stat_Test);



            mm.WriteMatrixToCsvFile(Performance_AllRunTrain, SavedLoc + "/PerformanceTrainAllRuns.csv");
            mm.WriteMatrixToCsvFile(Performance_AllRunTest, SavedLoc + "/PerformanceTestAllRuns.csv");
            mm.WriteMatrixToCsvFile(Stat_MeanAndSdOfPerformance, SavedLoc + "/Stat_Performance.csv");
            
            Console.WriteLine("Mean Training Performance:");
            mm.PrintMatrix("MeanPerformance_Train", MeanPerformance_Train);
            Console.WriteLine("Mean Testing Performance:");
            mm.PrintMatrix("MeanPerformance_Test", MeanPerformance_Test);


            // ElapsedMilliseconds is a long; it is stored as a double in a 1 x 1 matrix so the
            // same CSV writer can save it.
            double Computational_Time = st.ElapsedMilliseconds;
            double[,] Comp_Time = new double[,] { { Computational_Time } };

            mm.WriteMatrixToCsvFile(Comp_Time, SavedLoc + "/TotalComputationalTime.csv");
        }


        /// <summary>
        /// Picks hidden-layer sizes and step size by 5-fold cross-validation over the candidate
        /// lists, scoring each candidate by mean test-fold RMSE in z-score units. Unless given
        /// explicitly, weight decay here defaults to 0.00001 and L1/L2 to zero; Experiment passes
        /// only the epoch cap and batch size. Returns the best layer sizes and step size and saves
        /// them to CV_Result.csv in SavedLoc.
        /// </summary>
        public (int[], double) CrossValidation(double[,] Xtr_z, double[,] Ttr_z, ActivationFunction ActFun, DerivativeOfActivationFunction D_ActFun, string SavedLoc
            , int MaxEpochNumber = 100, int BatchSize = 8, double L1_RegularizationParameter = 0, double L2_RegularizationParameter = 0, double WeightDecayParameter = 0.00001)
        {
            mMatrix mm = new mMatrix();
            List<double[,]> Xtr_CV_Fold = new List<double[,]>();
            List<double[,]> Ttr_CV_Fold = new List<double[,]>();
            List<double[,]> Xte_CV_Fold = new List<double[,]>();
            List<double[,]> Tte_CV_Fold = new List<double[,]>();
            int NumFold = 5;

            // Features and target are rejoined because CrossFoldSeparation_Reg expects the target
            // as the last column.
            double[,] MergeData_Z = mm.Append_Two_Matrix_Xaxis(Xtr_z, Ttr_z);

            // Fills the four lists with NumFold entries each; entry k of the test lists is fold k
            // and entry k of the training lists is every other fold stacked.
            CrossFoldSeparation_Reg(ref Xtr_CV_Fold, ref Ttr_CV_Fold, ref Xte_CV_Fold, ref Tte_CV_Fold
                            , Data: MergeData_Z, FoldNum: NumFold);

            /*M_seq is a sequences of numbers of node of each hidden layer (number of hidden layer could vary)*/
            List<int[]> M_seq = new List<int[]>();


            /*Gamma_seq is a sequence of candidates of step size*/
            double[] Gamma_seq = new double[1];

            /* By default, ReLU uses 6 hidden layers of 6 nodes, other activations use 4 hidden layers of 8 nodes*/
            if (ActFun == ReLU)
            {
                // The comparison above is true only when ActFun wraps this instance's ReLU method,
                // as with ActCode 2; with one candidate per list the search evaluates a single
                // combination.
                int[] VecX = { 6, 6, 6, 6, 6, 6 }; // 6 hidden layers, 6 nodes for each layer.
                M_seq.Add(VecX);
                Gamma_seq[0] = 0.01;
            }   
            else
            {
                int[] VecX = { 8,8,8,8 }; // 4 hidden layers, 8 nodes for each layer.
                M_seq.Add(VecX);
                Gamma_seq[0] = 0.01;
            }

            

            
            
            int M_length = M_seq.Count;
            int Gamma_length = Gamma_seq.Length;

            // Starts above any realistic z-scored RMSE, so the first finite average replaces it; a
            // NaN average never compares lower, and then the defaults on the next two lines are
            // returned.
            double Best_PerFormance = 100000;
            int[] Best_M = M_seq[0];
            double Best_Gamma = Gamma_seq[0];


            // Product of candidate counts, used only for the progress percentage; with one
            // candidate each it is 1, so progress prints 100% after the only combination.
            double Total_Combination = M_length * Gamma_length;

            //Perform CV for Parameter Identification
            Console.WriteLine("Performing CV for parameter identification.");

            double CV_Progress = 0;
            for (int iM = 0; iM < M_length; iM++)
            {
                for (int iGamma = 0; iGamma < Gamma_length; iGamma++)
                {
                    int[] M = M_seq[iM];
                    double Gamma = Gamma_seq[iGamma];

                    double PerFormanceValue = 0;
                    for (int iFold = 0; iFold < NumFold; iFold++)
                    {
                        double[,] Xtr_z_Fold = Xtr_CV_Fold[iFold];
                        double[,] Ttr_z_Fold = Ttr_CV_Fold[iFold];
                        double[,] Xte_z_Fold = Xte_CV_Fold[iFold];
                        double[,] Tte_z_Fold = Tte_CV_Fold[iFold];


                        int DisplayInterval = 0;

                        // Each fold starts from new random weights, so repeating a candidate gives
                        // a different score; DisplayInterval 0 keeps Train silent here.
                        List<double[,]> W_Generate = Train(Xtr_z_Fold, Ttr_z_Fold, M, ActFun, D_ActFun, alpha: Gamma, MaxEp: MaxEpochNumber, BatchSize:BatchSize,
                            lamdaRegL1: L1_RegularizationParameter, lamdaRegL2: L2_RegularizationParameter, lamdaWdecay: WeightDecayParameter, 
                            DisplayInterval: DisplayInterval);

                        
                        double[,] Yte_z = Predict(W_Generate, Xte_z_Fold, ActFun);


                        // RMSE is symmetric in its two arguments, so their order does not change
                        // the score.
                        double PerFormanceValue_CurrentFold = ComputeRmse(Yte_z, Tte_z_Fold);

                        PerFormanceValue += PerFormanceValue_CurrentFold;

                    }

                    double Avg_Performance_AllFolds = PerFormanceValue/ NumFold;

                    // Strict less-than keeps the earlier candidate on ties.
                    if (Avg_Performance_AllFolds < Best_PerFormance)
                    {
                        Best_M = mm.CopyVectorValue(M); // Number of hidden layer nodes
                        Best_Gamma = Gamma;//Step size
                        Best_PerFormance = Avg_Performance_AllFolds; //Performance
                    }


                    CV_Progress = CV_Progress + 1;
                    Console.WriteLine($"Current CV progress = {CV_Progress * 100 / Total_Combination}%.");
                }
                
            }
            
            int Best_M_Length = Best_M.Length;

            double[,] Matrix_OF_CV= new double[1, 2 + Best_M_Length]; // First column: Performance value. Second column Gamma. 3rd+ Best_M
            Matrix_OF_CV[0, 0] = Best_PerFormance;
            Matrix_OF_CV[0, 1] = Best_Gamma;

            // Layer sizes fill columns 2 onward; for the ReLU default the saved row is [RMSE,
            // 0.01, 6, 6, 6, 6, 6, 6], eight columns.
            for (int iBestM=2; iBestM<Best_M_Length+2; iBestM++)
            {
                Matrix_OF_CV[0, iBestM] = Best_M[iBestM-2];
            }


            //Save Result of CV
            mm.WriteMatrixToCsvFile(Matrix_OF_CV, SavedLoc + "/CV_Result.csv");

            return (Best_M, Best_Gamma);
        }



        /// <summary>
        /// Trains a network whose hidden layer sizes are M and whose single output is linear,
        /// returning L = M.Length + 1 weight matrices. W[i] has one row per neuron of layer i and
        /// one column per input plus a last bias column. Ttr_z must be one column aligned row by
        /// row with Xtr_z. Training ends after MaxEp epochs or once elapsed time, checked after
        /// each full epoch, reaches MaxTime seconds, so the last epoch may run past it.
        /// </summary>
        public List<double[,]> Train(double[,] Xtr_z, double[,] Ttr_z, int[] M, ActivationFunction ActFun, DerivativeOfActivationFunction D_ActFun
            , double alpha = 0.01, int MaxEp = 100, int BatchSize = 16, double lamdaRegL1 = 0.0001, double lamdaRegL2 = 0.0001, double lamdaWdecay = 0.0001, int DisplayInterval = 20, double MaxTime = 10)
        {
            mMatrix mm = new mMatrix();

            // For M = {6,6,6,6,6,6}, L is 7: six hidden-layer matrices plus the output matrix.
            int L = M.Length + 1;//the number of W matrices 

            int Input_Size = Xtr_z.GetLength(1);

            //List storing Parameters and intermediate results 
            List<double[,]> W = new List<double[,]>();
            // G_W holds the gradient summed over the current batch and is rebuilt for each batch;
            // the two Adaptive lists keep Adam's first and second moment estimates for the whole
            // call.
            List<double[,]> G_W = new List<double[,]>();
            List<double[,]> Adaptive_G_W = new List<double[,]>();
            List<double[,]> Adaptive_G_W_Sq = new List<double[,]>();


            // Standard deviation of the Gaussian initial weights; bias columns are drawn the same
            // way.
            double sd = 0.2;

#region
            //////////////////////////
            //// Generating initial set/matrix of Weight(input to hidden layers, hidden to hidden layers, hidden layer to output)       


            for (int i = 0; i < L; i++)
            {
                if (i == 0)
                {
                    // First layer reads Input_Size features plus the bias entry; for 5 features
                    // and M[0] = 8 this is an 8 x 6 matrix.
                    double[,] W0 = mm.GenerateStandardGaussianRandMatrix(M[0], Input_Size + 1, 0, sd);
                    W.Add(W0);

                    double[,] G_W0 = mm.CreatZerosMatrix(M[0], Input_Size + 1);
                    Adaptive_G_W.Add(G_W0);
                    Adaptive_G_W_Sq.Add(mm.CopyMatrixValue(G_W0));
                }
                else if (i == L - 1) // At the output layer
                {
                    // Output layer has one neuron reading the last hidden layer plus bias.
                    double[,] W_end = mm.GenerateStandardGaussianRandMatrix(1, M[i - 1] + 1, 0, sd);
                    W.Add(W_end);

                    double[,] G_W_end = mm.CreatZerosMatrix(1, M[i - 1] + 1);
                    Adaptive_G_W.Add(G_W_end);
                    Adaptive_G_W_Sq.Add(mm.CopyMatrixValue(G_W_end));
                }
                else
                {
                    double[,] W1 = mm.GenerateStandardGaussianRandMatrix(M[i], M[i - 1] + 1, 0, sd);
                    W.Add(W1);

                    double[,] G_W1 = mm.CreatZerosMatrix(M[i], M[i - 1] + 1);
                    Adaptive_G_W.Add(G_W1);
                    Adaptive_G_W_Sq.Add(mm.CopyMatrixValue(G_W1));
                }
            }



            //////////////////////////
#endregion
            int[] M_vector = new int[L];
            // Neuron count per weight matrix with 1 for the output; for M = {8,8,8,8} it is
            // {8,8,8,8,1}, and backpropagation uses it to size each layer's error column.
            M_vector[L - 1] = 1;
            for (int i = 0; i < L - 1; i++)
            {
                M_vector[i] = M[i];
            }


            ////// Preparing Batch
            var XT = Prepare_Batch(Xtr_z, Ttr_z, BatchSize: BatchSize);

            // Batches keep the row order of Xtr_z; rows are not reshuffled between epochs.
            List<double[,]> Input_Batch = XT.Item1;
            List<double[,]> Output_Batch = XT.Item2;

            int Num_Batch = Input_Batch.Count;
            int[] Num_Batch_Size = new int[Num_Batch];
            for (int i = 0; i < Num_Batch; i++)
            {
                // The last batch may be shorter, so each batch's own row count is kept and later
                // divides its gradient sum.
                Num_Batch_Size[i] = Input_Batch[i].GetLength(0);
            }

            /////////////////////

            /////////////// Training phase
            double ep = 0; // Counting number of updating the weight

            // Wall clock for the MaxTime limit, started after batching.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            double TimeElapsed = 0;
            int TrEp = 0;

            // Both conditions are read only between epochs, so an epoch that has started always
            // completes.
            while (TrEp < MaxEp & TimeElapsed < MaxTime)
            {
                if (DisplayInterval != 0)
                {
                    // Logs at epochs 0, DisplayInterval, 2·DisplayInterval and so on;
                    // DisplayInterval 0 skips the division entirely.
                    Math.DivRem(TrEp, DisplayInterval, out int RemainOfEP);
                    if (RemainOfEP == 0)
                    {
                        Console.WriteLine("ep = {0}.", TrEp);
                    }
                }

                //We process the batches of data one by one
                for (int i_batch = 0; i_batch < Num_Batch; i_batch++)
                {
                    //We have to loop over data within a batch
                    //Consider one batch. Within a batch, we will accumulate a Gradient 
                    G_W.Clear(); //Init

                    // Zero matrices shaped like W so per-sample contributions can be summed over
                    // the batch.
                    for (int i = 0; i < L; i++)
                    {
                        //Allocate and init 
                        if (i == 0)
                        {
                            //At input layer
                            double[,] G_W0 = mm.CreatZerosMatrix(M[0], Input_Size + 1);
                            G_W.Add(G_W0);
                        }
                        else if (i == L - 1)
                        {
                            //At output layer
                            double[,] G_W_end = mm.CreatZerosMatrix(1, M[i - 1] + 1);
                            G_W.Add(G_W_end);
                        }
                        else
                        {
                            double[,] G_W1 = mm.CreatZerosMatrix(M[i], M[i - 1] + 1);
                            G_W.Add(G_W1);
                        }
                    }



                    for (int iData = 0; iData < Num_Batch_Size[i_batch]; iData++)
                    {
                        // One sample as a 1 x Input_Size row; the forward pass works on columns,
                        // so it is transposed and given a trailing bias 1.
                        double[,] TrainInputData_z = mm.ExtractMatrixRow(Input_Batch[i_batch], iData);

                        // X[i] is the bias-extended input to W[i], S[i] the pre-activation
                        // W[i]·X[i], and H[i] the layer output; backpropagation reads all three
                        // again.
                        List<double[,]> X = new List<double[,]>(); // Inputs
                        List<double[,]> S = new List<double[,]>(); // Hidden layer
                        List<double[,]> H = new List<double[,]>(); // Outputs


                        for (int i = 0; i < L; i++)
                        {
                            if (i == 0)
                            {
                                double[,] Xtr_z_Transpose = mm.TransposeMatrix(TrainInputData_z);
                                double[,] Xtr_z_Transpose_RhAddBias = AddBias_Column(Xtr_z_Transpose);

                                X.Add(Xtr_z_Transpose_RhAddBias);

                                // (M[0] x (Input_Size + 1)) times ((Input_Size + 1) x 1) gives an
                                // M[0] x 1 pre-activation column.
                                double[,] X0 = mm.MultiplyMatrix(W[0], Xtr_z_Transpose_RhAddBias);

                                S.Add(X0);

                                double[,] OutputFrom_ActFun = ActFun(X0);

                                H.Add(OutputFrom_ActFun);

                            }
                            else if (i > 0 & i < L - 1)
                            {
                                // Add bias to  i_1th layer Output
                                double[,] H_i_1 = AddBias_Column(H[i - 1]);

                                X.Add(H_i_1);

                                // G( w_i*H(i-1) )
                                double[,] Si = mm.MultiplyMatrix(W[i], X[i]);
                                S.Add(Si);

                                double[,] OutputFrom_ActFun = ActFun(Si);

                                H.Add(OutputFrom_ActFun);
                            }
                            else // if i == L-1 i.e., at the output layer, we do not apply Thresh Hold Function
                            {
                                // Add bias to  i_1th layer Output
                                double[,] H_i_1 = AddBias_Column(H[i - 1]);

                                X.Add(H_i_1);

                                // w_i*H(i-1)
                                double[,] Si = mm.MultiplyMatrix(W[i], X[i]);
                                S.Add(Si);

                                // The output layer is linear, so its output equals its
                                // pre-activation.
                                double[,] CopyValue = mm.CopyMatrixValue(Si);

                                H.Add(CopyValue);
                            }
                        }

                        // Output from Multilayer perceptron
                        double O = H[L - 1][0, 0];

                        // Cost measurement
                        double Diff = Output_Batch[i_batch][iData, 0] - O;



                        ///////////////// We then compute an error signal for all hidden layer and output layer
                        List<double[,]> Delta = new List<double[,]>();

                        // Placeholders so Delta can be assigned by index while walking from the
                        // output layer down to layer 0.
                        for (int i = 0; i < L; i++)
                        {
                            double[,] C = new double[1, 1]; //Place holder
                            Delta.Add(C);
                        }

                        // Walking downward is needed because each hidden layer's error uses
                        // Delta[i + 1] from the layer above.
                        for (int i = L - 1; i > -1; i--) // Start from  L-1 i.e. the output layer  to 1st hidden layer
                        {
                            if (i == L - 1)
                            {
                                // The output has one neuron, so its error is target minus output;
                                // with squared error and a linear output, Diff·X is the negative
                                // gradient, which is why the later update adds rather than
                                // subtracts.
                                int NumberElementDelta = M_vector[i];

                                double[,] DeltaI_L = new double[NumberElementDelta, 1];


                                for (int j = 0; j < NumberElementDelta; j++) // Since at the final layer
                                {
                                    DeltaI_L[j, 0] = Diff; // We used the difference of network output as an error in the final layer (output layer)
                                }

                                //  G_Wi <= Deltai*X(i-1)
                                double[,] G_Wi_end = mm.MultiplyMatrix(DeltaI_L, mm.TransposeMatrix(X[i])); // G_Wi is dW_i for the incremental dW_i


                                // Adds this sample's contribution; the later division by the batch
                                // size turns the sum into a mean.
                                G_W[i] = mm.Add2Matrix(G_W[i], G_Wi_end);

                                Delta[i] = mm.CopyMatrixValue(DeltaI_L);
                            }
                            else // Other than the final layer (output layer)
                            {
                                // Layer i has M_vector[i] neurons and the layer above has
                                // M_vector[i + 1].
                                int NumberElementDelta = M_vector[i];

                                int NumberElementDelta_1 = M_vector[i + 1];


                                double[,] DeltaI = new double[NumberElementDelta, 1];
                                double[,] DeltaI_Tranpose = new double[NumberElementDelta, 1];

                                // We sum up all signals from all neuron above layer i (multiplied with the weights)
                                for (int j = 0; j < NumberElementDelta; j++)
                                {
                                    // j stops at layer i's neuron count, so the last (bias) column
                                    // of W[i + 1] never passes error back; the constant bias input
                                    // has no weights feeding it.
                                    for (int j_1 = 0; j_1 < NumberElementDelta_1; j_1++)
                                    {
                                        DeltaI[j, 0] += Delta[i + 1][j_1, 0] * W[i + 1][j_1, j];
                                    }

                                    // ReLU's derivative is taken at the pre-activation S, while
                                    // D_Sigmoid and D_Tanh are written in terms of the output H,
                                    // as y(1 − y) and 1 − y²; the scalar D_ReLU returns 1 at
                                    // exactly zero.
                                    if (ActFun == ReLU) //ReLU
                                    {
                                        DeltaI_Tranpose[j, 0] = DeltaI[j, 0] * D_ActFun(S[i][j, 0]);
                                    }
                                    else
                                    {
                                        DeltaI_Tranpose[j, 0] = DeltaI[j, 0] * D_ActFun(H[i][j, 0]);
                                    }

                                }



                                //  Wi=Wi+a*Deltai*X(i-1)'
                                double[,] G_Wi = mm.MultiplyMatrix(DeltaI_Tranpose, mm.TransposeMatrix(X[i]));

                                // The outer product of the error column with the bias-extended
                                // input row has the shape of W[i].
                                G_W[i] = mm.Add2Matrix(G_W[i], G_Wi);


                                // Stored for layer i − 1, which reads it on the next iteration.
                                Delta[i] = mm.CopyMatrixValue(DeltaI_Tranpose);
                            }

                        }//End of  for i=L to 1

                    }//End of each training data

                    // Adam update of every weight, applied once per batch after all its samples
                    // are summed.
                    for (int i = 0; i < L; i++)
                    {
                        (int G_W_I_RowSize, int G_W_I_ColSize) = mm.Size(G_W[i]);

                        // Usual Adam decay rates and the small epsilon that keeps the step
                        // denominator away from zero.
                        double beta1 = 0.9;
                        double beta2 = 0.999;
                        double epsilon = 0.00000001;

                        for (int j = 0; j < G_W_I_RowSize; j++)
                        {
                            for (int k = 0; k < G_W_I_ColSize; k++)
                            {
                                // Batch mean of the descent direction with L2 and L1 penalty terms
                                // subtracted so the update pulls weights toward zero; with both
                                // lambdas zero, as Experiment passes by default, only the mean
                                // remains.
                                G_W[i][j, k] = G_W[i][j, k] / Num_Batch_Size[i_batch] //Mean of gradient
                                                - lamdaRegL2 * (W[i][j, k]) // L2 Regularization so W-->minimum (Ridge Regression)
                                                - lamdaRegL1 * Math.Sign(W[i][j, k]) // L1 Regularization so W --> often equal to zeros
                                                ;

                                // First moment: exponentially weighted mean of the gradient,
                                // taking 10% of the new value.
                                Adaptive_G_W[i][j, k] = beta1 * Adaptive_G_W[i][j, k]
                                                        + (1 - beta1) * G_W[i][j, k];


                                // Second moment: weighted mean of the squared gradient, taking
                                // 0.1% of the new value.
                                Adaptive_G_W_Sq[i][j, k] = beta2 * Adaptive_G_W_Sq[i][j, k]
                                                            + (1 - beta2) * G_W[i][j, k] * G_W[i][j, k];

                                // ep grows by one per weight element updated, not once per batch,
                                // so the correction divisors 1 − beta^ep approach 1 within a few
                                // thousand element updates.
                                ep += 1;

                                // At ep = 1 the divisor is 1 − 0.9 = 0.1, so the first moment is
                                // scaled up tenfold to offset its zero start.
                                double Adaptive_G_W_Unbaised = Adaptive_G_W[i][j, k] / (1 - Math.Pow(beta1, ep));
                                double Adaptive_G_W_Sq_Unbaised = Adaptive_G_W_Sq[i][j, k] / (1 - Math.Pow(beta2, ep));
                                //Wi=Wi+a*Deltai*X(i-1)'


                                W[i][j, k] = W[i][j, k] + (alpha * Adaptive_G_W_Unbaised / (epsilon + Math.Sqrt(Math.Abs(Adaptive_G_W_Sq_Unbaised))))
                                             - lamdaWdecay * W[i][j, k];//Semi dynamic Stepsize
                            }
                        }
                    }

                    
                }//End of  for each batch


                
                // One epoch is a pass over all batches; TimeElapsed is refreshed only here, where
                // the while condition next reads it.
                TrEp += 1;
                TimeElapsed = sw.Elapsed.TotalSeconds;

            }//End of while


            
            // MessageBox.Show is modal, so this blocks until dismissed, once per Train call,
            // including every cross-validation fold and every run.
            MessageBox.Show("Training time = " + Convert.ToString(TimeElapsed) + "(sec).");
            


            // Predict needs this list and the same activation to reproduce the network.
            return W;
        }

        /// <summary>
        /// Repeats Train's forward pass for each row of Xtr_z with weights W and returns an N x 1
        /// column of outputs in the training targets' units. Xtr_z needs one column fewer than W[0]
        /// has, and ActFun must be the activation used in training.
        /// </summary>
        public double[,] Predict(List<double[,]> W, double[,] Xtr_z, ActivationFunction ActFun)
        {

            mMatrix mm = new mMatrix();


            int L = W.Count;//the number of W matrices i.e., Number of hidden layers + one.
                            //The last is the parameters between last hidden layer and output layer

            int Xtr_z_RowSize = Xtr_z.GetLength(0);
            double[,] TrainOutputData = new double[Xtr_z_RowSize, 1];




            // Rows are independent, so output row i_data is the prediction for input row i_data.
            for (int i_data = 0; i_data < Xtr_z_RowSize; i_data++)
            {
                double[,] X_i = mm.ExtractMatrixRow(Xtr_z, i_data);


                List<double[,]> X = new List<double[,]>(); //Inputs
                List<double[,]> S = new List<double[,]>(); //Hidden
                List<double[,]> H = new List<double[,]>(); //Outputs



                for (int i = 0; i < L; i++)
                {
                    if (i == 0)
                    {
                        double[,] Xi_Transpo = mm.TransposeMatrix(X_i);
                        double[,] Xi_TransposoRhAddBias = AddBias_Column(Xi_Transpo);

                        X.Add(Xi_TransposoRhAddBias);

                        double[,] X0 = mm.MultiplyMatrix(W[0], Xi_TransposoRhAddBias);

                        S.Add(X0);

                        double[,] OutputFrom_ActFun = ActFun(X0);

                        H.Add(OutputFrom_ActFun);

                    }
                    else if (i > 0 & i < L - 1)// At the hidden layer
                    {
                        // Add bias to  i_1th layer Output

                        double[,] H_i_1 = AddBias_Column(H[i - 1]);

                        X.Add(H_i_1);


                        // G( w_i*H(i-1) )
                        double[,] Si = mm.MultiplyMatrix(W[i], X[i]);

                        S.Add(Si);

                        double[,] OutputFrom_ActFun = ActFun(Si);

                        H.Add(OutputFrom_ActFun);

                    }
                    else // if i == L-1, at the output layer, we do not apply Thresh Hold Function
                    {
                        // Add bias to  i_1th layer Output
                        double[,] H_i_1 = AddBias_Column(H[i - 1]);

                        X.Add(H_i_1);

                        // w_i*H(i-1)
                        double[,] Si = mm.MultiplyMatrix(W[i], X[i]);
                        S.Add(Si);

                        double[,] CopyValue = mm.CopyMatrixValue(Si);

                        H.Add(CopyValue);
                    }
                }//End of for i


                double O = H[L - 1][0, 0];// Output from Multilayer perceptron

                TrainOutputData[i_data, 0] = O;
            }


            return TrainOutputData;
        }


        /// <summary>
        /// Splits rows into consecutive batches of BatchSize, keeping row order, and returns
        /// matching feature and target lists; 20 rows at size 8 give rows 0–7, 8–15 and 16–19.
        /// </summary>
        public (List<double[,]>, List<double[,]>) Prepare_Batch(double[,] Xtr_z, double[,] Ttr_z, int BatchSize)
        {
            mMatrix mm = new mMatrix();

            List<double[,]> TrData_Batched = new List<double[,]>();
            List<double[,]> OutputData_Batched = new List<double[,]>();

            int TrDataLength = Xtr_z.GetLength(0);

            int SubLength = BatchSize;

            int a = 0;
            // b is the inclusive last row of the first batch.
            int b = a + SubLength - 1;

            List<int> Vec_a = new List<int>();
            List<int> Vec_b = new List<int>();

            Vec_a.Add(a);
            Vec_b.Add(b);

            // Continues while a further batch start lies before the last full batch; when the row
            // count is a multiple of BatchSize it stops there, so 16 rows at size 8 give 0–7 and
            // 8–15.
            while (a < TrDataLength - SubLength)
            {
                a += SubLength;
                b = a + SubLength - 1;

                int b_Current = b;
                if (b >= TrDataLength)
                {
                    // Clamps the end to the last row: b + (N − b) − 1 = N − 1.
                    b = b + (TrDataLength - b_Current) - 1;
                }

                Vec_a.Add(a);
                Vec_b.Add(b);

            }


            int Vec_Length = Vec_a.Count;

            for (int i = 0; i < Vec_Length; i++)
            {
                // The same index vector slices features and targets so samples stay paired.
                int[] Num_VecI = mm.CreateIndexVector(Vec_a[i], Vec_b[i]);
                double[,] TrData_VecI = mm.ExtractMultipleRows(Xtr_z, Num_VecI);
                double[,] Output_VecI = mm.ExtractMultipleRows(Ttr_z, Num_VecI);


                TrData_Batched.Add(TrData_VecI);
                OutputData_Batched.Add(Output_VecI);
            }


            return (TrData_Batched, OutputData_Batched);
        }


        /// <summary>
        /// Takes a column vector and returns one with an extra last row holding 1, the bias input
        /// matched by the last column of each weight matrix; only column 0 of x is read.
        /// </summary>
        public double[,] AddBias_Column(double[,] x)
        {
            int RowSize = x.GetLength(0);
            double[,] X_BiasAdded = new double[RowSize + 1, 1];

            X_BiasAdded[RowSize, 0] = 1;
            for (int i = 0; i < RowSize; i++)
            {
                X_BiasAdded[i, 0] = x[i, 0];
            }

            return X_BiasAdded;
        }

        /// <summary>
        /// Row counterpart of AddBias_Column: a 1 x (n + 1) row ending in 1; only row 0 of x is
        /// read.
        /// </summary>
        public double[,] AddBias_Row(double[,] x)
        {
            int ColumnSize = x.GetLength(1);
            double[,] X_BiasAdded = new double[1, ColumnSize + 1];

            X_BiasAdded[0, ColumnSize] = 1;
            for (int i = 0; i < ColumnSize; i++)
            {
                X_BiasAdded[0, i] = x[0, i];
            }

            return X_BiasAdded;
        }


        /// <summary>
        /// Undoes z-scoring for one variable: Xz = 1.5 with mean 10 and std 2 gives 13.
        /// </summary>
        public double ConvertInputVarToOriginalRange(double[] MeanData, double[] StdData, double Xz, int VarIdx)
        {
            double X = Xz * StdData[VarIdx] + MeanData[VarIdx];
            return X;
        }


        /// <summary>
        /// Mean of squared differences over Y_O's rows, first column only; Data_Y needs at least as
        /// many rows, and an empty input gives 0/0 = NaN.
        /// </summary>
        public double ComputeMse(double[,] Y_O, double[,] Data_Y)
        {
            double Mse_error = 0;
            for (int i = 0; i < Y_O.GetLength(0); i++)
            {

                Mse_error += (Y_O[i, 0] - Data_Y[i, 0]) * (Y_O[i, 0] - Data_Y[i, 0]);
            }
            Mse_error = Mse_error / Y_O.GetLength(0);

            return Mse_error;
        }

        /// <summary>
        /// Same sum as ComputeMse, then a square root; differences 1 and 3 give mean square 5 and
        /// about 2.236.
        /// </summary>
        public double ComputeRmse(double[,] Y_O, double[,] Data_Y)
        {
            double Mse_error = 0;
            for (int i = 0; i < Y_O.GetLength(0); i++)
            {

                Mse_error += (Y_O[i, 0] - Data_Y[i, 0]) * (Y_O[i, 0] - Data_Y[i, 0]);
            }
            Mse_error = Mse_error / Y_O.GetLength(0);

            Mse_error = Math.Sqrt(Mse_error);
            return Mse_error;
        }

        /// <summary>
        /// Scores predictions Ytr against targets Ttr, single columns in original units, writes
        /// per-phase CSVs into SavedLoc and returns a 6 x 1 column: RMSE, MAPE, R², REC area
        /// divided by its largest error, percent of targets outside the ±2 SD band, and percent of
        /// targets above their prediction.
        /// </summary>
        public double[,] ModelPerformance(double[,] Ttr, double[,] Ytr, string PhaseName
            , string SavedLoc)
        {
            mMatrix mm = new mMatrix();

            double[,] Residual = mm.Substract2Matrix(Ttr, Ytr);
            double[,] AbsResidual = mm.AbsMatrix(Residual);

            // The band uses the standard deviation of the absolute residuals, not of the signed
            // ones.
            double SdOfResidual = mm.StdMatrixColumn(AbsResidual)[0, 0];

            int Np = Ttr.GetLength(0);

            double[,] YpUpper2SD = new double[Np, 1];
            double[,] YpLower2SD = new double[Np, 1];


            double NumberAOutside2SD = 0;
            double NumberAYOver = 0;

            for (int i = 0; i < Np; i++)
            {
                YpUpper2SD[i, 0] = Ytr[i, 0] + 2 * SdOfResidual;
                YpLower2SD[i, 0] = Ytr[i, 0] - 2 * SdOfResidual;

                // Counts targets outside prediction ± 2·SD; with Np = 10 and 3 outside, PiAndD is
                // 30.
                if (Ttr[i, 0] > YpUpper2SD[i, 0] | Ttr[i, 0] < YpLower2SD[i, 0])
                {
                    NumberAOutside2SD += 1;
                }

                // A target exactly equal to its prediction counts neither as above nor as outside.
                if (Ttr[i, 0] - Ytr[i, 0] > 0) //A is above Y
                {
                    NumberAYOver += 1;
                }




            }
            // Both counts become percentages of Np; they are doubles, so the division is not
            // truncated.
            double PiAndD = (NumberAOutside2SD * 100) / Np;
            double PiAsD = (NumberAYOver * 100) / Np;

            double[,] A_Y_UpperSd_LowerSd = mm.Append_Two_Matrix_Xaxis(Ttr, Ytr);
            double[,] A_Ytr_UpperSd_LowerSd = mm.Append_Two_Matrix_Xaxis(A_Y_UpperSd_LowerSd, YpUpper2SD);
            A_Ytr_UpperSd_LowerSd = mm.Append_Two_Matrix_Xaxis(A_Ytr_UpperSd_LowerSd, YpLower2SD);


            double Rmse = ComputeRmse(Ttr, Ytr); //Root Mean Square Error
            // ComputeMape replaces any zero in Ttr or Ytr with 0.00001 in place, so
            // RegressionErrorCCurve below sees the replaced values.
            double Mape = ComputeMape(Ttr, Ytr); // Mean Absolute Percentage Error
            double RSquare = ComputeRSquare(Ytr, Ttr);


            // The curve is built from percentage errors relative to the targets.
            double[,] REEC = RegressionErrorCCurve(Ttr, Ytr);
            double PropAreaUnderREECC = ComputePropAreaUnderREECC(REEC);

            // The phase name goes into each file name so training and testing outputs sit side by
            // side in one folder.
            mm.WriteMatrixToCsvFile(A_Y_UpperSd_LowerSd, SavedLoc + "/Result_" + PhaseName + "Phase.csv");
            mm.WriteMatrixToCsvFile(Residual, SavedLoc + "/Residual" + PhaseName + "Phase.csv");
            mm.WriteMatrixToCsvFile(AbsResidual, SavedLoc + "/AbsoluteResidual" + PhaseName + "Phase.csv");
            mm.WriteMatrixToCsvFile(REEC, SavedLoc + "/REECurve" + PhaseName + "Phase.csv");

            return new double[,] { { Rmse },
                                { Mape },
                                { RSquare },
                                { PropAreaUnderREECC },
                                {PiAndD },
                                {PiAsD }
            };
        }

        /// <summary>
        /// Mean absolute percentage error relative to Data_Y. Zeros in either array are overwritten
        /// with 0.00001 in the caller's arrays before dividing; a zero target with prediction 1
        /// then adds about 99999 to the sum before the ×100 scaling.
        /// </summary>
        public double ComputeMape(double[,] Data_Y, double[,] Y_O)
        {
            double Mape_Error = 0;
            for (int i = 0; i < Data_Y.GetLength(0); i++)
            {
                if (Data_Y[i, 0] == 0)
                {
                    Data_Y[i, 0] = 0.00001;
                }

                if (Y_O[i, 0] == 0)
                {
                    Y_O[i, 0] = 0.00001;
                }

                Mape_Error += Math.Abs((Data_Y[i, 0] - Y_O[i, 0]) / Data_Y[i, 0]);
            }
            // Scaled by 100 and averaged: errors of 10% and 30% give 20.
            Mape_Error = (Mape_Error * 100) / Data_Y.GetLength(0);

            return Mape_Error;
        }



        /// <summary>
        /// Coefficient of determination 1 − Rss/Tss with Y_O the predictions and Data_Y the
        /// targets; negative when predictions do worse than the mean, and infinite or NaN when all
        /// targets are equal so Tss is zero.
        /// </summary>
        public double ComputeRSquare(double[,] Y_O, double[,] Data_Y)
        {
            // y_bar is the mean of y
            double Sum_y = 0;
            for (int i = 0; i < Data_Y.GetLength(0); i++)
            {
                Sum_y += Data_Y[i, 0];
            }
            double mean_y = Sum_y / Data_Y.GetLength(0);

            // calculate Total sum of squares (TSS).
            // Measures total variance in the actual data set.
            double Tss = 0;
            for (int i = 0; i < Data_Y.GetLength(0); i++)
            {
                Tss += Math.Pow((Data_Y[i, 0] - mean_y), 2);
            }

            // calculate Residual sum of squares (Rss). Measures variance not explained by the regression model.
            double Rss = 0;
            for (int i = 0; i < Data_Y.GetLength(0); i++)
            {
                Rss += Math.Pow((Data_Y[i, 0] - Y_O[i, 0]), 2);
            }

            // calculating r-squared.
            double RSquare = 1 - (Rss / Tss);
            return RSquare;
        }
        /// <summary>
        /// Returns a 2 x Np curve: row 0 holds the percentage errors |actual −
        /// predicted|·100/actual in ascending order, row 1 the fraction of samples whose error is
        /// at or below each value.
        /// </summary>
        public double[,] RegressionErrorCCurve(double[,] ActualVal, double[,] PredictedVal)
        {
            /*
            Function return REE Curve
            Idea is from https://pdfs.semanticscholar.org/cb74/d9b451ae4ed10bef2158f4a42eaf84145579.pdf

            "Regression Error Characteristic Surfaces" by Bi and Bennet
            DOI http://dx.doi.org/10.1145/1081870.1081940


            #How to use REE Curve?
            You are looking for (A) Fairly flat initial curve that rapidly approaches 100% of points.
            Hence low errors, with few outliers (little error).

            Note: This is not a probability curve. Hence more North West curve is the steepest and stable,
            better the regression is.
            */
            int Np = ActualVal.GetLength(0);
            double[,] AbsError = new double[Np, 1];
            int[] Ordering = new int[Np];
            for (int i = 0; i < Np; i++)
            {
                // A zero actual value gives infinity or NaN here; in ModelPerformance such zeros
                // have already been replaced by ComputeMape.
                AbsError[i, 0] = Math.Abs((ActualVal[i, 0] - PredictedVal[i, 0])) * 100 / ActualVal[i, 0];
                Ordering[i] = i;

            }


            //To draw REE curve, we need to sort the Error vector
            //Keep in mind of that we have to also swap the order of original table
            mMatrix mm = new mMatrix();

            //bubblesort
            mm.BubbleSort(ref AbsError, ref Ordering);

            // Empirical cumulative fraction: sorted errors {1, 2, 2, 5} give counts 1, 3, 3, 4 and
            // fractions 0.25, 0.75, 0.75, 1, with ties sharing a value; the double loop takes Np²
            // comparisons.
            double[,] Prob = new double[1, Np];
            for (int j = 0; j < Np; j++)
            {
                double CurrentItem = AbsError[j, 0];
                for (int k = 0; k < Np; k++)
                {
                    if (AbsError[k, 0] <= CurrentItem)
                    {

                        Prob[0, j] += 1;
                    }
                }

            }

            for (int j = 0; j < Np; j++)
            {
                Prob[0, j] = Prob[0, j] / Np; //Normalize
            }

            double[,] T_AbsError = mm.TransposeMatrix(AbsError);

            // Row 0 errors, row 1 fractions; ComputeAreaUnderREECC relies on this layout.
            double[,] REECC = mm.Append_Two_Matrix_Yaxis(T_AbsError, Prob);

            return REECC;
        }

        /// <summary>
        /// Same curve as RegressionErrorCCurve but on absolute rather than percentage errors, with
        /// one extra point at MaxError when every error is smaller.
        /// </summary>
        public double[,] RegressionErrorCCurveRequireMaxError(double[,] ActualVal, double[,] PredictedVal, double MaxError)
        {
            /*
            Function return REE Curve
            Idea is from https://pdfs.semanticscholar.org/cb74/d9b451ae4ed10bef2158f4a42eaf84145579.pdf

            "Regression Error Characteristic Surfaces" by Bi and Bennet
            DOI http://dx.doi.org/10.1145/1081870.1081940


            #How to use REE Curve?
            You are looking for (A) Fairly flat initial curve that rapidly approaches 100% of points.
            Hence low errors, with few outliers (little error).

            Note: This is not a probability curve. Hence more North West curve is the steepest and stable,
            better the regression is.
            */
            int Np = ActualVal.GetLength(0);
            double[,] AbsError = new double[Np, 1];
            int[] Ordering = new int[Np];
            for (int i = 0; i < Np; i++)
            {
                AbsError[i, 0] = Math.Abs((ActualVal[i, 0] - PredictedVal[i, 0]));
                Ordering[i] = i;

            }


            //To draw REE curve, we need to sort the Error vector
            //Keep in mind of that we have to also swap the order of original table
            mMatrix mm = new mMatrix();

            //bubblesort
            mm.BubbleSort(ref AbsError, ref Ordering);


            // The extra point is appended after sorting, so it stays last, and its fraction is 1:
            // errors {0.5, 1} with MaxError 3 give x = {0.5, 1, 3} and fractions {1/3, 2/3, 1}.
            if (mm.FindMaxMatrix(AbsError) < MaxError)
            {
                double[,] MaxErrX = new double[1, 1];
                MaxErrX[0, 0] = MaxError;

                AbsError = mm.Append_Two_Matrix_Yaxis(AbsError, MaxErrX);

                Np = Np + 1;
            }

            double[,] Prob = new double[1, Np];
            for (int j = 0; j < Np; j++)
            {
                double CurrentItem = AbsError[j, 0];
                for (int k = 0; k < Np; k++)
                {
                    if (AbsError[k, 0] <= CurrentItem)
                    {

                        Prob[0, j] += 1;
                    }
                }

            }

            for (int j = 0; j < Np; j++)
            {
                Prob[0, j] = Prob[0, j] / Np; //Normalize
            }

            double[,] T_AbsError = mm.TransposeMatrix(AbsError);

            double[,] REECC = mm.Append_Two_Matrix_Yaxis(T_AbsError, Prob);

            return REECC;
        }




        /// <summary>
        /// Trapezoid rule over consecutive curve points from the smallest to the largest error;
        /// area before the first error is not counted and tied errors add zero width. For x = {1,
        /// 2, 5} and fractions {1/3, 2/3, 1}: 0.5 + 2.5 = 3.
        /// </summary>
        public double ComputeAreaUnderREECC(double[,] RECCurve)
        {
            mMatrix mm = new mMatrix();
            int NumCol = RECCurve.GetLength(1);

            double[,] Prob = mm.ExtractMatrixRow(RECCurve, 1);
            double[,] AbsErrorAsX = mm.ExtractMatrixRow(RECCurve, 0);
            double PropAreaUnderRECC = 0;

            // Needs x ascending, which the sort in the curve builders gives; fewer than two points
            // give area 0.
            for (int i = 0; i < NumCol - 1; i++)
            {
                double A = Prob[0, i];
                double B = Prob[0, i + 1];
                double h = AbsErrorAsX[0, i + 1] - AbsErrorAsX[0, i];

                double AreaOfTrapezoid = TrapezoidArea(A, B, h);

                PropAreaUnderRECC = PropAreaUnderRECC + AreaOfTrapezoid;
            }

            return PropAreaUnderRECC;
        }

        /// <summary>
        /// Divides the area by the largest error, putting it between 0 and 1 for non-negative
        /// errors; x = {1, 2, 5} with area 3 gives 0.6, and all-zero errors give 0/0 = NaN.
        /// </summary>
        public double ComputePropAreaUnderREECC(double[,] RECCurve)
        {
            mMatrix mm = new mMatrix();
            double[,] AbsErrorAsX = mm.ExtractMatrixRow(RECCurve, 0);
            double MaxInXAbsErrorAsX = mm.FindMaxMatrix(AbsErrorAsX);

            double AreaUnderCurve = ComputeAreaUnderREECC(RECCurve);

            return AreaUnderCurve / MaxInXAbsErrorAsX;
        }

        public double TrapezoidArea(double a, double b, double h)
        {
            double Area = (a + b) * h / 2;
            return Area;
        }

        /// <summary>
        /// Randomly partitions rows into FoldNum folds and fills the four ref lists: for each k,
        /// the test lists get fold k and the training lists get every other fold stacked in fold
        /// order. Data needs the target as its last column, and the lists are appended to, not
        /// cleared.
        /// </summary>
        public void CrossFoldSeparation_Reg(ref List<double[,]> Xtr_Folds, ref List<double[,]> Ttr_Folds, ref List<double[,]> Xte_Folds, ref List<double[,]> Tte_Folds
                    , double[,] Data, int FoldNum)
        {
            mMatrix mm = new mMatrix();
            //Separate Data to Training and Testing data


            int RowSizeD1 = Data.GetLength(0);
            int ColSizeD1 = Data.GetLength(1);

            int ColSizeD1Reduce = ColSizeD1 - 1;

            // Target is the last column; Data2 keeps the columns listed by Order, the features.
            double[,] Target = mm.ExtractMatrixColumn(Data, ColSizeD1 - 1);
            int[] Order = mm.OrderList(ColSizeD1 - 1);

            double[,] Data2 = mm.ExtractMultipleColumns(Data, Order);

            List<double[,]> XtrDat = new List<double[,]>(); //X train Data matrix
            List<double[,]> TtrDat = new List<double[,]>(); //Individual Target class of train data

            // Fold i takes positions Nvec[i] to Nvec[i + 1] − 1 of this single permutation, so
            // folds drawn from non-overlapping position ranges share no rows.
            int[] RandClust = mm.RandPermV2(RowSizeD1);
            for (int i = 0; i < FoldNum; i++)
            {
                //We use uniform distributed cluster membership. So we have to generate a vector of: from 0 to total element by equidistant
                //For example: 0,10,20,...,150. If total element is 150 (so up to 15 classes, and each class has only 10 points)
                List<int> Nvec = mm.Linspace(0, RowSizeD1, FoldNum);


                int a = Nvec[i];
                int b = Nvec[i + 1];

                List<double[,]> XTrListFold = new List<double[,]>();
                List<double[,]> TTrListFold = new List<double[,]>();

                // Rows are gathered in permuted order as single-row matrices and stacked
                // afterwards.
                for (int j = a; j < b; j++)
                {
                    int RandClustJ = RandClust[j];
                    double[,] Input = mm.ExtractMatrixRow(Data2, RandClustJ);

                    double[,] TOut = mm.ExtractMatrixRow(Target, RandClustJ);
                    XTrListFold.Add(Input);
                    TTrListFold.Add(TOut);
                }

                double[,] InputToMat = mm.ConvertListToMatrix(XTrListFold);
                double[,] TOutctToMat = mm.ConvertListToMatrix(TTrListFold);

                XtrDat.Add(InputToMat);
                TtrDat.Add(TOutctToMat);
            }




            //Find out vector of Remaining fold for each self fold
            List<int> FoldVector = mm.Linspace(0, FoldNum - 1, FoldNum - 1);

            // With 5 folds, fold 2 becomes the test set and folds 0, 1, 3, 4 are stacked in that
            // order for training.
            for (int i = 0; i < FoldNum; i++)
            {
                double[,] XtrDati = XtrDat[i];
                double[,] TtrDati = TtrDat[i];

                Xte_Folds.Add(XtrDati);
                Tte_Folds.Add(TtrDati);

                // Starts from a dummy zero row because stacking needs a matrix to append to;
                // RemoveFirstRow drops it afterwards.
                double[,] MatXtrMerged = new double[1, ColSizeD1Reduce];
                double[,] MatTtrMerged = new double[1, 1];

                List<int> FoldVectorRemainOfI = new List<int>();

                for (int j = 0; j < FoldVector.Count; j++)
                {

                    FoldVectorRemainOfI.Add(FoldVector[j]);
                }

                // Remove deletes the value i, not the element at position i; FoldVector holds fold
                // indices, so the other folds remain.
                FoldVectorRemainOfI.Remove(i); // We have to remove the current test fold (Leave one out)

                for (int j = 0; j < FoldVectorRemainOfI.Count; j++)
                {
                    int Index = FoldVectorRemainOfI[j];
                    MatXtrMerged = mm.Append_Two_Matrix_Yaxis(MatXtrMerged, XtrDat[Index]);
                    MatTtrMerged = mm.Append_Two_Matrix_Yaxis(MatTtrMerged, TtrDat[Index]);
                }

                double[,] MatXtrMerged_Shorten = mm.RemoveFirstRow(MatXtrMerged);
                double[,] MatYtrMerged_Shorten = mm.RemoveFirstRow(MatTtrMerged);

                Xtr_Folds.Add(MatXtrMerged_Shorten);
                Ttr_Folds.Add(MatYtrMerged_Shorten);
            }
        }

        /// <summary>
        /// Copies a random Nd_tr rows of Data, target column included, into TrainDataSet and the
        /// remaining Nd_te rows into TestDataSet, in place. Nd_tr + Nd_te must equal Data's row
        /// count, and both outputs must already have those row counts and Data's column count.
        /// </summary>
        public void RandomSamplingTrTeData(double[,] Data, int Nd_tr, int Nd_te, ref double[,] TrainDataSet, ref double[,] TestDataSet)
        {

            mMatrix mm = new mMatrix();

            //the last column is label

            int RowData = Data.GetLength(0);
            // ColData counts features only; the loops below add 1 back so the target column is
            // copied too.
            int ColData = Data.GetLength(1) - 1;

            int[] RandPermData = mm.RandPerm(RowData);

            int[] TrainIdxSet = new int[Nd_tr];
            int[] TestIdxSet = new int[Nd_te];

            // The first Nd_tr permutation positions become training indices and the rest test
            // indices, so no row is in both sets.
            for (int i = 0; i < RowData; i++)
            {

                if (i < TrainIdxSet.Length)
                {
                    TrainIdxSet[i] = RandPermData[i];
                }

                if (i >= TrainIdxSet.Length)
                {
                    TestIdxSet[i - TrainIdxSet.Length] = RandPermData[i];
                }
            }

            for (int i = 0; i < TrainIdxSet.Length; i++)
            {
                for (int j = 0; j < ColData + 1; j++)
                {

                    int ii = TrainIdxSet[i];

                    TrainDataSet[i, j] = Data[ii, j];

                }
            }

            for (int i = 0; i < TestIdxSet.Length; i++)
            {
                for (int j = 0; j < ColData + 1; j++)
                {
                    int ii = TestIdxSet[i];

                    TestDataSet[i, j] = Data[ii, j];
                }
            }
        }
        //Define the activation function
        public double Sigmoid(double x)
        {
            // Logistic 1/(1 + e^−x); x = 0 gives 0.5.
            return 1 / (1 + System.Math.Exp(-x));
        }


        /// <summary>
        /// Element-wise logistic on a matrix, the overload that matches ActivationFunction; very
        /// negative inputs make Exp overflow to infinity, giving 0.
        /// </summary>
        public double[,] Sigmoid(double[,] x)
        {
            int RowSize = x.GetLength(0);
            int ColSize = x.GetLength(1);

            double[,] T = new double[RowSize, ColSize];

            for (int i = 0; i < RowSize; i++)
            {
                for (int j = 0; j < ColSize; j++)
                {
                    T[i, j] = 1 / (1 + System.Math.Exp(-x[i, j]));
                }
            }

            return T;
        }

        /// <summary>
        /// Takes the sigmoid output y, not its input: at y = 0.5 the slope is 0.25.
        /// </summary>
        public double D_Sigmoid(double y)
        {
            return (y) * (1 - y);
        }

        public double Tanh(double x)
        {
            // Tanh from exponentials; for |x| above about 710 both Exp terms overflow to infinity
            // and the quotient becomes NaN.
            return (Math.Exp(x) - Math.Exp(-x)) / (Math.Exp(x) + Math.Exp(-x));
        }

        /// <summary>
        /// Takes the tanh output y; y = 0 gives slope 1.
        /// </summary>
        public double D_Tanh(double y)
        {
            return (1 - (y * y));
        }

        /// <summary>
        /// Matrix tanh matching ActivationFunction, element-wise with the same formula and overflow
        /// range as the scalar version.
        /// </summary>
        public double[,] Tanh(double[,] x)
        {
            int RowSize = x.GetLength(0);
            int ColSize = x.GetLength(1);

            double[,] T = new double[RowSize, ColSize];

            for (int i = 0; i < RowSize; i++)
            {
                for (int j = 0; j < ColSize; j++)
                {
                    T[i, j] = (Math.Exp(x[i, j]) - Math.Exp(-x[i, j])) / (Math.Exp(x[i, j]) + Math.Exp(-x[i, j]));
                }
            }

            return T;
        }

        public double ReLU(double x)
        {
            double T;

            if (x > 0)
            {
                T = x;
            }
            else
            {
                T = 0;
            }


            return T;
        }

        /// <summary>
        /// Matrix ReLU matching ActivationFunction; negatives and zero map to 0.
        /// </summary>
        public double[,] ReLU(double[,] x)
        {
            int RowSize = x.GetLength(0);
            int ColSize = x.GetLength(1);

            double[,] T = new double[RowSize, ColSize];

            for (int i = 0; i < RowSize; i++)
            {
                for (int j = 0; j < ColSize; j++)
                {
                    if (x[i, j] > 0)
                    {
                        T[i, j] = x[i, j];
                    }
                    else
                    {
                        T[i, j] = 0;
                    }
                }
            }

            return T;
        }

        /// <summary>
        /// Used in backpropagation on the pre-activation; returns 1 for x ≥ 0, so exactly zero
        /// counts as active.
        /// </summary>
        public double D_ReLU(double x)
        {
            double T = 1;
            if (x < 0)
            {
                T = 0;
            }
            return T;
        }

        /// <summary>
        /// Returns 1 only where x &gt; 0, so exactly zero gives 0, unlike the scalar overload.
        /// </summary>
        public double[,] D_ReLU(double[,] x)
        {
            int RowSize = x.GetLength(0);
            int ColSize = x.GetLength(1);

            double[,] T = new double[RowSize, ColSize];

            for (int i = 0; i < RowSize; i++)
            {
                for (int j = 0; j < ColSize; j++)
                {
                    if (x[i, j] > 0)
                    {
                        T[i, j] = 1;
                    }
                    else
                    {
                        T[i, j] = 0;
                    }
                }
            }

            return T;
        }

    }
}
