using System;
using System.Linq;

namespace BelreLio.Messaging
{
    /// <summary>
    /// Class that simplifies calling the SAP Application Status Bar.  Messages are written for the 
    /// specified MessageTime.  The rotator classes run in STA mode to prevent issues that can occur 
    /// in the 3.5 version of the SDK.  Use the following MessageTime values:  Short=5 seconds, 
    /// Medium=20 seconds, and Long=50 seconds.  
    /// 
    /// Two classes support status messages that update the message.  The base class StatusRotatorInfo 
    /// allows a roving '.' that shows the application is processing.  The StatusProgressInfo adds a 
    /// percentage complete indicator against a set total number of steps, so that long running 
    /// processes provide the user with feedback that the system is processing.
    /// 
    /// Usage: StatusBar.WriteSucess("Here is a success"), StatusBar.Write("Here is a success"), 
    ///        StatusBar.WriteWarning("Here is a success"), or StatusBar.WriteError("Here is a success").
    /// </summary>
    public static partial class StatusBar
    {
        /// <summary>
        /// Class that is used to rotate dots to indicate the system is running.
        /// </summary>
        /// <remarks>
        /// The update thread runs with ApartmentState STA for SAP B1 SDK 3.5.
        /// </remarks>
        public class StatusRotatorInfo
        {
            /// <summary>
            /// Defines what function should be applied to the status bar.
            /// </summary>
            public enum StatusTypes
            {
                /// <summary>
                /// Default action which simply writes to the system status bar.
                /// </summary>
                Default,
                /// <summary>
                /// Shows the value is a Success.
                /// </summary>
                Success,
                /// <summary>
                /// Shows the value is a Warning.
                /// </summary>
                Warning,
                /// <summary>
                /// Shows the value is an Error.
                /// </summary>
                Error
            }

            #region PRIVATE VARIABLES
            /// <summary>
            /// Cycles through 0 to 3 and picks the dot pattern. Start resets it to 0, but
            /// UpdateStatus increments before drawing, so the first frame shows two dots.
            /// </summary>
            protected int state = 0;
            /// <summary>
            /// Volatile because UpdateStatus polls this field from the worker thread and must see
            /// the null that Stop writes from another thread.
            /// </summary>
            protected volatile System.Threading.Thread timerThread = null;
            protected StatusTypes statusType = StatusTypes.Default;
            protected string message = "";
            #endregion  //  PRIVATE VARIABLES.

            #region CONSTRUCTORS
            public StatusRotatorInfo(string message, StatusTypes statusType)
            {
                this.message = message;
                this.statusType = statusType;
            }
            #endregion //  CONSTRUCTORS.

            #region METHODS
            public virtual void Start()
            {
                try
                {
                    // A second Start while the thread is set does nothing and does not reset the
                    // dots.
                    if (this.timerThread == null)
                    {
                        this.state = 0;
                        this.timerThread = new System.Threading.Thread(UpdateStatus);
                        // A background thread does not keep the process alive if Stop is never
                        // called.
                        this.timerThread.IsBackground = true;
                        // The apartment state can only be set before the thread starts, so this
                        // must come before Start.
                        this.timerThread.SetApartmentState(System.Threading.ApartmentState.STA);
                        this.timerThread.Start();
                    }
                }
                catch (Exception ex)
                {
                    Debug.WriteMessage("Error in StatusRotatorInfo (Start): " + ex.ToString(), Debug.DebugLevel.Exception);
                }
            }
            public virtual void Stop()
            {
                try
                {
                    if (this.timerThread != null)
                    {
                        // The thread is not joined. The loop ends only when it next checks the
                        // field, which can be up to one second later, so one more message may be
                        // written after Stop.
                        this.timerThread = null;
                    }
                }
                catch (Exception ex)
                {
                    Debug.WriteMessage("Error in StatusRotatorInfo (Stop): " + ex.ToString(), Debug.DebugLevel.Exception);
                }
            }
            #endregion //  METHODS.

            #region PUBLIC PROPERTIES
            public virtual string Message
            {
                get { return this.message; }
                set { this.message = value; }
            }
            #endregion  //  PUBLIC PROPERTIES.

