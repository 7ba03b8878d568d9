/*
 * Two-pole recursive resonator: each Execute mixes the input with the two previous outputs, using
 * coefficients derived from centre frequency fr and bandwidth bw at sample rate fs. Set retunes
 * without clearing that history, and Clear zeroes it.
 */
using System;

namespace Zentelix
{
    namespace FFT
    {
        public class Resonator
        {
            float piT_;
            float a1_;
            float a2_;
            float b0_;
            float yn1_;
            float yn2_;

            public struct FrBw
            {
                public float fr_;
                public float bw_;
                public FrBw(float fr, float bw)
                {
                    fr_ = fr;
                    bw_ = bw;
                }
            }


            public Resonator(float fr, float bw, float fs)
            {
                Initialize(fr, bw, fs);
            }

            public Resonator(FrBw fb, float fs)
            {
                Initialize(fb.fr_, fb.bw_, fs);
            }


            public void Set(float fr, float bw)
            {
                // With piT_ = π/fs, fr = 2500 and fs = 10000 give cos(π/2) = 0, so a1_ = 0; a
                // wider bw shrinks the pole radius exp(−π·bw/fs).
                a1_ = (float)(2.0 * Math.Exp(-piT_ * bw) * Math.Cos(2.0 * piT_ * fr));
                a2_ = (float)(-Math.Exp(-2.0 * piT_ * bw));
                // The coefficients sum to one, so a constant input settles to the same constant
                // output.
                b0_ = 1.0f - a1_ - a2_;
            }

            public void Set(FrBw fb)
            {
                Set(fb.fr_, fb.bw_);
            }


            public void Clear()
            {
                yn1_ = 0; yn2_ = 0;
            }


            public float Execute(float xin)
            {
                float yn = a1_ * yn1_ + a2_ * yn2_ + b0_ * xin;
                yn2_ = yn1_; yn1_ = yn;

                return yn;
            }
            
            private void Initialize(float fr, float bw, float fs)
            {
                piT_ = (float)Math.PI / fs;

                Set(fr, bw);

                Clear();
            }
        }
    }
}
