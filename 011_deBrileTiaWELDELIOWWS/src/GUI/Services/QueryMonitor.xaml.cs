/*
 * Lists SQL commands as they are created, newest first, while the window is open. The constructor
 * subscribes to the handler's CommandCreation event and OnClosed unsubscribes. The handler turns
 * each command into text, then inserts it on the list view's dispatcher. A CommandString gives its
 * text directly, a QueryBuilderCommand is built with formatting turned on, and anything else goes
 * through ToString. Each QueryMonitorItem keeps the text, the time it was seen and a single-line
 * form.
 */
using de.BrileTia.Data;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Permissions;
using System;
using System.Text;

namespace de.BrileTia.WELDELIO.WWS.GUI.Services {
    [DebugPermission]
    partial class QueryMonitor : MahApps.Metro.Controls.MetroWindow {
        public class QueryMonitorItem {
            public QueryMonitorItem(string command) {
                this.Command = command;
                this.Time = DateTime.Now;
                this.OneLineCommand = QueryMonitor.QueryMonitorItem.GetOneLineCommand(command);
            }

            public string Command { get; set; }
            public string OneLineCommand { get; }
            public DateTime Time { get; }
            /// <summary>
            /// Turns CR and LF into spaces and collapses each run of spaces, tabs and line breaks
            /// into one space. For example, "SELECT *\r\n\tFROM t" becomes "SELECT * FROM t".
            /// Leading or trailing whitespace is reduced to one space, not removed.
            /// </summary>
            private unsafe static string GetOneLineCommand(string command) {
                // Throws on a null command.
                int len = command.Length;
                bool lastWasSpace = false;
                var result = new StringBuilder(len);
                unsafe {
                    fixed (char* cc = command) {
                        for (int i = 0; i < len; i++) {
                            char c = cc[i];
                            if (c == '\r' || c == '\n') {
                                c = ' ';
                            }
                            if (c == ' ' || c == '\t') {
                                if (!lastWasSpace) {
                                    result.Append(' ');
                                    lastWasSpace = true;
                                }
                            } else {
                                result.Append(c);
                                lastWasSpace = false;
                            }
                        }
                    }
                }
                return result.ToString();
            }
        }
        public QueryMonitor() {
            this.InitializeComponent();
            ConnectionHandler.Current.CommandCreation += this.Current_CommandCreation;
        }

        protected override void OnClosed(EventArgs e) {
            // Unsubscribing stops the handler from referencing this window and inserting into its
            // list after it has closed.
            ConnectionHandler.Current.CommandCreation -= this.Current_CommandCreation;
            base.OnClosed(e);
        }


        private void Current_CommandCreation(object sender, ConnectionHandler.CommandCreationEventArgs e) {
            string command;
            if (e.Command is CommandString cmdString) {
                command = cmdString.Command;
            } else if (e.Command is QueryBuilderCommand cmdQueryBuilder) {
                // DoFormatting is set on the object returned by Clone, and that object is passed
                // to Build in place of the builder's own Formatting.
                var formating = cmdQueryBuilder.QueryBuilder.Formatting.Clone();
                formating.DoFormatting = true;
                // The initial capacity is 1024 characters; StringBuilder grows past it for longer
                // queries.
                var cmd = new StringBuilder(1 << 10);
                cmdQueryBuilder.QueryBuilder.Build(cmd, formating, 1);
                command = cmd.ToString();
            } else {
                // A null command becomes an empty string, so GetOneLineCommand does not get null.
                command = e.Command?.ToString() ?? string.Empty;
            }
            // The event can fire on whatever thread creates a command, so the insert is marshalled
            // to the UI thread; Invoke blocks that thread until the item is added.
            this.listView.Dispatcher.Invoke(() => {
                this.listView.Items.Insert(0, new QueryMonitorItem(command));
            });
        }
    }
}
