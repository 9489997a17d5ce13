namespace SYROFEN {
    using System;
    using System.IO;

    public class Logger {
        /**
         * Private members...
         */
        private static Logger thisInstance = new Logger();
        private StreamWriter logFile;
        private bool isActivated = false;
        

        /**
         * Public members...
         */

        /**
         * Singelton pattern:
         * 
         * The Logger uses a singelton pattern, so in your application you do not
         * have to take care to pass an instance of the Logger around. You simply
         * can access it via the static Instance method as follows:
         * 
         * Logger.Instance.SomeAction();
         * 
         * The only action you have to do is to set the work directory via the 
         * property DirectoryName of the Logger. (See below)
         */
        static public Logger Instance {
            get {
                return Logger.thisInstance;
            }
        }
        
        /**
         * Activating the Logger
         * The logger offers you a simple & powerful interface for logging. The contents
         * are written to a log-file, which is time indexed...
         **/
        public bool IsActivated {
            set {
                this.isActivated = value;
                // The writer is created only when none is open, so setting true repeatedly keeps
                // the same file instead of starting a new one.
                if (this.isActivated && this.logFile==null) {
                    Directory.CreateDirectory(DirectoryName);
                    // The path is built from the current directory while CreateDirectory resolves
                    // DirectoryName relative to it too; an absolute DirectoryName replaces it, and the
                    // file name takes only its last folder. The "HH" format is 24-hour; e.g. DirectoryName
                    // "logs" on 5 March 2024 at 14:30 gives log_logs_05032024_1430.txt.
                    String logFilePath = Path.Combine(
                                                    System.IO.Directory.GetCurrentDirectory(),
                                                    DirectoryName,
                                                    String.Format( "log_{0}_{1}_{2}.txt",
                                                                   Path.GetFileName(DirectoryName),
                                                                   DateTime.Today.ToString("ddMMyyyy"),
                                                                   DateTime.Now.ToString("HHmm")
                                                                 )
                                                 );
                    
                    // Appending keeps the lines of an earlier run in the same minute.
                    this.logFile = new StreamWriter(logFilePath, true);
                    // AutoFlush writes each line immediately, so entries survive if the process
                    // ends without switching the logger off.
                    this.logFile.AutoFlush = true;
                }
                // Only an active-to-inactive switch with an open file closes it; setting false
                // twice is harmless because logFile is null after the first.
                if (!this.isActivated && this.logFile!=null) {
                    this.logFile.Close();
                    this.logFile = null;
                }

            }
        }
        
        /**
         * The DirectoryName
         */
        public String DirectoryName {
            get;
            set;
        }

        /**
         * Destructor...
         **/
        ~Logger() {
            try {
            // logFile is null when the logger was never activated; the catch absorbs that and any
            // close failure during finalization.
            this.logFile.Close();
            } catch (Exception) {
                // Do nothing
            }
        }

        /**
         * Logs a string into the logfile...
         **/
        public void Log(String logMessage) {
            // logFile is null when switching on failed, e.g. with DirectoryName unset.
            if (this.isActivated && this.logFile != null) {
                this.logFile.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " : " + logMessage);
            }
        }

    }
}
