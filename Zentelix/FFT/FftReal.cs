/*
 * Computes the discrete Fourier transform of a real sequence of power-of-two length N and writes
 * bins 0 to N/2 into y. The constructor builds twiddle factors and a bit-reversal table once.
 * Execute runs in-place decimation-in-frequency butterflies in the shared buffer u_, and finishes
 * the last stage only where its results are read. Each call overwrites u_.
 */
using System;
using System.Numerics;
using System.Windows.Forms;

namespace Zentelix
{
    namespace FFT
    {
        public class FftReal
        {
            readonly int N_FFT_;

            Complex[] wTable_;
            int[] bTable_;
            Complex[] u_;

            public FftReal(int n)
            {
                // FFT点数：2のべき乗
                N_FFT_ = n;
                int ff = n;
                while (ff % 2 == 0) { ff /= 2; }
                if (ff != 1) { MessageBox.Show("データ数が２のべき乗ではありません"); }

                wTable_ = new Complex[n / 2];
                bTable_ = new int[n];
                u_ = new Complex[n];

                var kk = new Complex(0.0, -2.0f * (float)Math.PI / n);

                for (int k = 0; k < n / 2; ++k) { wTable_[k] = Complex.Exp(kk * k); }

                int m = n / 2;
                bTable_[0] = 0;

                // Builds the bit-reversal table by doubling, so for N = 8 it becomes
                // 0,4,2,6,1,5,3,7.
                for (int k = 1; k < n; k *= 2)
                {
                    for (int j = 0; j < k && j + k < n; ++j) { bTable_[j + k] = bTable_[j] + m; }
                    m /= 2;
                }
            }

            public void Execute(double[] x, Complex[] y)
            {
                for (int i = 0; i < N_FFT_; ++i) { u_[i] = new Complex(x[i], 0.0); }

                int n2 = N_FFT_ / 2;   // N/2
                // Runs every stage except the last: n2 halves from N/2 down to 2, and the twiddle
                // stride p doubles with n.
                for (int n = 1; n < N_FFT_ / 2; n *= 2)
                {
                    int n1 = 2 * n2;     // N/n+1段の偶数奇数部への分け方で使用

                    for (int m = 0; m < N_FFT_; m += n1)
                    {
                        int p = 0;
                        for (int k = m; k < m + n2; ++k)
                        {
                            Complex w = wTable_[p];
                            Complex A = u_[k + n2];
                            Complex B = u_[k];
                            u_[k + n2] = (B - A) * w;
                            u_[k] = B + A;

                            p += n;
                        }
                    }
                    n2 /= 2;
                }

                y[0] = u_[0] + u_[1];
                y[N_FFT_ / 2] = u_[0] - u_[1];

                // Only the last-stage sums are formed, because bins 1 to N/2−1 map through bTable_
                // to even indices and never need the differences.
                for (int k2 = 2; k2 < N_FFT_; k2 += 2) { u_[k2] += u_[k2 + 1]; }

                // クーリ・テューキー(Cooley-Tukey)アルゴリズム
                for (int k = 1; k < N_FFT_ / 2; ++k) { y[k] = u_[bTable_[k]]; }
            }
        }
    }
}
