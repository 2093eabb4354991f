// Stand-in for the maker's RSG.SourceControl.Perforce library and the Perforce server it talks to
// (neither can be had here): a Perforce kept in a folder. The server folder holds the depot's head
// revisions under depot/ and the pending changelists with their opened files in changes.xml. A
// workspace file maps to //depot/ and its path under the workspace root.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using P4API;
using RSG.Base.Configuration;

namespace RSG.SourceControl.Perforce
{
    /// <summary>
    /// Connection to a project's Perforce server.
    /// </summary>
    public class P4 : IDisposable
    {
        #region Constants
        /// <summary>
        /// Depot name prefix.
        /// </summary>
        private const string _depotPrefix = "//depot/";
        #endregion // Constants

        #region Fields
        /// <summary>
        /// Root folder of the workspace.
        /// </summary>
        private readonly string _workspaceRoot;

        /// <summary>
        /// Folder holding the server's depot and state.
        /// </summary>
        private readonly string _server;
        #endregion // Fields

        #region Constructor
        /// <summary>
        /// Connects a workspace to the server kept in a folder.
        /// </summary>
        public P4(string workspaceRoot, string server)
        {
            this._workspaceRoot = Path.GetFullPath(workspaceRoot);
            this._server = Path.GetFullPath(server);
        }
        #endregion // Constructor

        #region Methods
        /// <summary>
        /// Runs a command: sync [-n], edit, add or reopen (the last three with -c change).
        /// </summary>
        public P4RecordSet Run(string cmd, params string[] args)
        {
            return this.Run(cmd, true, args);
        }

        /// <summary>
        /// Runs a command: sync [-n], edit, add or reopen (the last three with -c change). This
        /// server keeps no log, whatever log asks.
        /// </summary>
        public P4RecordSet Run(string cmd, bool log, params string[] args)
        {
            List<P4Record> records = new List<P4Record>();
            List<string> errors = new List<string>();
            if (cmd == "sync")
            {
                bool preview = args.FirstOrDefault() == "-n";
                foreach (string depotFile in args.Skip(preview ? 1 : 0).Select(this.GetDepotFilename))
                {
                    this.Sync(depotFile, preview, records, errors);
                }
                return new P4RecordSet(records, errors);
            }

            string[] openCommands = { "edit", "add", "reopen" };
            if (!openCommands.Contains(cmd) || args.Length < 2 || args[0] != "-c")
            {
                throw new NotSupportedException(String.Format("{0} {1}", cmd, String.Join(" ", args)));
            }
            XDocument changes = this.LoadChanges();
            XElement change = changes.Root.Elements("change").FirstOrDefault(item => (string)item.Attribute("number") == args[1]);
            if (change == null)
            {
                errors.Add(String.Format("Change {0} unknown.", args[1]));
                return new P4RecordSet(records, errors);
            }

            foreach (string depotFile in args.Skip(2).Select(this.GetDepotFilename))
            {
                XElement opened = changes.Descendants("file").FirstOrDefault(
                    item => String.Equals((string)item.Attribute("depotFile"), depotFile, StringComparison.OrdinalIgnoreCase));
                bool inDepot = File.Exists(this.GetServerFilename(depotFile));
                string error = null;
                if (cmd == "reopen")
                {
                    if (opened == null)
                    {
                        error = "file(s) not opened on this client.";
                    }
                    else
                    {
                        opened.Remove();
                        change.Add(opened);
                    }
                }
                else if (cmd == "edit" && !inDepot)
                {
                    error = "file(s) not on client.";
                }
                else if (cmd == "add" && inDepot)
                {
                    error = "can't add existing file";
                }
                else if (opened == null)
                {
                    // Opening for edit makes the workspace copy writable.
                    opened = new XElement("file", new XAttribute("depotFile", depotFile), new XAttribute("action", cmd));
                    change.Add(opened);
                    string localFilename = this.GetLocalFilename(depotFile);
                    if (File.Exists(localFilename))
                    {
                        File.SetAttributes(localFilename, FileAttributes.Normal);
                    }
                }

                if (error != null)
                {
                    errors.Add(String.Format("{0} - {1}", depotFile, error));
                }
                else
                {
                    records.Add(CreateRecord(depotFile, (string)opened.Attribute("action"), args[1]));
                }
            }
            changes.Save(this.GetChangesFilename());
            return new P4RecordSet(records, errors);
        }

