/*
 * Writes debug messages at several levels, and while logging is switched off and on again, then
 * reads the XML log file back to check which messages were kept. Every message carries a fresh
 * GUID, so entries from earlier runs in the same file are never matched. The level is shared
 * static state, so it is restored in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using BelreLio.Messaging;
using Xunit;

namespace BelreLio.Tests
{
    public class DebugTests
    {
        private static readonly string LogFile = Path.Combine(Path.GetTempPath(), "zenterelDebugLog.xml");

        /// <summary>The log as written so far; the session still open is closed for reading.</summary>
        private static XmlDocument ReadLog()
        {
            string content;
            // FileShare.ReadWrite lets the file be opened while the logger still holds it for
            // writing. The content is read as UTF-16.
            using (var stream = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream, Encoding.Unicode))
            {
                content = reader.ReadToEnd();
            }
            var doc = new XmlDocument();
            doc.LoadXml(content + "</debug></log>");
            return doc;
        }

        private static XmlElement Message(XmlDocument log, string text)
        {
            // SingleOrDefault returns null when no message has this description and throws if two
            // do, so each description must be unique in the log.
            return log.SelectNodes("log/debug/message").Cast<XmlElement>().SingleOrDefault(m => m.SelectSingleNode("description").InnerText == text);
        }

        [Fact]
        public void MessagesLandInTheLogFileUpToTheDebugLevel()
        {
            string id = Guid.NewGuid().ToString("N");
            // A message of more than 300000 characters, though written at the Always level, is
            // expected to be left out of the log.
            string large = new string('x', 300000) + id;
            Debug.WriteMessage(large, Debug.DebugLevel.Always);

            Debug.WriteMessage("always " + id, Debug.DebugLevel.Always);
            Debug.WriteMessage("exception " + id, Debug.DebugLevel.Exception);
            Debug.WriteMessage("debug " + id, Debug.DebugLevel.Debug);
            // DISABLE@STARTUP stops writing until ENABLE@STARTUP, so the Always message in between
            // is missing.
            Debug.SetCommand("DISABLE@STARTUP");
            Debug.WriteMessage("disabled " + id, Debug.DebugLevel.Always);
            Debug.SetCommand("ENABLE@STARTUP");
            // Raising the level to Debug lets debug messages through. finally sets it back to
            // Exception, the level under which the earlier debug message was dropped.
            Debug.SetDebugLevel(Debug.DebugLevel.Debug);
            try
            {
                Debug.WriteMessage("traced " + id, Debug.DebugLevel.Debug);
            }
            finally
            {
                Debug.SetDebugLevel(Debug.DebugLevel.Exception);
            }

            XmlDocument log = ReadLog();
            Assert.Null(Message(log, large));
            // Levels are written as numbers: Always as 1 and Debug as 3. An exception message
            // carries a stack trace whose frame 0 is this test method.
            Assert.Equal("1", Message(log, "always " + id).GetAttribute("level"));
            XmlElement exception = Message(log, "exception " + id);
            Assert.Equal("DebugTests.MessagesLandInTheLogFileUpToTheDebugLevel", exception.SelectSingleNode("stacktrace/stackframe[@number='0']/method").InnerText);
            Assert.Null(Message(log, "debug " + id));
            Assert.Null(Message(log, "disabled " + id));
            Assert.Equal("3", Message(log, "traced " + id).GetAttribute("level"));
        }
    }
}
