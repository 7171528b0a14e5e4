namespace Cyotek {
    public static class RandomExtensions {
        public static long NextLong(this System.Random random, long min, long max) {
            if (max <= min) {
              throw new System.ArgumentOutOfRangeException(StringLookup.GetString(18025), StringLookup.GetString(17987));
            }

            // max is exclusive, so results lie in [min, max).
            ulong uRange = (ulong)(max - min);

            //Largest value that is a multiple of the range
            //All values larger than this are dropped to keep the distribution uniform
            ulong ulongRangeLimit = ulong.MaxValue - (ulong.MaxValue % uRange + 1) % uRange;

            ulong ulongRand;
            do {
                byte[] buf = new byte[8];
                random.NextBytes(buf);
                ulongRand = (ulong) System.BitConverter.ToInt64(buf, 0);
            } while (ulongRand > ulongRangeLimit);

              //Add range offset
            return (long)(ulongRand % uRange) + min;
        }

        public static long NextLong(this System.Random random, long max) {
            return NextLong(random, 0, max);
        }

        /// <summary>
        /// Because max is exclusive, long.MaxValue itself is never returned.
        /// </summary>
        public static long NextLong(this System.Random random) {
            return NextLong(random, long.MinValue, long.MaxValue);
        }
    }
}
