/*
 * Gives one entry point for random integers, using either Unity's built-in generator or a shared
 * Mersenne Twister.
 */
using UnityEngine;
using NPack;
using URandom;
public class RNGController : MonoBehaviour {
    public enum RANDOM_TYPE {
        UNITY_ORIGINAL,
        UNITY_RANDOM,
        MERSENNE_TWISTER
    };
    public static UnityRandom unityRandom = new UnityRandom();
    public static MersenneTwister rng = new MersenneTwister();
    public static int GetRandomRange(int min, int max, RANDOM_TYPE randomType = RANDOM_TYPE.UNITY_RANDOM) {
        int value = 0;
        switch (randomType) {
            case RANDOM_TYPE.UNITY_ORIGINAL: {
                value = UnityEngine.Random.Range(min, max);
                    break;
                };
            case RANDOM_TYPE.UNITY_RANDOM:
            case RANDOM_TYPE.MERSENNE_TWISTER: {
                // UNITY_RANDOM falls through to here, so both cases use the Mersenne Twister, and
                // max is passed plus one, so (1, 6) gives bounds 1 and 7.
                value = (int)rng.NextUInt32((uint)min, (uint)(max + 1));
                    break;
                }
        }
        return value;
    }
}
