using System;
using System.IO;

namespace NMCFirmwareUpdateUtility
{
    // --------------------------------------------------------------------------------------------
    // Class: Logger
    // 
    // Description: Appends timestamped events to the update log or the error log file, and
    //   echoes them to a display writer when one is given.
    // 
    // --------------------------------------------------------------------------------------------
    internal class Logger
    {
        // --- Private properties
        private TextWriter display;
        private string updateLogFilename;
        private string errorLogFilename;

        // --- Public methods

        // ----------------------------------------------------------------------
        // Method: Logger (constructor)
        // Description: Takes in the display writer (or null for none) and the
        //    names of the update and error log files.
        // ----------------------------------------------------------------------
        public Logger(TextWriter twDisplay, string sUpdateLogFilename, string sErrorLogFilename)
        {
            this.display = twDisplay;
            this.updateLogFilename = sUpdateLogFilename;
            this.errorLogFilename = sErrorLogFilename;
        }

        // ----------------------------------------------------------------------
        // Method: AddEvent
        // Description: Appends one line, the date and time then the formatted
        //    message, to the log file that eStorage names.
        // ----------------------------------------------------------------------
        public void AddEvent(Globals._LogStorage eStorage, string sFormat, params object[] args)
        {
            string sEvent = DateTime.Now + " " + string.Format(sFormat, args);

            File.AppendAllText(eStorage == Globals._LogStorage.LogError ? errorLogFilename : updateLogFilename, sEvent + Environment.NewLine);

            if (display != null)
                display.WriteLine(sEvent);
        }
    }
}
