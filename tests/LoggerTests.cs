/*
 * Each test runs in a fresh temporary folder made the current directory, with the shared Logger
 * pointed at the relative folder "logs". The tests then drive the Logger only through
 * DirectoryName, IsActivated and Log. They check the log file's name and place, the line format,
 * and what happens when the Logger is switched on or off repeatedly.
 */
namespace SYROFEN.Tests {
    using System;
    using System.IO;
    using System.Linq;
    using Xunit;

    // All tests share Logger.Instance and the current directory, so they stay in this one class.
    public class LoggerTests : IDisposable {
        private readonly String previousDirectory = Directory.GetCurrentDirectory();
        private readonly DirectoryInfo workDirectory = Directory.CreateTempSubdirectory();

        public LoggerTests() {
            Directory.SetCurrentDirectory(workDirectory.FullName);
            Logger.Instance.DirectoryName = "logs";
        }

        public void Dispose() {
            // Logger.Instance outlives each test, so it is switched off before the next test
            // starts and before its folder is deleted.
            Logger.Instance.IsActivated = false;
            Directory.SetCurrentDirectory(previousDirectory);
            workDirectory.Delete(true);
        }

        // The given time format for the minute before, the minute of and the minute after now.
        private static String[] AroundNow(String format) {
            // The three minutes allow for a minute boundary passing between logging and checking:
            // a file stamped 1259 still matches when the check runs at 13:00.
            return new[] { -1, 0, 1 }.Select(m => DateTime.Now.AddMinutes(m).ToString(format)).ToArray();
        }

        private static String LogFile() {
            // Assert.Single fails unless the folder holds exactly one file, so this also checks
            // that no extra file was created.
            return Assert.Single(Directory.GetFiles("logs"));
        }

        [Fact]
        public void SwitchingOnTwiceCreatesOneFileInsideTheFolderNamedWithDateAndTime() {
            Logger.Instance.IsActivated = true;
            Logger.Instance.IsActivated = true;

            // The quoted parts are literal text, giving names such as log_logs_ followed by day,
            // month, four-digit year, an underscore, then hours and minutes.
            Assert.Contains(Path.GetFileName(LogFile()), AroundNow("'log_logs_'ddMMyyyy'_'HHmm'.txt'"));
        }

        [Fact]
        public void AnAbsoluteNestedDirectoryNameGetsItsFileInsideNamedAfterTheLastFolder() {
            Logger.Instance.DirectoryName = Path.Combine(workDirectory.FullName, "nested", "logs");
            Logger.Instance.IsActivated = true;

            // This relative path reaches the absolute folder only because the constructor made
            // workDirectory the current directory.
            String file = Assert.Single(Directory.GetFiles(Path.Combine("nested", "logs")));
            Assert.StartsWith("log_logs_", Path.GetFileName(file));
        }

        [Fact]
        public void LogWritesEachMessageAsOneTimestampedLineInOrder() {
            Logger.Instance.IsActivated = true;
            Logger.Instance.Log("first");
            // Switching on while already on must keep the same file, or LogFile would fail on two
            // files.
            Logger.Instance.IsActivated = true;
            Logger.Instance.Log("second");
            Logger.Instance.IsActivated = false;

            String[] lines = File.ReadAllLines(LogFile());
            Assert.Equal(2, lines.Length);
            // Only the hours and minutes are compared with the clock; the regexes check the
            // seconds and the message.
            Assert.Contains(lines[0].Substring(0, 6), AroundNow("HH:mm:"));
            Assert.Matches(@"^\d\d:\d\d:\d\d : first$", lines[0]);
            Assert.Matches(@"^\d\d:\d\d:\d\d : second$", lines[1]);
        }

        [Fact]
        public void LoggingBeforeSwitchingOnWritesNothing() {
            Logger.Instance.Log("too early");
            Logger.Instance.IsActivated = true;
            Logger.Instance.IsActivated = false;

            // Switching on creates the file even though nothing is written to it.
            Assert.Empty(File.ReadAllLines(LogFile()));
        }

        [Fact]
        public void SwitchingOffClosesTheFileLaterLoggingAddsNothingAndSwitchingOnAgainAppends() {
            Logger.Instance.IsActivated = true;
            Logger.Instance.Log("kept");
            Logger.Instance.IsActivated = false;
            Logger.Instance.IsActivated = false;
            Logger.Instance.Log("too late");
            Logger.Instance.IsActivated = true;
            Logger.Instance.Log("appended");
            Logger.Instance.IsActivated = false;

            String file = LogFile();
            // Opening with FileShare.None fails while any handle is still open, so this proves
            // switching off released the file.
            using (File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            // Two lines, "kept" and "appended", show that "too late" was dropped and that
            // switching on again appended instead of overwriting.
            Assert.Equal(2, File.ReadAllLines(file).Length);
        }
    }
}