            #region PROTECTED METHODS.
            /// <summary>
            /// Function that updates the dot and updates the status bar.
            /// </summary>
            /// <remarks>
            /// State is used inside the function to indicate what 
            /// message is displayed and then incremented (mod 4).
            /// </remarks>
            protected virtual void UpdateStatus()
            {
                try
                {
                    while (this.timerThread != null)
                    {
                        // The sequence is 1, 2, 3, 0, 1, and so on, which gives two, three, four
                        // and then one dot.
                        this.state = (this.state + 1) % 4;

                        string character = GetCharacter(this.state);
                        string msg = GetStatusMessage(character);
                        WriteStatus(msg);

                        // One redraw per second. This also sets how long Stop can take to take
                        // effect.
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                catch (Exception ex)    //  In case the thread is destroyed.
                {
                    Debug.WriteMessage("Error in StatusRotatorInfo: " + ex.ToString(), Debug.DebugLevel.Exception);
                }
            }
            /// <summary>
            /// Returns the character used in the progress bar.
            /// </summary>
            /// <remarks>
            /// Built to ensure consistant width of the message box.
            /// </remarks>
            /// <param name="state">Value provided by caller.</param>
            /// <returns>'.    ' to '....' padded string.</returns>
            protected virtual string GetCharacter(int state)
            {
                switch (state)
                {
                    case 0: return ".   ";
                    case 1: return "..  ";
                    case 2: return "... ";
                    case 3: return "....";
                    // Only reached for values outside 0 to 3, which the mod 4 in UpdateStatus
                    // never produces.
                    default: return "";
                }
            }
            /// <summary>
            /// Generates a message that is display in the status bar.
            /// </summary>
            /// <remarks>
            /// Simple concatenation of message to the character.
            /// </remarks>
            /// <param name="character">Return value from GetCharacter.</param>
            /// <returns>Full message to be shown in status bar.</returns>
            protected virtual string GetStatusMessage(string character)
            {
                // Message is read on every tick, so setting the property changes the text on the
                // next redraw.
                return Message + " " + character;
            }
            /// <summary>
            /// Writes the message based on the StatusTypes variable.
            /// </summary>
            /// <remarks>
            /// Everything must be done through the StatusBar class. 
            /// </remarks>
            /// <param name="msg">Status message to be shown.</param>
            protected virtual void WriteStatus(string msg)
            {
                switch (this.statusType)
                {
                    // Default is shown the same way as Warning.
                    case StatusTypes.Default: StatusBar.WriteWarning(msg); break;
                    case StatusTypes.Error: StatusBar.WriteError(msg); break;
                    case StatusTypes.Warning: StatusBar.WriteWarning(msg); break;
                    case StatusTypes.Success: StatusBar.WriteSucess(msg); break;
                    default: break;
                }
            }
            #endregion  //  PRIVATE METHODS.
        }

        /// <summary>
        /// Class that is used to show the percent complete along with rotating dots to indicate the system is running.
        /// </summary>
        public class StatusProgressInfo : StatusRotatorInfo
        {
            #region PRIVATE VARIABLES.
            private int steps = 0;
            private int step = 0;
            #endregion  //  PRIVATE VARIABLES.

            #region CONSTRUCTORS
            public StatusProgressInfo(string message, StatusTypes statusType, int steps)
                : base(message, statusType)
            {
                // The total is used as the divisor in GetStatusMessage, so it sets what counts as
                // 100%.
                this.steps = steps;
            }
            #endregion //  CONSTRUCTORS.

            #region METHODS
            public override void Start()
            {
                base.Start();
                // Step is reset even when base.Start found a thread already running and did
                // nothing.
                this.step = 0;
            }
            public virtual void SetStep(int step)
            {
                // Clamps to the range 0 to steps, so the percentage stays between 0 and 100.
                if (step < 0)
                    this.step = 0;
                else if (step > this.steps)
                    this.step = this.steps;
                else 
                    this.step = step;
            }
            public virtual void Increment()
            {
                // Stops at the total, so extra calls leave the display at 100%.
                if (this.step < this.steps)
                    this.step++;
            }
            #endregion //  METHODS.

            #region PROTECTED METHODS.
            /// <summary>
            /// Returns the character used in the progress bar.
            /// </summary>
            /// <remarks>
            /// Built to ensure consistant width of the message box.
            /// </remarks>
            /// <param name="state">Value provided by caller.</param>
            /// <returns>'.    ' to '....' padded string.</returns>
            protected override string GetCharacter(int state)
            {
                switch (state)
                {
                    case 0: return ".   ";
                    case 1: return "..  ";
                    case 2: return "... ";
                    case 3: return "....";
                    default: return "";
                }
            }
            /// <summary>
            /// Generates a message that is display in the status bar.
            /// </summary>
            /// <remarks>
            /// Calculates the percent complete and displays that
            /// along with the message and character replacement.
            /// </remarks>
            /// <param name="character">Return value from GetCharacter.</param>
            /// <returns>Full message to be shown in status bar.</returns>
            protected override string GetStatusMessage(string character)
            {
                // Integer division truncates. For example, step 1 of 3 gives 100 / 3 = 33, shown
                // as " 33% msg ..". PadLeft keeps 5, 50 and 100 the same width.
                return ((this.step * 100) / this.steps).ToString().PadLeft(3, ' ') + "% " + this.Message + " " + character;
            }
            #endregion  //  PRIVATE METHODS.
        }
        #region PUBLIC VARIABLES.
        /// <summary>
        /// The summary gives these as seconds. The numeric value of each member equals that seconds
        /// count.
        /// </summary>
        public enum MessageTime
        {
            Short = 5,
            Medium = 20,
            Long = 50,
            /// <summary>
            /// Same as Short; the other spelling of the name.
            /// </summary>
            SHORT = Short,
            /// <summary>
            /// Same as Long; the other spelling of the name.
            /// </summary>
            LONG = Long
        }
        #endregion  //  PUBLIC VARIABLES.
    }
}
