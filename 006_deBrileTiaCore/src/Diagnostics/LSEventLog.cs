/*
 * Writes events to the Windows event log through the native advapi32 API, after making sure the
 * registry describes the log and its source. The constructor first creates or completes the log
 * key and source subkey under the machine-wide EventLog key, then registers the source and keeps
 * the returned handle. Both ReportEvent overloads funnel into one method that pins the message for
 * the native call and refuses to run once the handle is zero. Dispose, or the finalizer as a
 * fallback, deregisters the handle once and zeroes it, so later reports throw.
 */
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;

namespace de.BrileTia.Core.Diagnostics {

    public sealed class LSEventLog : IDisposable {

        #region Native Methods

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool DeregisterEventSource(IntPtr hEventLog);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr RegisterEventSource(string uncServerName, string sourceName);

        /// <summary>
        /// Native signature: strings points to an array of string pointers and numStrings is its
        /// length; the Type enum fills the 16-bit event type argument.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool ReportEvent(
                IntPtr hEventLog,
                Type type,
                ushort category,
                uint eventID,
                byte[] userSID,
                short numStrings,
                int dataLen,
                IntPtr strings,
                byte[] rawData
        );

        #endregion

        #region public enums

        /// <summary>
        /// Backed by short so each value passes unchanged as the native event type.
        /// </summary>
        public enum Type : short {
            EVENTLOG_SUCCESS = 0,
            EVENTLOG_AUDIT_FAILURE = 16,
            EVENTLOG_AUDIT_SUCCESS = 8,
            EVENTLOG_ERROR_TYPE = 1,
            EVENTLOG_INFORMATION_TYPE = 4,
            EVENTLOG_WARNING_TYPE = 2,
        }

        #endregion

        #region private attributes

        private bool disposedValue = false;

        #endregion

        #region public attributes

        public string RootEntryName { get; }
        public IntPtr Handle { get; private set; }
        public string SourceName { get; }

        #endregion

        #region public constructors

        /// <summary>
        /// Registry setup runs before RegisterEventSource so the source is described before it is
        /// registered; HKLM is opened for writing, so the constructor fails without rights to
        /// change that key.
        /// </summary>
        public LSEventLog(string rootEntryName, string sourceName) {
            this.CreateRootEntry(rootEntryName, sourceName);

            this.RootEntryName = rootEntryName;
            // A null server name targets the local computer; a failed registration leaves Handle
            // at zero, and the next ReportEvent then throws.
            this.Handle = RegisterEventSource(null, sourceName);
            this.SourceName = sourceName;
        }

        /// <summary>
        /// Covers callers that never call Dispose: the native handle is still deregistered when the
        /// object is collected.
        /// </summary>
        ~LSEventLog() {
            this.Dispose(false);
        }

        #endregion

        #region public methods

        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Logs (writes) an event to the log.
        /// </summary>
        /// <param name="type">The Type of event.</param>
        /// <param name="message">A String being the EventMessage.</param>
        /// <returns>True if the event has been logged successfully.</returns>
        public bool ReportEvent(Type type, string message) {
            return this.ReportEvent(type, 0, message, null);
        }

        /// <summary>
        /// Logs (writes) an event to the log.
        /// </summary>
        public bool ReportEvent(Type type, ushort category, string message, byte[] rawData) {
            // A zero handle covers both disposed instances and failed registrations, and both
            // surface as ObjectDisposedException.
            if (this.Handle == IntPtr.Zero) {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            // Pinned so the string's characters cannot move while the native call reads them
            // through a raw pointer.
            GCHandle messageHandle = GCHandle.Alloc(message, GCHandleType.Pinned);

            try {
                // The native API takes an array of string pointers, so a one-element array holding
                // the message address is built and pinned too.
                GCHandle messageListHandle = GCHandle.Alloc(
                        new IntPtr[] { messageHandle.AddrOfPinnedObject() },
                        GCHandleType.Pinned
                );

                try {
                    // Event ID 0, no user SID and one string; dataLen is 0 when rawData is null.
                    // The native success flag is returned as is.
                    return ReportEvent(this.Handle, type, category, 0, null, 1,
                            rawData == null ? 0 : rawData.Length,
                            messageListHandle.AddrOfPinnedObject(), rawData);
                } finally {
                    // Each handle is freed in its own finally, in reverse order of allocation, so
                    // neither stays pinned if the call throws.
                    messageListHandle.Free();
                }
            } finally {
                messageHandle.Free();
            }
        }


        #region IDisposable Support

        /// <summary>
        /// disposedValue turns repeated calls into no-ops; the handle is released on the finalizer
        /// path too because it is unmanaged.
        /// </summary>
        private void Dispose(bool disposing) {
            if (!this.disposedValue) {
                if (this.Handle != IntPtr.Zero) {
                    DeregisterEventSource(this.Handle);
                    this.Handle = IntPtr.Zero;
                }

                this.disposedValue = true;
            }
        }
        #endregion
        #endregion

        #region private methods

        /// <summary>
        /// Creates the log key and source subkey when missing and writes MaxSize,
        /// AutoBackupLogFiles, TypesSupported and EventMessageFile only when that value is absent,
        /// so values already in the registry are kept.
        /// </summary>
        private void CreateRootEntry(string rootEntryName, string sourceName) {
            using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\EventLog", true)) {
                RegistryKey rootKey = regKey.OpenSubKey(rootEntryName, true);

                try {
                    if (rootKey == null) {
                        rootKey = regKey.CreateSubKey(rootEntryName);
                    }

                    if (rootKey.GetValue("MaxSize") == null) {
                        rootKey.SetValue("MaxSize", 262144 * 2, RegistryValueKind.DWord);
                    }

                    if (rootKey.GetValue("AutoBackupLogFiles") == null) {
                        rootKey.SetValue("AutoBackupLogFiles", 0, RegistryValueKind.DWord);
                    }

                    var sourceKey = rootKey.OpenSubKey(sourceName, true);
                    try {
                        if (sourceKey == null) {
                            sourceKey = rootKey.CreateSubKey(sourceName);
                        }

                        if (sourceKey.GetValue("TypesSupported") == null) {
                            sourceKey.SetValue("TypesSupported", 7, RegistryValueKind.DWord);
                        }

                        if (sourceKey.GetValue("EventMessageFile") == null) {
                            sourceKey.SetValue("EventMessageFile", @"C:\Windows\Microsoft.NET\Framework\v4.0.30319\EventLogMessages.dll", RegistryValueKind.ExpandString);
                        }
                    } finally {
                        sourceKey?.Dispose();
                    }
                } finally {
                    rootKey?.Dispose();
                }
            }
        }

        #endregion
    }
}
