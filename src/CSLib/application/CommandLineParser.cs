/*
 * Turns the raw argument array into named switch values and a list of input file paths. The
 * constructor runs BuildArgDictionary once, which sends switches to a
 * CommandLineArgumentCollection and plain arguments to AddFileName. The query methods then only
 * read what was stored. A missing input path raises CommandLineException out of the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ORMGen.Application
{
    /// <summary>
    /// Parses the command line for parameters.
    /// </summary>
    public class CommandLineParser
    {
        private readonly CommandLineArgumentCollection _args;
        /// <summary>
        /// Stays null until the first non-switch argument is seen, which is why HasFiles checks for
        /// null.
        /// </summary>
        private List<string> _fileList;

        public CommandLineParser(string[] args)
        {
            _args = BuildArgDictionary(args);
        }

        public CommandLineArgumentCollection Args
        {
            get { return _args; }
        }

        public List<string> FileList
        {
            get { return _fileList; }
        }

        /// <summary>
        /// True if the input has data files. (Like .orm files).
        /// </summary>
        public bool HasFiles
        {
            get
            {
                return FileList != null && FileList.Count > 0;
            }
        }

        private CommandLineArgumentCollection BuildArgDictionary(string[] args)
        {
            if ((args == null) || (args.Length == 0))
            {
                return null;
            }
            else
            {
                CommandLineArgumentCollection dict = new CommandLineArgumentCollection();
                foreach (string arg in args)
                {
                    char delim;
                    // Only arguments starting with '-' are switches. A ':' anywhere after the
                    // first character is preferred over '=', so "-ns=a:b" splits at the colon into
                    // "-ns=a" and "b".
                    bool isSwitch = arg.IndexOf("-") == 0;
                    if(isSwitch && arg.IndexOf(':') > 0)
                    {
                        delim = ':';
                    }
                    else if(isSwitch && arg.IndexOf('=') > 0)
                    {
                        delim = '=';
                    }
                    else
                    {
                        // A switch with no separator, such as "-h", is stored with a single null
                        // value, so HasArgument finds it and FirstArgByName returns null.
                        if (isSwitch)
                        {
                            // it's a flagless switch, add it.
                            dict.Add(arg, null);
                        }
                        else
                        {
                            // file name?
                            AddFileName(arg);
                        }
                        continue;
                    }

                    // Splitting into at most two parts keeps later separators in the value:
                    // "-so:C:/out" gives the name "-so" and the value "C:/out".
                    String[] argNameValue = arg.Split(new char[] { delim }, 2);
                    dict.Add(argNameValue[0], argNameValue[1]);
                }

                return dict;
            }
        }

        private void AddFileName(string filename)
        {
            if (_fileList == null)
            {
                _fileList = new List<string>();
            }
            // A directory adds every file directly inside it, whatever its extension, without
            // descending into subdirectories. This test runs before File.Exists.
            if (System.IO.Directory.Exists(filename))
            {
                // it's a directory, get all files in it.
                DirectoryInfo di = new DirectoryInfo(filename);
                FileInfo[] fi = di.GetFiles();

                foreach (FileInfo f in fi)
                {
                    _fileList.Add(f.FullName);
                }
            }
            else if (System.IO.File.Exists(filename))
            {
                _fileList.Add(filename);
            }
            else
            {
                // Thrown during construction, so no parser object is returned. Main catches it and
                // prints the message.
                throw new CommandLineException("The file " + filename + " could not be found.");
            }
                
        }

        /// <summary>
        /// Retreives the values of a switch.
        /// </summary>
        /// <param name="argName"></param>
        /// <returns></returns>
        public List<string> ArgsByName(string argName)
        {
            return _args.GetArgValues(argName);
        }

        /// <summary>
        /// Get the first value this switch was called with.
        /// </summary>
        /// <param name="argName">The name of the switch/argument.</param>
        /// <returns></returns>
        public string FirstArgByName(string argName)
        {
            List<string> args = _args.GetArgValues(argName);
            // Null covers both an absent switch and a bare one such as "-h", whose list holds only
            // null.
            if ((args == null) || (args.Count == 0))
            {
                return null;
            }
            else
            {
                return args[0];
            }            
        }

        public bool HasArgument(string argName)
        {
            return _args.HasArgument(argName);
        }
    }
}
