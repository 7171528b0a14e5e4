/*
 * Integer helpers that test for a power of two and round up to the next one.
 */
namespace Cyotek {
    public static class CyotekMath {
        public static bool IsPowerOfTwo(int x) {
            return x != 0 && (x & x - 1) == 0;
        }

        public static int NextPowerOfTwo(int val) {
            if (IsPowerOfTwo(val)) {
                // A power of two is bumped first, so 8 gives 16 rather than 8.
                val++;
            }
            val--;
            val = val >> 1 | val;
            val = val >> 2 | val;
            val = val >> 4 | val;
            val = val >> 8 | val;
            val = val >> 16 | val;
            val++;
            return val;
        }
    }
}
