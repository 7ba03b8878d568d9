/*
 * Precomputes one of three window shapes for a fixed length and multiplies it element-wise into
 * input blocks. The constructor picks a coefficient lambda by type and Generate fills w_ from it,
 * then Execute reuses w_ for every block.
 */
using System;

namespace Zentelix
{
    namespace FFT
    {
        public class Window
        {
            public enum Type { Hanning, Hamming, Blackman };


            private readonly int N_DATA_;
            private double[] w_;


            public Window( int nData, Type myType )
            {
                N_DATA_ = nData;
                w_ = new double[nData];
                // Divides by nData rather than nData − 1, so for nData = 8 Hanning gives w_[0] = 0
                // and w_[4] = 1, with no second zero at the end.
                double pi2N = 2 * Math.PI / nData;
                double pi4N = 4 * Math.PI / nData;

                Func<int, double> Hanning = (n) =>
                {
                    return 0.5 - 0.5 * Math.Cos(pi2N * n);
                };

                Func<int, double> Hamming = (n) =>
                {
                    return 0.54 - 0.46 * Math.Cos(pi2N * n);
                };

                Func<int, double> Blackman = (n) =>
                {
                    return 0.42 - 0.5 * Math.Cos(pi2N * n) + 0.08 * Math.Cos(pi4N * n);
                };

                // Any other Type value leaves w_ all zeros.
                switch (myType)
                {
                    case Type.Hanning:
                        Generate(Hanning);
                        break;

                    case Type.Hamming:
                        Generate(Hamming);
                        break;

                    case Type.Blackman:
                        Generate(Blackman);
                        break;
                }
            }

            private void Generate(Func<int, double> Window)
            {
                for (int n = 0; n < N_DATA_; ++n)
                {
                    w_[n] = Window(n);
                }
            }

            /// <summary>
            /// Each step reads and writes only index n, so xn and xnWn may be the same array; both
            /// need at least N_DATA_ elements.
            /// </summary>
            public void Execute(double[] xn, double[] xnWn)
            {
                for(int n=0; n<N_DATA_; ++n)
                {
                    xnWn[n] = w_[n] * xn[n];
                }
            }
        }
    }
}
