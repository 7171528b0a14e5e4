namespace Cyotek {
    /// <summary>
    /// Settings key stored in the Windows registry; it owns the wrapped key and closes it on
    /// dispose.
    /// </summary>
    public class RegistrySettingsKey : SettingsKey {
        #region Fields
        private readonly Microsoft.Win32.RegistryKey key;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RegistrySettingsKey"/> class.
        /// </summary>
        /// <exception cref="System.Security.SecurityException">The user does not have the proper permissions to open the subkey.</exception>
        /// <exception cref="System.Security.AccessControl.PrivilegeNotHeldException">The user does not have the permissions required to create the subkey.</exception>
        public RegistrySettingsKey() : this(ApplicationEnvironment.GetRelativePathFragment(true), true) {
        }

        /// <summary>
        /// Takes ownership of key; disposing this object closes it.
        /// </summary>
        public RegistrySettingsKey(Microsoft.Win32.RegistryKey key) {
            this.key = key;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistrySettingsKey"/> class.
        /// </summary>
        /// <param name="keyPath">The key path.</param>
        /// <param name="userLevelSettings"><c>true</c> for user level settings; otherwise <c>false</c>.</param>
        /// <exception cref="System.Security.SecurityException">The user does not have the proper permissions to open the subkey.</exception>
        /// <exception cref="System.Security.AccessControl.PrivilegeNotHeldException">The user does not have the permissions required to create the subkey.</exception>
        public RegistrySettingsKey(string keyPath, bool userLevelSettings) {
            Microsoft.Win32.RegistryKey hive;

            hive = userLevelSettings ? Microsoft.Win32.Registry.CurrentUser : Microsoft.Win32.Registry.LocalMachine;
            // Leading backslashes are removed because the path is taken relative to the hive.
            keyPath = keyPath.TrimStart(new char[] {
				'\\'
			});

            // The prefix is added only when missing, compared case-insensitively, so a path that
            // already carries it is not doubled.
            if (!keyPath.StartsWith(StringLookup.GetString(18029), System.StringComparison.OrdinalIgnoreCase)) {
                keyPath = StringLookup.GetString(18029) + keyPath;
            }

            // CreateSubKey opens an existing key or creates it, writable in either case.
            this.key = hive.CreateSubKey(keyPath);
        }
        #endregion

        #region Properties
        public override string Name {
            get {
                return this.key.Name;
            }
            set {
                // A registry key's name is fixed once opened, so renaming is refused.
                throw new System.NotSupportedException();
            }
        }

        public override int SubKeyCount {
            get {
                return this.key.SubKeyCount;
            }
        }

        public override int ValueCount {
            get {
                return this.key.ValueCount;
            }
        }
        #endregion

        #region Public Methods
        public override void DeleteSubKey(string valueName) {
            // Removes the subkey together with everything beneath it.
            this.key.DeleteSubKeyTree(valueName);
        }

        public override void DeleteValue(string valueName) {
            // RegistryKey.DeleteValue throws for a missing name, so absent values are skipped
            // silently.
            if (this.key.ValueCount > 0 && System.Array.IndexOf(this.GetValueNames(), valueName) != -1) {
                this.key.DeleteValue(valueName);
            }
        }

        public override SettingsKey GetSubKey(string valueName) {
            // Opens or creates the subkey, so asking for a missing one creates it; the caller owns
            // the returned key and should dispose it.
            return new RegistrySettingsKey(this.key.CreateSubKey(valueName));
        }

        public override string[] GetSubKeyNames() {
            return this.key.GetSubKeyNames();
        }

        public override object GetValue(string valueName, object defaultValue) {
            // defaultValue is returned when the value does not exist.
            return this.key.GetValue(valueName, defaultValue);
        }

        public override string[] GetValueNames() {
            return this.key.GetValueNames();
        }

        /// <summary>
        /// Nothing to do, because each SetValue writes to the registry immediately.
        /// </summary>
        public override void Save() {
        }

        public override void SaveSetting(string valueName, string value) {
            // SetValue rejects null, so a null string removes the value instead.
            if (value == null) {
                this.DeleteValue(valueName);
                return;
            }
            this.key.SetValue(valueName, value);
        }

        public override void SaveSetting(string valueName, object value) {
            // SetValue picks the registry value type from the runtime type of value.
            this.key.SetValue(valueName, value);
        }

        protected override void Dispose(bool disposing) {
            // key is null when the wrapping constructor was given null.
            if (disposing && this.key != null) {
                this.key.Close();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
