using System.Collections.Generic;
using System.IO;

namespace RestCake
{
    // class to parse the command line arguments; there are two valid use cases
    // 1) an assembly file and an output folder are specified
    // 2) only an assembly file is specified; the output folder will be the current folder
    internal class Args
    {
        /// <summary>
        /// More than two arguments matches no branch, so Valid keeps its default false and
        /// FailReasons stays empty.
        /// </summary>
        public bool Valid { get; private set; }
        public string AsmPath { get; private set; }
        public string OutputFolder { get; private set; }
        public List<string> FailReasons { get; private set; }

        // case 1
        // AND case 2
        public Args(string[] args)
        {
            FailReasons = new List<string>();

            // FailReasons is created first so it is never null, even when no branch matches.
            if (args.Length == 0)
            {
                Valid = false;
                FailReasons.Add("No arguments specified");
            }
            else if (args.Length == 1)
            {
                AsmPath = args[0];
                // With only the assembly given, output goes to the current working directory.
                OutputFolder = ".";
                Valid = File.Exists(AsmPath);
                if (!Valid)
                    FailReasons.Add("File '" + AsmPath + "' does not exist");
            }
            else if(args.Length == 2)
            {
                AsmPath = args[0];
                OutputFolder = args[1];

                // Both checks always run, so a missing file and a missing folder are each reported
                // in one pass.
                Valid = true;
                if (!File.Exists(AsmPath))
                {
                    Valid = false;
                    FailReasons.Add("File '" + AsmPath + "' does not exist");
                }
                if (!Directory.Exists(OutputFolder))
                {
                    Valid = false;
                    FailReasons.Add("Output folder '" + OutputFolder + "' does not exist");
                }
            }
        }
    }
}
