// Stand-in for NPack's MersenneTwister: the MT19937 generator (Matsumoto and Nishimura, 1998) written from its
// definition, with the draws that src makes of it.
using System;

namespace NPack
{
	public class MersenneTwister
	{
		const int N = 624;
		const int M = 397;
		const uint MatrixA = 0x9908b0df;
		const uint UpperMask = 0x80000000;
		const uint LowerMask = 0x7fffffff;

		readonly uint[] state = new uint[N];
		int index;

		public MersenneTwister() : this((uint)Environment.TickCount)
		{
		}

		public MersenneTwister(uint seed)
		{
			state[0] = seed;
			for(int i = 1; i < N; i++)
			{
				state[i] = 1812433253u * (state[i - 1] ^ (state[i - 1] >> 30)) + (uint)i;
			}
			index = N;
		}

		/// <summary>The next 32-bit output of the generator.</summary>
		public uint NextUInt32()
		{
			if(index >= N) Twist();

			uint y = state[index++];
			y ^= y >> 11;
			y ^= (y << 7) & 0x9d2c5680;
			y ^= (y << 15) & 0xefc60000;
			y ^= y >> 18;
			return y;
		}

		/// <summary>A number from minValue up to, not including, maxValue.</summary>
		public uint NextUInt32(uint minValue, uint maxValue)
		{
			if(maxValue <= minValue) return minValue;
			return minValue + (uint)(NextUInt32() / 4294967296.0 * (maxValue - minValue));
		}

		/// <summary>A number from 0 up to 1, with 1 itself a possible result only when includeOne is set.</summary>
		public float NextSingle(bool includeOne)
		{
			if(includeOne) return (float)(NextUInt32() / 4294967295.0);
			return (float)(NextUInt32() / 4294967296.0);
		}

		void Twist()
		{
			for(int i = 0; i < N; i++)
			{
				uint y = (state[i] & UpperMask) | (state[(i + 1) % N] & LowerMask);
				state[i] = state[(i + M) % N] ^ (y >> 1) ^ ((y & 1) != 0 ? MatrixA : 0);
			}
			index = 0;
		}
	}
}
