/*
 * Produces identifiers in three ways: random 64- or 32-bit numbers drawn from a caller's Random,
 * process-wide counters bumped atomically, and GUID or random lowercase-alphanumeric strings.
 */
using System;
using System.Linq;
using System.Threading;

namespace DradaLix.Platform
{
    public static class IdGenerator
    {
        private static readonly Random Random = new Random();
        private static int _lastInt32Id;
        private static long _lastInt64Id;

        /// <summary>
        /// Fills eight random bytes and reinterprets them as one Int64, so any value, negatives
        /// included, can come out.
        /// </summary>
        public static long GenerateLong(this Random rnd)
        {
            var buffer = new byte[8];
            rnd.NextBytes(buffer);
            return BitConverter.ToInt64(buffer, 0);
        }

        public static int GenerateInt(this Random rnd)
        {
            var buffer = new byte[8];
            rnd.NextBytes(buffer);
            return BitConverter.ToInt32(buffer, 0);
        }

        /// <summary>
        /// Interlocked.Increment gives concurrent callers distinct values; the first call returns
        /// 1, and past long.MaxValue the counter wraps to long.MinValue.
        /// </summary>
        public static long GenerateLong()
        {
            return Interlocked.Increment(ref _lastInt64Id);
        }

        public static int GenerateInt()
        {
            return Interlocked.Increment(ref _lastInt32Id);
        }

        public static string GenerateGuid()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Picks each of the length characters independently from the 36-symbol alphabet; length 0
        /// yields an empty string and a negative length throws from Enumerable.Repeat.
        /// </summary>
        public static string GenerateString(int length)
        {
            const string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
            return new string(Enumerable.Repeat(chars, length)
                .Select(s => s[Random.Next(s.Length)]).ToArray());
        }
    }
}