        /// <summary>
        /// Creates a pending changelist with the next free number.
        /// </summary>
        public P4PendingChangelist CreatePendingChangelist(string description)
        {
            XDocument changes = this.LoadChanges();
            int number = changes.Root.Elements("change").Select(item => (int)item.Attribute("number")).DefaultIfEmpty(0).Max() + 1;
            changes.Root.Add(new XElement("change",
                new XAttribute("number", number),
                new XElement("description", description)));
            changes.Save(this.GetChangesFilename());
            return new P4PendingChangelist(number);
        }

        /// <summary>
        /// Nothing is held open between commands.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// The depot name of a workspace file; a depot name is returned as it is.
        /// </summary>
        internal string GetDepotFilename(string filename)
        {
            if (filename.StartsWith(_depotPrefix))
            {
                return filename;
            }
            string relative = Path.GetFullPath(filename).Substring(this._workspaceRoot.Length);
            return _depotPrefix + relative.Replace('\\', '/').TrimStart('/');
        }

        /// <summary>
        /// Lists, and unless preview copies into the workspace, a depot file whose workspace copy
        /// is missing, or older and different.
        /// </summary>
        private void Sync(string depotFile, bool preview, List<P4Record> records, List<string> errors)
        {
            string serverFilename = this.GetServerFilename(depotFile);
            string localFilename = this.GetLocalFilename(depotFile);
            if (!File.Exists(serverFilename))
            {
                errors.Add(String.Format("{0} - no such file(s).", depotFile));
                return;
            }
            bool exists = File.Exists(localFilename);
            if (exists
                && (File.GetLastWriteTimeUtc(localFilename) >= File.GetLastWriteTimeUtc(serverFilename)
                    || File.ReadAllBytes(localFilename).SequenceEqual(File.ReadAllBytes(serverFilename))))
            {
                return;
            }

            records.Add(CreateRecord(depotFile, exists ? "updated" : "added", null));
            if (!preview)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(localFilename));
                File.Copy(serverFilename, localFilename, true);
                File.SetLastWriteTimeUtc(localFilename, File.GetLastWriteTimeUtc(serverFilename));
            }
        }

        /// <summary>
        /// A record naming a depot file, its action and, when given, its changelist.
        /// </summary>
        private static P4Record CreateRecord(string depotFile, string action, string change)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields.Add("depotFile", depotFile);
            fields.Add("action", action);
            if (change != null)
            {
                fields.Add("change", change);
            }
            return new P4Record(fields);
        }

        /// <summary>
        /// The workspace copy of a depot file.
        /// </summary>
        private string GetLocalFilename(string depotFile)
        {
            return Path.GetFullPath(Path.Combine(this._workspaceRoot, depotFile.Substring(_depotPrefix.Length)));
        }

        /// <summary>
        /// The server's head revision of a depot file.
        /// </summary>
        private string GetServerFilename(string depotFile)
        {
            return Path.GetFullPath(Path.Combine(this._server, "depot", depotFile.Substring(_depotPrefix.Length)));
        }

        /// <summary>
        /// The file keeping the pending changelists.
        /// </summary>
        private string GetChangesFilename()
        {
            return Path.Combine(this._server, "changes.xml");
        }

        /// <summary>
        /// Loads the pending changelists, or an empty list.
        /// </summary>
        private XDocument LoadChanges()
        {
            string filename = this.GetChangesFilename();
            return File.Exists(filename) ? XDocument.Load(filename) : new XDocument(new XElement("changes"));
        }
        #endregion // Methods
    }

    /// <summary>
    /// Perforce extensions of a project.
    /// </summary>
    public static class ProjectExtensions
    {
        /// <summary>
        /// Connects to the project's Perforce server.
        /// </summary>
        public static P4 SCMConnect(this IProject project)
        {
            return new P4(project.SCMWorkspaceRoot, project.SCMServer);
        }
    }
}
