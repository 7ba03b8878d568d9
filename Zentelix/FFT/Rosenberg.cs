/*
 * Generates a periodic glottal-pulse waveform, one sample per Execute call: a smooth rise over the
 * first 40% of each period, a quadratic fall over the next 16%, then zero until t_ wraps.
 */
namespace Zentelix
{
    namespace FFT
    {
        public class Rosenberg
        {
            readonly float dt_;

            float period_;
            float t1_;
            float t2_;
            float t_;
            float amp_;


            public Rosenberg(float f0, float fs, float amp)
            {
                dt_ = 1.0f / fs;

                t_ = 0;

                amp_ = amp;

                SetPeriod(f0);
            }


            public float Execute()
            {
                float out_ = 0.0f;

                if (t_ < t1_)
                {
                    // For f0 = 100, t1_ = 0.004 s; at t_ = 0.002 the ratio is 0.5 and the output
                    // is amp·2·0.25 = 0.5·amp.
                    float t_t1_ = t_ / t1_;
                    out_ = amp_ * (3.0f - 2.0f * t_t1_) * t_t1_ * t_t1_;
                }

                if (t_ >= t1_ && t_ < t1_ + t2_)
                {
                    float tt1_t2_ = (t_ - t1_) / t2_;
                    out_ = amp_ * (1 - tt1_t2_ * tt1_t2_);
                }

                if ((t_ += dt_) > period_)
                {
                    t_ -= period_;
                }

                return out_;
            }

            /// <summary>
            /// Leaves t_ unchanged, so a pitch change takes effect without restarting the cycle.
            /// </summary>
            public void SetPeriod(float f0)
            {
                period_ = 1.0f / f0;
                t1_ = 40.0f / 100.0f / f0;
                t2_ = 16.0f / 100.0f / f0;
            }

            public void Reset()
            {
                t_ = 0;
            }
        }
    }
}
