/*
 * Checks the signal parts against closed-form references: FftReal against a direct DFT and its
 * size warning, Window weights against the periodic cosine formula, and Rosenberg samples against
 * a reference pulse. It also checks Resonator gain and state handling and the Radiator output.
 * MessageBoxes.CaptionsShownBy collects the captions of the message boxes shown during an action,
 * so tests can count them.
 */
using System;
using System.Linq;
using System.Numerics;
using Xunit;
using Zentelix.FFT;

namespace Zentelix
{
    namespace Tests
    {
        public class FftRealTests
        {
            [Fact]
            public void ExecuteGivesTheDftBinsUpToNyquist()
            {
                const int n = 16;
                // Two sinusoids off the bin grid plus a period-3 term that does not divide 16, so
                // energy spreads over the bins.
                double[] x = Enumerable.Range(0, n).Select(i => Math.Sin(1.3 * i) + 0.5 * Math.Cos(0.4 * i) + i % 3).ToArray();
                var y = new Complex[n / 2 + 1];

                new FftReal(n).Execute(x, y);

                for (int k = 0; k <= n / 2; ++k)
                {
                    Complex dft = Enumerable.Range(0, n).Aggregate(Complex.Zero, (s, i) => s + x[i] * Complex.Exp(new Complex(0, -2 * Math.PI * k * i / n)));
                    Assert.True(Complex.Abs(y[k] - dft) < 1e-4, $"bin {k}: {y[k]} != {dft}");
                }
                // For real input the DC and Nyquist bins are real, and exact equality requires
                // FftReal to store a zero imaginary part there.
                Assert.Equal(0.0, y[0].Imaginary);
                Assert.Equal(0.0, y[n / 2].Imaginary);
            }

            [Fact]
            public void OnlyASizeThatIsNotAPowerOfTwoWarnsAndStillRuns()
            {
                // 8 is a power of two and shows no box. 12 shows exactly one, and the instance
                // still transforms 12 samples into 12/2+1 = 7 bins.
                Assert.Empty(MessageBoxes.CaptionsShownBy(() => new FftReal(8)));

                FftReal fft = null;
                Assert.Single(MessageBoxes.CaptionsShownBy(() => fft = new FftReal(12)));
                fft.Execute(new double[12], new Complex[7]);
            }
        }

        public class WindowTests
        {
            [Theory]
            [InlineData(Window.Type.Hanning, 0.5, 0.5, 0.0)]
            [InlineData(Window.Type.Hamming, 0.54, 0.46, 0.0)]
            [InlineData(Window.Type.Blackman, 0.42, 0.5, 0.08)]
            public void WeightsFollowThePeriodicFormula(Window.Type type, double a0, double a1, double a2)
            {
                const int n = 8;
                double[] w = Enumerable.Repeat(1.0, n).ToArray();

                new Window(n, type).Execute(w, w);

                for (int i = 0; i < n; ++i)
                {
                    // Dividing by n rather than n−1 makes the window periodic: w[0] = a0−a1+a2
                    // and, since cos π = −1, w[n/2] = a0+a1+a2, so Hanning runs from 0 to 1.
                    Assert.Equal(a0 - a1 * Math.Cos(2 * Math.PI * i / n) + a2 * Math.Cos(4 * Math.PI * i / n), w[i], 12);
                }
                Assert.Equal(a0 - a1 + a2, w[0], 12);
                Assert.Equal(a0 + a1 + a2, w[n / 2], 12);
            }

            [Fact]
            public void ExecuteMultipliesTheWeightsIntoAFrame()
            {
                double[] x = { 2, 4, 6, 8 };
                var y = new double[4];

                new Window(4, Window.Type.Hanning).Execute(x, y);

                // Hanning weights for n = 4 are 0, 0.5, 1, 0.5, so 2,4,6,8 becomes 0,2,6,4, and
                // rounding removes the cosine error.
                Assert.Equal(new double[] { 0, 2, 6, 4 }, y.Select(v => Math.Round(v, 12)));
                Assert.Equal(new double[] { 2, 4, 6, 8 }, x);
            }
        }

        public class RosenbergTests
        {
            const float Fs = 1000;

