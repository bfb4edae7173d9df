using System;
using System.Linq;
using System.Windows.Forms;

namespace DNNNR.Tests
{
    //Presses OK on every message box that the call shows, as the user would
    internal static class PressOk
    {
        public static void Run(Action Call)
        {
            using (Timer Clicker = new Timer { Interval = 20 })
            {
                Clicker.Tick += (s, e) => { foreach (Form F in Application.OpenForms.Cast<Form>().ToList()) F.Close(); };
                Clicker.Start();
                Call();
            }
        }

        //Rows of three features in [0, 2] and the target 10 + 3 sin(2 x1) + x2^2 - x3 in the last column
        public static double[,] SmoothData(int Rows)
        {
            Random Rand = new Random(Rows);
            double[,] Data = new double[Rows, 4];
            for (int i = 0; i < Rows; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    Data[i, j] = 2 * Rand.NextDouble();
                }
                Data[i, 3] = 10 + 3 * Math.Sin(2 * Data[i, 0]) + Data[i, 1] * Data[i, 1] - Data[i, 2];
            }
            return Data;
        }
    }
}
