namespace SYROFEN.Example {
    using System;

    public class Program {
        /**
         * Takes a folder name and then messages, switches the Logger on, logs each
         * message and switches it off again.
         **/
        static void Main(String[] args) {
            Logger.Instance.DirectoryName = args[0];
            Logger.Instance.IsActivated = true;
            for (int i = 1; i < args.Length; i++) {
                Logger.Instance.Log(args[i]);
            }
            Logger.Instance.IsActivated = false;
        }
    }
}
