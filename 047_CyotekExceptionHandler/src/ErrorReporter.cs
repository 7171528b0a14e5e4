/*
 * Supports an application's error-reporting user interface: it turns caught exceptions into
 * packets, sends them to an error collection server and shows the outcome, and it offers the
 * fallbacks of saving report text to the desktop or copying it to the clipboard. SendReport calls
 * SubmitPackets, which builds one packet per exception with BuildPacket and sends each through a
 * client from CreateClient. Small user settings are kept as string values under a per-user
 * registry key whose path depends on CompanyName. Product and company names come from the entry
 * assembly, are cached in static fields and fill placeholders in form text when FormatControls
 * walks a form's controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Cyotek.ErrorVault.Client;
using Cyotek.ErrorVault.Client.Serialization;
using Microsoft.Win32;

namespace Cyotek.ExceptionHandler
{
    static class ErrorReporter
    {

        /// <summary>
        /// Caches for the three public properties below; a null or empty value counts as not yet
        /// loaded, so an assembly that yields an empty string is queried again on every read.
        /// </summary>
        private static string companyName;
        private static string productName;
        private static string productVersion;

        public static string CompanyName
        {
            get
            {
                if (string.IsNullOrEmpty(companyName))
                {
                    companyName = AssemblyHelpers.GetCompanyName(Assembly.GetEntryAssembly());
                }

                return companyName;
            }
        }

        public static string ProductName
        {
            get
            {
                if (string.IsNullOrEmpty(productName))
                {
                    productName = AssemblyHelpers.GetProductName();
                }

                return productName;
            }
        }

        public static string ProductVersion
        {
            get
            {
                if (string.IsNullOrEmpty(productVersion))
                {
                    // Reads the InformationalVersion of the entry assembly's
                    // AssemblyInformationalVersionAttribute.
                    productVersion = AssemblyHelpers.GetAssemblyAttribute<AssemblyInformationalVersionAttribute>(Assembly.GetEntryAssembly(), "AssemblyProductVersion", a => a.InformationalVersion);
                }

                return productVersion;
            }
        }

        private static string RegistryKeyPath
        {
            // The formatted key path includes CompanyName, so ReadSetting and WriteSetting both
            // resolve the company name before touching the registry.
            get { return string.Format(StringResources.GetCachedString(23927), CompanyName); }
        }

        /// <summary>
        /// Each call returns a new client; AllowLocalReports is set to true and the server address
        /// comes from the string resources.
        /// </summary>
        public static ErrorVaultClient CreateClient()
        {
            return new ErrorVaultClient(new ErrorVaultConfiguration()
                                        {
                                                AllowLocalReports = true,
                                                ServerUri         = StringResources.GetCachedString(23954)
                                        });
        }

        /// <summary>
        /// Tags end up in this order: whatever the factory put on the packet, then one edition tag
        /// chosen by isEnterprise, then the caller's tags as given. tags must not be null; an empty
        /// array adds nothing.
        /// </summary>
        public static VaultPacket BuildPacket(Exception                 exception,
                                              DateTime                  timestamp,
                                              bool                      isEnterprise,
                                              string                    notes,
                                              string                    name,
                                              string                    email,
                                              string[]                   tags)
        {
            VaultPacketFactory       factory;
            VaultPacket              packet;
            IList<string>            localTags;
            factory   = new VaultPacketFactory();
            packet    = factory.Create(exception);
            // Works on the packet's own tag list, so the additions below land on the returned
            // packet.
            localTags = packet.Tags;
            packet.Timestamp = timestamp;
            packet.Comment   =  notes;

            packet.User.Name = name;

            packet.User.Email = email;

            localTags.Add(isEnterprise
                                  ? StringResources.GetCachedString(23977)
                                  : StringResources.GetCachedString(23991));

            foreach (string tag in tags)
            {
                localTags.Add(tag);
            }
            return packet;
        }

        /// <summary>
        /// Returns true only when SubmitPackets returned a result. Any exception from submitting or
        /// from the result dialog is caught and reported in a message box with the base exception's
        /// message, and the method then returns false.
        /// </summary>
        public static bool SendReport(Exception[] exceptions, DateTime timestamp, bool isEnterprise, string name, string email, string notes, string[] tags)
        {
            EventActionResult result;
            result = null;
            try
            {
                result = SubmitPackets(exceptions, timestamp, isEnterprise, name, email, notes, tags);

                // A null result, which SubmitPackets returns when there is nothing to send, shows
                // no dialog.
                if (result != null)
                {
                    ShowReportDialog(result);
                }
            }
            catch (Exception x)
            {
                MessageBox.Show(string.Format(StringResources.GetCachedString(23974),
                                                    x.GetBaseException()
                                                     .Message),
                                StringResources.GetCachedString(24005),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
            }
            return result != null;
        }

        /// <summary>
        /// The key is opened read-only; when it is absent the default is returned. Values are
        /// written as strings by WriteSetting, so Convert.ChangeType turns them back into T0, for
        /// example a stored "True" into true for a bool. A stored value that cannot be converted
        /// throws from Convert.ChangeType.
        /// </summary>
        public static T0 ReadSetting<T0>(string valueName, T0 defaultValue)
        {
            RegistryKey regkey = Registry.CurrentUser.OpenSubKey(RegistryKeyPath);
            if (regkey != null)
            {
                // The default is also passed to GetValue so that a missing value inside an
                // existing key falls back to it.
                return (T0)Convert.ChangeType(regkey.GetValue(valueName, defaultValue), typeof(T0));
            }
            return defaultValue;
        }

        /// <summary>
        /// The three replacements run in sequence on the output of the previous one, so reordering
        /// them can change the result. A null input throws.
        /// </summary>
        public static string SanitizeText(string input)
        {
            return input.Replace(StringResources.GetCachedString(24049), StringResources.GetCachedString(24055))
                        .Replace(StringResources.GetCachedString(24046), StringResources.GetCachedString(24044))
                        .Replace(StringResources.GetCachedString(24038), StringResources.GetCachedString(24036));
        }


        /// <summary>
        /// An extension method on string. A null or empty string comes back as is, and the text is
        /// only rebuilt when it holds a character that might need changing for the requested mode.
        /// </summary>
        public static string NormalizeLineEndings(this string content, LineEndingMode newLine)
        {
            if (!(string.IsNullOrEmpty(content)))
            {
                if ((content.IndexOf('\n') != -1 && newLine == LineEndingMode.CrLf) || (content.IndexOf('\r') != -1 && newLine == LineEndingMode.Lf))
                {
                    StringBuilder builder;
                    int           length;
                    char          previous;
                    builder  = new StringBuilder();
                    length   = content.Length;
                    previous = '\0';
                    // CrLf mode: "a\nb" becomes "a\r\nb", while an existing "\r\n" is copied
                    // unchanged because its '\n' follows a '\r'. Lf mode: "a\r\nb" becomes "a\nb";
                    // a lone '\r' not followed by '\n' is kept.
                    for (int i = 0; i < length; i++)
                    {
                        char current;
                        current = content[i];
                        if (current == '\n' && previous != '\r' && newLine == LineEndingMode.CrLf)
                        {
                            builder.Append('\r')
                                   .Append('\n');
                        }
                        else if (current == '\r' && i < length - 1 && content[i + 1] == '\n' && newLine == LineEndingMode.Lf)
                        {
                            builder.Append('\n');
                            // Skips the '\n' of the pair just written as a single '\n'.
                            i++;
                        }
                        else
                        {
                            builder.Append(current);
                        }

                        // previous is only consulted in CrLf mode, so it does not matter that it
                        // is not updated for the '\n' skipped in Lf mode.
                        previous = current;
                    }

                    content = builder.ToString();
                }
            }

            return content;
        }

        public static string ExpandPlaceholders(string content)
        {
            // Reading ProductName and CompanyName here loads and caches them on first use.
            return content.Replace(StringResources.GetCachedString(23577), ProductName)
                          .Replace(StringResources.GetCachedString(23569), CompanyName);
        }

        /// <summary>
        /// Returns true on success. The file name is built from a format string and the current UTC
        /// time, so saves at different times get different names; File.WriteAllText overwrites an
        /// existing file of the same name. A message box is shown on both success and failure.
        /// </summary>
        public static bool SaveReportToDesktop(string fileContent)
        {
            string file = default(string);
            bool error = false;
            try
            {
                string name;
                name = string.Format(StringResources.GetCachedString(23567), DateTime.UtcNow);
                file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
                                          name);
                File.WriteAllText(file,
                                        fileContent);
                MessageBox.Show(string.Format(StringResources.GetCachedString(23588),
                                              file),
                                StringResources.GetCachedString(23648),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
            }
            catch (Exception x)
            {
                error = true;
                MessageBox.Show(string.Format(StringResources.GetCachedString(23708),
                                                    x.Message),
                                StringResources.GetCachedString(23648),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
            }
            return !error;
        }

        /// <summary>
        /// The key is opened writable and created when missing. Values are stored as registry
        /// string values so that ReadSetting can convert them back.
        /// </summary>
        public static void WriteSetting(string valueName, object value)
        {
            RegistryKey regkey;
            regkey = Registry.CurrentUser.OpenSubKey(RegistryKeyPath, true);
            if (regkey == null)
            {
                regkey = Registry.CurrentUser.CreateSubKey(RegistryKeyPath);
            }
            if (regkey == null)
            {
                return;
            }
            regkey.SetValue(valueName, value, RegistryValueKind.String);
        }


        /// <summary>
        /// Walks the form and all nested controls breadth-first with one queue; queue and pending
        /// refer to the same instance. Text containing '{' is passed through ExpandPlaceholders.
        /// </summary>
        public static void FormatControls(Form form)
        {
            Font                   boldFont;
            Queue<Control>         queue;
            Queue<Control>         pending;
            pending = new Queue<Control>();
            queue        = pending;
            // One bold font derived from the form's font is shared by every control whose font is
            // already bold, so those controls take on the form's font family and size in bold.
            boldFont = new Font(form.Font, FontStyle.Bold);
            queue.Enqueue(form);
            while (pending.Count != 0)
            {
                Control        smartLabel;
                IEnumerator    enumerator;
                smartLabel = pending.Dequeue();
                if (smartLabel.Text.IndexOf('{') != -1)
                {
                    smartLabel.Text = ExpandPlaceholders(smartLabel.Text);
                }

                if (smartLabel.Font.Bold)
                {
                    smartLabel.Font = boldFont;
                }

                // Enumerates child controls by hand and disposes the enumerator in finally when it
                // is IDisposable, the same cleanup a foreach loop performs.
                enumerator = smartLabel.Controls.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        Control      subControl;
                        subControl = (Control)enumerator.Current;
                        pending.Enqueue(subControl);
                    }
                }
                finally
                {
                    IDisposable disposable;
                    disposable = enumerator as IDisposable;
                    if (disposable != null) disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns true only when both steps succeed: putting the text on the clipboard, then
        /// starting a process with a command built from format strings, AlternateText, a sanitized
        /// string containing ProductName and a fixed message. A clipboard failure shows a message
        /// and skips the second step.
        /// </summary>
        public static bool CopyToClipboard(string content)
        {
            string message = default(string);
            bool error = false;
            try
            {
                // Clipboard access needs an STA thread and throws otherwise; Clipboard.SetText
                // also throws for null or empty text. Both cases land in the catch below.
                Clipboard.Clear();
                Clipboard.SetText(content);
            }
            catch (Exception ex)
            {
                error = true;
                MessageBox.Show(string.Format(StringResources.GetCachedString(23712),
                                                    ex.GetBaseException().Message),
                                StringResources.GetCachedString(23786),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
            }

            if (!error)
            {
                try
                {
                    string uri = SanitizeText(string.Format(StringResources.GetCachedString(23782), ProductName));
                    message = StringResources.GetCachedString(23304);
                    Process.Start(string.Format(StringResources.GetCachedString(23360), Cyotek.ExceptionHandler.Properties.Resources.AlternateText, uri, message));
                }
                catch (Exception ex)
                {
                    error = true;
                    MessageBox.Show(string.Format(StringResources.GetCachedString(23392),
                                                  ex.GetBaseException().Message), StringResources.GetCachedString(23786), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }

            return !error;
        }

        /// <summary>
        /// Returns the result of the last Send, because each iteration replaces result; with an
        /// empty array nothing is sent and null is returned. All packets share the same timestamp,
        /// notes, user details and tags.
        /// </summary>
        public static EventActionResult SubmitPackets(Exception[] exceptions, DateTime timestamp, bool isEnterprise, string name, string email, string notes, string[] tags)
        {
            EventActionResult result;
            ErrorVaultClient client;
            result = null;
            client = CreateClient();
            // When the array holds a ReflectionTypeLoadException, its loader exceptions are added
            // so that each is sent as its own packet.
            if (ContainsTypeLoadException(exceptions))
            {
                exceptions = ExpandLoaderExceptions(exceptions);
            }

            for (int index = 0; index < exceptions.Length; index++)
            {
                VaultPacket packet;
                packet = BuildPacket(exceptions[index], timestamp, isEnterprise, notes, name, email, tags);
                result = client.Send(packet);
            }

            return result;
        }

        /// <summary>
        /// Displays the report result form.
        /// </summary>
        /// <param name="result">The event processing result.</param>
        public static DialogResult ShowReportDialog(EventActionResult result)
        {
            // Shown modally; the using block disposes the form once it has closed.
            using (ErrorReportForm viewForm = new ErrorReportForm(result))
            {
                return viewForm.ShowDialog();
            }
        }

        /// <summary>
        /// Each inner list follows its ReflectionTypeLoadException directly: [A, R] where R holds
        /// L1 and L2 becomes [A, R, L1, L2]. The original exception is kept as well.
        /// </summary>
        private static Exception[] ExpandLoaderExceptions(Exception[] exceptions)
        {
            List<Exception> exceptionList;
            exceptionList = new List<Exception>();
            foreach (Exception exception in exceptions)
            {
                ReflectionTypeLoadException reflectionTypeLoadException;
                exceptionList.Add(exception);
                reflectionTypeLoadException = exception as ReflectionTypeLoadException;
                if (reflectionTypeLoadException != null)
                {
                    exceptionList.AddRange(reflectionTypeLoadException.LoaderExceptions);
                }
            }

            return exceptionList.ToArray();
        }

        /// <summary>
        /// Looks for T0 on the assembly without inherited attributes, reads the named public
        /// instance property from the first match through reflection and converts it to a string. A
        /// null assembly or a missing attribute gives an empty string.
        /// </summary>
        private static string GetAssemblyAttributeValue<T0>(Assembly assembly, string propertyName)
        {
            string result;
            object[] attributes;
            attributes = assembly != null
                                 ? assembly.GetCustomAttributes(typeof(T0), false)
                                 : null;

            if (attributes == null || attributes.Length == 0)
            {
                result = string.Empty;
            }
            else
            {
                T0 attribute;
                attribute = (T0)attributes[0];
                result = attribute.GetType().InvokeMember(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null, attributes[0], null).ToString();
            }

            return result;
        }

        /// <summary>
        /// Compares exact runtime types, so a subclass of ReflectionTypeLoadException does not
        /// count, and stops at the first match.
        /// </summary>
        private static bool ContainsTypeLoadException(Exception[] exceptions)
        {
            Type        reflectionTypeLoadExceptionType;
            bool result;
            result = false;
            reflectionTypeLoadExceptionType = typeof(ReflectionTypeLoadException);
            for (int index = 0; index < exceptions.Length; index++)
            {
                if (exceptions[index].GetType() == reflectionTypeLoadExceptionType)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Define new line formats
        /// </summary>
        public enum LineEndingMode
        {
            /// <summary>
            /// Windows style newlines (CRLF)
            /// </summary>
            CrLf = 0,
            /// <summary>
            /// Unix style newlines (LF)
            /// </summary>
            Lf = 1
        }
    }

}
