/*
 * Writes log messages as XML into a file in the system temp directory, through one lazily created
 * shared instance. The static entry points (WriteMessage, SetDebugLevel, GetDebugLevel) create
 * that instance on first use, and its constructor opens or rebuilds the log file. Each session's
 * messages go inside one open "debug" element under a root "log" element. That element is closed
 * when the process or application exits. Messages above the configured level are dropped, and
 * every file or write error is swallowed so that logging never throws into the caller.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using System.Diagnostics;

namespace BelreLio.Messaging
{
    /// <summary>
    /// Class for debuglogging and exception catching. Entries will be written to an XML file in 
    /// the systems temp directory.
    /// </summary>
    public class Debug
    {
        /// <summary>
        /// Defines the debuglevel for message logging.
        /// </summary>
        public enum DebugLevel
        {
            /// <summary>
            /// Messages with this level will always be logged (to be used for errors or important program states).
            /// </summary>
            Always = 1,
            /// <summary>
            /// Messages with this level will be logged when debuglevel line, exception or full (to be used for exception information).
            /// </summary>
            Exception = 2,
            /// <summary>
            /// Messages with this level will be logged debuglevel debug or full (to be used for detailed tracing information about what is happening when something goes wrong).
            /// </summary>
            Debug = 3,
            /// <summary>
            /// Messages with this level will be logged debuglevel user (will be deprecated and not used anymore).
            /// </summary>
            Userdefined = 4
        }

        /// <summary>
        /// Shared instance created on first use by any of the static methods.
        /// </summary>
        protected static Debug debug;
        /// <summary>
        /// Open writer for the current file; while it is null, Write logs nothing.
        /// </summary>
        protected System.Xml.XmlWriter loging;
        /// <summary>
        /// Highest level that gets written; with the default Exception (2), levels Always (1) and
        /// Exception (2) are logged and Debug (3) and Userdefined (4) are not.
        /// </summary>
        protected DebugLevel level = DebugLevel.Exception;
        /// <summary>
        /// Serializes writers so each message element is written whole.
        /// </summary>
        protected object locker = new object();
        /// <summary>
        /// Size limit in bytes (512 × 1024), used both when old files are deleted at startup and
        /// when the current file is restarted after a write.
        /// </summary>
        protected int maxsize = 524288;
        /// <summary>
        /// Path actually opened, which may be the fallback name chosen in the constructor.
        /// </summary>
        protected string filename;

        /// <summary>
        /// Writes a message to the debuglogging with the DebugLevel.Always constant.
        /// </summary>
        /// <param name="message">Message to be logged.</param>
        [Obsolete("Use WriteMessage(object, DebugLevel)")]
        public static void WLine(object message)
        {
            WriteMessage(message, DebugLevel.Always);
        }

        /// <summary>
        /// Disables or enables the logging of DebugLevel.Always messages.
        /// </summary>
        /// <param name="command">Command to apply (DISABLE@STARTUP, ENABLE@STARTUP).</param>
        public static void SetCommand(string command)
        {
            // Commands are matched exactly and case-sensitively; any other string leaves the flag
            // unchanged.
            if (command == "DISABLE@STARTUP")
            {
                disableMessageLog = true;
            }
            else if (command == "ENABLE@STARTUP")
            {
                disableMessageLog = false;
            }
        }

        /// <summary>
        /// Suppresses only Always-level messages; the other levels are still filtered by the debug
        /// level alone.
        /// </summary>
        private static bool disableMessageLog = false;

        /// <summary>
        /// Writes a message to the debuglogging.
        /// </summary>
        /// <param name="message">Message to be logged.</param>
        /// <param name="debugLevel">The debuglevel constant where the message should be logged.</param>
        public static void WriteMessage(object message, DebugLevel debugLevel)
        {
            if (debug == null)
            {
                debug = new Debug();
            }
            // This check runs after the instance is created, so a suppressed first call still
            // opens the log file.
            if (disableMessageLog && debugLevel == DebugLevel.Always)
                return;
            debug.Write(message, debugLevel);
        }

        /// <summary>
        /// Sets the DebugLevel, should be private to any other part than the ServiceManager.
        /// </summary>
        /// <param name="level">DebugLevel to set.</param>
        internal static void SetDebugLevel(Debug.DebugLevel level)
        {
            if (debug == null)
            {
                debug = new Debug();
            }
            debug.level = level;
        }

        /// <summary>
        /// Gets the current debug level.
        /// </summary>
        /// <returns>The DebugLevel.</returns>
        public static Debug.DebugLevel GetDebugLevel()
        {
            if (debug == null)
            {
                debug = new Debug();
            }
            return debug.level;
        }

        /// <summary>
        /// Protected so the only instance comes from the static methods.
        /// </summary>
        protected Debug()
        {
            try
            {
                // Hooked to both exit events so the open elements get closed either way;
                // CloseDocument copes with being called twice.
                AppDomain.CurrentDomain.ProcessExit += new EventHandler(ProcessExit);
                Application.ApplicationExit += new EventHandler(ProcessExit);
                // Delete files of proper size.
                DirectoryInfo directory = new DirectoryInfo(Path.GetTempPath());
                // Old log files in the temp directory, the primary file and dated ones alike, are
                // deleted once they exceed maxsize; files that cannot be deleted are skipped.
                foreach (FileInfo file in directory.GetFiles("zenterelDebugLog*.xml"))
                {
                    if (file.Length > maxsize)
                    {
                        try
                        {
                            file.Delete();
                        }
                        catch { }
                    }
                }
                // Create new file.
                try
                {
                    filename = Path.GetTempPath() + "\\zenterelDebugLog.xml";
                    // Opens in append mode, so entries already in the file are carried over into
                    // the rewritten file.
                    InitDocument(filename, true);
                }
                catch (IOException)
                {
                    // If the main file cannot be opened, up to 100 alternate names are tried. Each
                    // one is the unpadded year, month and day digits followed by a three-digit
                    // counter from 000 to 099; the first that opens is used.
                    bool initialized = false;
                    for (int i = 0; i < 100 && !initialized; i++)
                    {
                        DateTime now = DateTime.Now;
                        filename = Path.GetTempPath() + "\\zenterelDebugLog"
                                        + now.Year + now.Month + now.Day + (i.ToString("000")) + ".xml";
                        try
                        {
                            InitDocument(filename, true);
                            initialized = true;
                        }
                        catch (IOException)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Either starts an empty log or rebuilds an existing file. The file is read whole, its
        /// earlier "debug" sessions are copied into a fresh writer on the same path, and a new
        /// "debug" element is opened with a timestamp. The new element stays open until
        /// CloseDocument.
        /// </summary>
        protected void InitDocument(string filename, bool append)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CloseOutput = false;
            settings.Encoding = Encoding.Unicode;
            settings.Indent = true;
            settings.NewLineHandling = NewLineHandling.Replace;
            // Not appending, or no file yet: a new document is started.
            if (!append || !File.Exists(filename))
            {
                loging = XmlWriter.Create(filename, settings);
                loging.WriteStartDocument();
                loging.WriteStartElement("log");
            }
            else
            {
                string content = "";
                using (StreamReader reader = new StreamReader(filename))
                {
                    content = reader.ReadToEnd().Trim(new char[] { ' ', '\r', '\n', '\t' });
                }
                // A file left open by a process that never closed its writer lacks the closing
                // tags; they are appended so the text can be parsed.
                if (!content.EndsWith("</log>"))
                {
                    if (!content.EndsWith("</debug>"))
                    {
                        content = content + Environment.NewLine + "</debug>";
                    }
                    content = content + Environment.NewLine + "</log>";
                }
                bool valid = true;
                int start = content.IndexOf("<log>");
                int ende = content.LastIndexOf("</log>");
                if (start < 0 || ende == Int32.MaxValue)
                {
                    valid = false;
                }

                // Creating the writer overwrites the file, so everything already in it survives
                // only through the nodes copied below.
                loging = XmlWriter.Create(filename, settings);
                loging.WriteStartDocument();
                loging.WriteStartElement("log");
                if (valid)
                {
                    // Keeps only the text from "<log>" through the final "</log>", dropping the
                    // XML declaration and anything else outside the root.
                    content = content.Substring(start, (ende + "</log>".Length) - start);
                    XmlDocument doc = new XmlDocument();
                    doc.PreserveWhitespace = false;
                    try
                    {
                        // If parsing fails, the exception is swallowed and the rebuilt file starts
                        // without the earlier sessions.
                        doc.LoadXml(content);
                        XmlNodeList nodes = doc.SelectNodes("log/debug");
                        foreach (XmlNode node in nodes)
                        {
                            node.WriteTo(loging);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            loging.WriteStartElement("debug");
            WriteTimeStamp();
        }

        private void ProcessExit(object sender, EventArgs e)
        {
            CloseDocument();
        }

        protected void CloseDocument()
        {
            if (loging == null)
            {
                return;
            }
            try
            {
                // WriteEndDocument closes every element still open (debug, then log), which leaves
                // a well-formed file.
                if (loging.WriteState != WriteState.Closed)
                {
                    loging.WriteEndDocument();
                }
                loging.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called after each flushed message. When the file exceeds maxsize, the current document
        /// is closed and a new one is started on the same path without appending, which discards
        /// its earlier content.
        /// </summary>
        protected void CheckFileSizeAndClean()
        {
            try
            {
                FileInfo info = new FileInfo(filename);
                if (info.Length > maxsize)
                {
                    CloseDocument();
                    InitDocument(filename, false);
                }
            }
            catch (IOException)
            {
                // After an I/O failure the writer is dropped, and Write skips every later message.
                loging = null;
            }
        }

        /// <summary>
        /// Adds date and time attributes to whichever element is currently open (a session or a
        /// message).
        /// </summary>
        protected void WriteTimeStamp()
        {
            DateTime now = DateTime.Now;
            loging.WriteAttributeString("date", now.ToShortDateString());
            loging.WriteAttributeString("time", now.ToLongTimeString());
        }

        /// <summary>
        /// Each accepted message becomes a "message" element holding its numeric level, a
        /// timestamp, a short stack trace (Exception level only) and the message text. It is
        /// flushed straight away so that entries survive a crash.
        /// </summary>
        protected void Write(object message, DebugLevel debugLevel)
        {
            bool debuggerActive = false;
            try
            {
                if (loging != null)
                {
                    // Lower numbers are more important; a message is written when its level number
                    // is at most the configured level.
                    if (debugLevel <= level || debugLevel == DebugLevel.Debug && debuggerActive)
                    {
                        lock (locker)
                        {
                            loging.WriteStartElement("message");
                            loging.WriteAttributeString("level", ((int)debugLevel).ToString());
                            WriteTimeStamp();
                            if (debugLevel == DebugLevel.Exception)
                            {
                                // Skipping two frames leaves out Write and WriteMessage, so the
                                // trace normally starts at the code that called WriteMessage.
                                StackTrace trace = new StackTrace(2, true);
                                StackFrame[] frames = trace.GetFrames();

                                loging.WriteStartElement("stacktrace");

                                // Writes at most six frames, each with its line, column, declaring
                                // type and method name, and file.
                                for (int i = 0; i < 6 && i < frames.Length - 1; i++)
                                {
                                    loging.WriteStartElement("stackframe");
                                    loging.WriteAttributeString("number", i.ToString());
                                    loging.WriteAttributeString("line", frames[i].GetFileLineNumber().ToString());
                                    loging.WriteAttributeString("column", frames[i].GetFileColumnNumber().ToString());
                                    loging.WriteElementString("method", (frames[i].GetMethod().DeclaringType == null ? "" : frames[i].GetMethod().DeclaringType.Name) + "." + frames[i].GetMethod().Name);
                                    loging.WriteElementString("file", frames[i].GetFileName());
                                    loging.WriteEndElement();
                                }
                                loging.WriteEndElement();
                            }
                            loging.WriteElementString("description", message.ToString());
                            loging.WriteEndElement();
                            loging.Flush();
                            // Runs inside the lock, so no other message can be written while the
                            // file is closed and restarted.
                            CheckFileSizeAndClean();
                        }
                    }
                }
            }
            catch (ThreadStateException) { }
            catch (IOException)
            {
            }
            catch (System.Exception)
            {
            }
        }
    }
}
