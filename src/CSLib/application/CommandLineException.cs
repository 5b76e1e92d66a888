using System;

namespace ORMGen.Application
{
    /// <summary>
    /// An exception that occured while processing the command line.
    /// </summary>
    public class CommandLineException:Exception
    {
        /// <summary>
        /// Raised when a path named on the command line does not exist. Main prints only its
        /// message.
        /// </summary>
        public CommandLineException(string message):base(message)
        {

        }
    }
}
