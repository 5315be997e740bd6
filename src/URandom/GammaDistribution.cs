using NPack;
using System;

namespace URandom {
    public static class GammaDistribution {
        public static float Normalize(ref MersenneTwister _rand, int ia) {
            if (ia < 1) {
                throw new ArgumentException("Error in Gamma Distribution. Argument ia should be an integer > 1");
            }
            float ret;
            // Below 6, the sum of ia exponential deviates is -ln of a product of ia uniforms: ia 2
            // with 0.5, 0.5 gives ln 4 ≈ 1.386.
            if (ia < 6) {
                float x1 = 1;
                for (int j = 1; j <= ia; j++) {
                    x1 *= _rand.NextSingle(true);
                }
                x1 = (float)(-Math.Log(x1));
                ret = x1;
            } else // my new algorithm: envoloppe method 
            {
                float v1, v2;
                float c;
                float v;
                float sq;
                float xl;
                float f;
                do {
                    do {
                        // A point in the unit half-disc, so v = v2 / v1 is the tangent of a
                        // uniform angle.
                        do {
                            v1 = _rand.NextSingle(true); // I use two random numbers instead of three, otherwise the envoloppe wont' be the best.
                            v2 = (2 * _rand.NextSingle(true) - 1);
                        } while ((v1 * v1 + v2 * v2) > 1f); // whatever, based on my tests, this fast method is much more faster.

                        // Envoloppe
                        v = v2 / v1;
                        // c is the density's mode; xl follows an envelope centred there with width
                        // sqrt(2c + 1).
                        c = (ia - 1);
                        sq = (float)Math.Sqrt(2 * c + 1);
                        xl = sq * v + c;
                    } while (xl <= 0); // the minimum values for mersenne random generator are 0f and 1f but not included. Needed if 
                                       // the sample will be multiplied after

                    // Accept-reject method
                    f = (float)((1 + v * v) * Math.Exp(c * Math.Log(xl / c) - sq * v)); //we return xl if u < f

                } while (_rand.NextSingle(true) > f);

                // xl passed the accept-reject test, so it is a Gamma(ia) deviate with scale 1.
                ret = xl;
            }

            return ret;
        }
    }
}
