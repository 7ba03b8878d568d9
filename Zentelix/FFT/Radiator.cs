/*
 * First-difference filter, out = in − c·(previous input), which keeps the previous input between
 * calls and treats it as zero on the first call.
 */
namespace Zentelix
{
    namespace FFT
    {
        public class Radiator
        {
            readonly float c1_;
            float xnM1_;

            public Radiator(float c = 1.0f)
            {
                c1_ = c;
                xnM1_ = 0;
            }


            public float Execute( float xin )
            {
                float xout = xin - c1_ * xnM1_;
                xnM1_ = xin;

                return xout;
            }
        }
    }
}
