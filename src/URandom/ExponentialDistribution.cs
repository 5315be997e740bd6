/*
 * Maps a uniform sample u to an exponential one via -ln(1-u)/lambda.
 */
using NPack;
using System;

namespace URandom {
    public static class ExponentialDistribution {

        public static float Normalize(float randx, float lambda) {
            return Convert.ToSingle(Math.Log(1 - randx) / - lambda);
        }
    }
}