            /// <summary>
            /// Reference pulse: a cubic rise 3u²−2u³ over 40% of the period, a fall 1−u² over the
            /// next 16%, and zero for the remaining 44%.
            /// </summary>
            static float Pulse(float t, float f0, float amp)
            {
                float t1 = 0.40f / f0, t2 = 0.16f / f0;
                t %= 1 / f0;
                if (t < t1) { float u = t / t1; return amp * (3 * u * u - 2 * u * u * u); }
                if (t < t1 + t2) { float u = (t - t1) / t2; return amp * (1 - u * u); }
                return 0;
            }

            [Fact]
            public void PulseRisesFallsAndRestsEachPeriod()
            {
                // At f0 = 10 Hz and Fs = 1000 the period is 100 samples: the peak falls at sample
                // 40 and samples 57 to 99 rest at 0. The 300 samples cover three periods.
                var r = new Rosenberg(10, Fs, 2);
                float[] y = Enumerable.Range(0, 300).Select(i => r.Execute()).ToArray();

                for (int i = 0; i < y.Length; ++i)
                {
                    Assert.True(Math.Abs(y[i] - Pulse(i / Fs, 10, 2)) < 1e-3, $"sample {i}: {y[i]}");
                }
                Assert.Equal(2, y[40], 3);
                Assert.All(y.Skip(57).Take(43), v => Assert.Equal(0, v));
            }

            [Fact]
            public void SetPeriodChangesThePitchAndResetRestartsThePulse()
            {
                var r = new Rosenberg(10, Fs, 1);
                for (int i = 0; i < 30; ++i) { r.Execute(); }

                // SetPeriod followed by Reset must give exactly the samples of a new 20 Hz
                // generator, so the 30 earlier samples leave no phase behind.
                r.SetPeriod(20);
                r.Reset();

                var fresh = new Rosenberg(20, Fs, 1);
                for (int i = 0; i < 120; ++i) { Assert.Equal(fresh.Execute(), r.Execute()); }
            }
        }

        public class ResonatorTests
        {
            const float Fs = 8000;

            static float Peak(Resonator r, float f)
            {
                // Drives the resonator with 4000 sine samples and takes the largest magnitude
                // among the last 2000, after the start-up transient.
                return Enumerable.Range(0, 4000).Select(i => Math.Abs(r.Execute((float)Math.Sin(2 * Math.PI * f * i / Fs)))).Skip(2000).Max();
            }

            [Fact]
            public void AStepSettlesAtOneAndASineAtTheFormantIsBoosted()
            {
                var r = new Resonator(500, 100, Fs);
                float last = 0;
                // A unit step settling at 1 shows unity gain at 0 Hz. Each Peak call below gets a
                // fresh resonator, so no state leaks between the two measurements.
                for (int i = 0; i < 2000; ++i) { last = r.Execute(1); }
                Assert.Equal(1, last, 3);

                Assert.True(Peak(new Resonator(500, 100, Fs), 500) > 10 * Peak(new Resonator(500, 100, Fs), 3000));
            }

            [Fact]
            public void SetRetunesKeepingTheStateAndClearEmptiesIt()
            {
                var r = new Resonator(500, 100, Fs);
                for (int i = 0; i < 50; ++i) { r.Execute(1); }

                // Set retunes without clearing the state, so a zero input still gives a nonzero
                // output. Only Clear makes the resonator match a fresh one exactly.
                r.Set(1500, 200);
                Assert.NotEqual(0, r.Execute(0));

                r.Clear();
                var fresh = new Resonator(1500, 200, Fs);
                for (int i = 0; i < 50; ++i) { Assert.Equal(fresh.Execute(i % 7), r.Execute(i % 7)); }
            }

            [Fact]
            public void FrBwOverloadsMatchTheFloatOnes()
            {
                var byFloats = new Resonator(700, 130, Fs);
                var byFrBw = new Resonator(new Resonator.FrBw(700, 130), Fs);
                byFloats.Set(900, 60);
                byFrBw.Set(new Resonator.FrBw(900, 60));

                for (int i = 0; i < 50; ++i) { Assert.Equal(byFloats.Execute(i % 5), byFrBw.Execute(i % 5)); }
            }
        }

        public class RadiatorTests
        {
            [Fact]
            public void OutputIsTheFirstDifference()
            {
                // The expected values fit y = x − 0.5·(previous x), starting from 0: 2, 4−1 = 3,
                // 0−2 = −2, 1−0 = 1.
                var r = new Radiator(0.5f);

                Assert.Equal(new[] { 2f, 3f, -2f, 1f }, new[] { 2f, 4f, 0f, 1f }.Select(r.Execute));
            }
        }
    }
}
