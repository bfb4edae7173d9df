using System;

namespace DNNNR
{
    internal class Program
    {
        //Arguments: data CSV path, output folder, [ActCode (0 Sigmoid, 1 Tanh, 2 ReLU)], [NumberOfRun]
        [STAThread]
        static void Main(string[] args)
        {
            AdamDeepAnnRegression Model = new AdamDeepAnnRegression();
            int ActCode = args.Length > 2 ? Convert.ToInt32(args[2]) : 2;
            int NumberOfRun = args.Length > 3 ? Convert.ToInt32(args[3]) : 2;
            Model.Experiment(args[0], args[1], ActCode, NumberOfRun);
        }
    }
}
