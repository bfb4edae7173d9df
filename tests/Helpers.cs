using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DNNNR.Tests
{
    internal static class Helpers
    {
        //Presses OK on every message box that the call shows, as the user would
        public static void PressOk(Action Call)
        {
            // A Windows Forms timer ticks on this thread, and only while a message loop runs, such
            // as that of a modal box. Disposing it stops the ticks even when Call throws.
            using (Timer Clicker = new Timer { Interval = 20 })
            {
                // A copy is taken because closing a form removes it from OpenForms during the
                // loop.
                Clicker.Tick += (s, e) => { foreach (Form F in Application.OpenForms.Cast<Form>().ToList()) F.Close(); };
                Clicker.Start();
                Call();
            }
        }

        //Rows of three features in [0, 2] and the target 10 + 3 sin(2 x1) + x2^2 - x3 in the last column
        public static double[,] SmoothData(int Rows)
        {
            // Seeded with the row count, so a given size always yields the same data.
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

        //A new empty folder under the temporary folder
        public static string TempFolder()
        {
            string Dir = Path.Combine(Path.GetTempPath(), "DNNNR_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            return Dir;
        }

        //What the call writes to the console
        public static string Printed(Action Call)
        {
            StringWriter Out = new StringWriter();
            TextWriter Previous = Console.Out;
            Console.SetOut(Out);
            try
            {
                Call();
            }
            finally
            {
                // Restored even if the call throws, so later tests print to the real console.
                Console.SetOut(Previous);
            }
            return Out.ToString();
        }
    }
}
