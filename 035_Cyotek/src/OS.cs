/*
 * Reports which Windows release the process runs on by comparing Environment.OSVersion against NT
 * major and minor numbers. Exact-release checks go through IsVersion, while the range checks
 * compare major and minor inline.
 */
namespace Cyotek {
    public static class OS {
        public static bool IsVista {
            get {
                return IsVersion(System.PlatformID.Win32NT, 6, 0);
            }
        }
        public static bool IsVistaOrGreater {
            get {
                // Matches any NT version with major 6 or above, so 6.0, 6.1 and 10.0 all count.
                return System.Environment.OSVersion.Platform == System.PlatformID.Win32NT && !(System.Environment.OSVersion.Version.Major < 6);
            }
        }
        public static bool IsWindows10 {
            get {
                return IsVersion(System.PlatformID.Win32NT, 10, 0);
            }
        }
        public static bool IsWindows7 {
            get {
                return IsVersion(System.PlatformID.Win32NT, 6, 1);
            }
        }
        public static bool IsWindows7OrGreater {
            get {
                // True for 6.1 and later minors of 6, or for any major above 6, e.g. 6.3 or 10.0.
                return System.Environment.OSVersion.Platform == System.PlatformID.Win32NT && (System.Environment.OSVersion.Version.Major == 6 && System.Environment.OSVersion.Version.Minor >= 1 || System.Environment.OSVersion.Version.Major > 6);
            }
        }
        public static bool IsWindows8 {
            get {
                return IsVersion(System.PlatformID.Win32NT, 6, 2);
            }
        }
        public static bool IsWindows81 {
            get {
                return IsVersion(System.PlatformID.Win32NT, 6, 3);
            }
        }
        public static bool IsXPOrLess {
            get {
                // Only the NT family counts, so other platforms give false even with a low major
                // version.
                return System.Environment.OSVersion.Platform == System.PlatformID.Win32NT && System.Environment.OSVersion.Version.Major < 6;
            }
        }

        /// <summary>
        /// Needs an exact match on platform, major and minor. Build and revision numbers are
        /// ignored.
        /// </summary>
        private static bool IsVersion(System.PlatformID platform, int major, int minor) {
            System.OperatingSystem os = System.Environment.OSVersion;
            return os.Platform == platform && os.Version.Major == major && os.Version.Minor == minor;
        }
    }
}
