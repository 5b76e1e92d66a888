/*
 * Drives the generator from the command line. Run parses the arguments, settles the SQL and C#
 * output directories and the namespace, then hands the input files to CompileFiles. CompileFiles
 * parses every file with ORMGenCompiler into table definitions. For each table it then writes a
 * .sql file from MySQLGenerator and asks CSharpGenerator for a source file, printing progress and
 * timings. Main wraps Run so that command line errors print as a message instead of escaping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ORMGen.Compiler;
using ORMGen.MySql;
using ORMGen.CSharp;

namespace ORMGen.Application
{
    /// <summary>
    /// Command line application to process input and create files.
    /// </summary>
    public class ORMGenApp
    {
        #region ctor

        public ORMGenApp()
        {
        }
        #endregion


        #region Properties
        #endregion


        #region Private Methods

        /// <summary>
        /// Parses command line [args] and sets default output directories.
        /// </summary>
        /// <param name="args">Command-line arguments to the console application.</param>
        public void Run(string[] args)
        {
            // Empty input stops here, before CommandLineParser is built; for an empty array that
            // parser keeps no argument collection.
            if ((args == null) || (args.Length == 0))
            {
                // no arguments, print the usage and exit.
                PrintUsage();
                return;
            }
            else
            {
                // Constructing the parser already checks that every non-switch argument exists, so
                // a bad path throws CommandLineException here, before even -h is looked at.
                CommandLineParser clp = new CommandLineParser(args);
                // process the command line. Always check for the help(-h and --help) switch first.
                if (clp.HasArgument("-h") || clp.HasArgument("--help"))
                {
                    PrintUsage();
                    return;
                }

                // Each setting takes its short switch first, then the long form, then a default:
                // "./" for both directories and "ORM" for the namespace.
                string sqlOutDir = HandleSqlOutDir(clp);
                if(sqlOutDir == null)
                {
                    sqlOutDir = "./";
                }

                string csOutDir = HandleCSOutDir(clp);
                if (csOutDir == null)
                {
                    csOutDir = "./";
                }

                string nameSpaceName = HandleNameSpaceName(clp);   
                if (nameSpaceName == null)
                {
                    nameSpaceName = "ORM";
                }

                // Switches alone, such as "-so:out" with no input paths, leave the file list null
                // and end with the usage text.
                if (clp.HasFiles)
                {
                    CompileFiles(clp.FileList, sqlOutDir, csOutDir, nameSpaceName);                                 
                }
                else
                {
                    Console.WriteLine("You gotta give me some .orm files to parse...");
                    PrintUsage();
                    return;
                }
            }
        }

        /// <summary>
        /// When both "-so" and "--sqloutdir" are given, only the first value of "-so" is used. A
        /// bare "-so" gives null, which Run replaces with "./".
        /// </summary>
        private string HandleSqlOutDir(CommandLineParser clp)
        {
            if (clp.HasArgument("-so"))
            {
                return clp.FirstArgByName("-so");
            }
            else if (clp.HasArgument("--sqloutdir"))
            {
                return clp.FirstArgByName("--sqloutdir");
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same precedence as HandleSqlOutDir: "-co" wins over "--codeoutdir".
        /// </summary>
        private string HandleCSOutDir(CommandLineParser clp)
        {
            if (clp.HasArgument("-co"))
            {
                return clp.FirstArgByName("-co");
            }
            else if (clp.HasArgument("--codeoutdir"))
            {
                return clp.FirstArgByName("--codeoutdir");
            }
            else
            {
                return null;
            }
        }

        private string HandleNameSpaceName(CommandLineParser clp)
        {
            if (clp.HasArgument("-ns"))
            {
                return clp.FirstArgByName("-ns");             
            }
            else if(clp.HasArgument("--namespace"))
            {
                return clp.FirstArgByName("--namespace");
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Passed to ORMGenCompiler as its parser error callback. It prints a fixed line and does
        /// not read the parser.
        /// </summary>
        void ParserErrorHandler(Compiler.Generated.Parser parser)
        {
            Console.WriteLine("An error was encountered; tell the developer to implement better error handling.");
            
        }

        private static bool EmptyDirectoryString(string dir)
        {
            // Null, empty and "./" all count as the current directory, which only affects the
            // wording of the progress message.
            if (String.IsNullOrEmpty(dir) || dir.Equals("./"))
            {
                return true;
            }
            return false;
        }

        private void CompileFiles(List<string> filenames, string sqlOutDir, string csOutDir, string genNamespace)
        {
            string output = String.Format("Compiling {0} files", filenames.Count);
            string outputDirs = "";
            // For example, sqlOutDir "./" and csOutDir "gen" print "Compiling 2 files to gen"; if
            // neither is set, the message ends "current directory.".
            if(EmptyDirectoryString(sqlOutDir) && EmptyDirectoryString(csOutDir))
            {
                outputDirs += "current directory.";
            }
            else if(EmptyDirectoryString(sqlOutDir))
            {
                outputDirs += csOutDir;
            }
            else if(EmptyDirectoryString(csOutDir))
            {
                outputDirs += sqlOutDir;
            }
            else
            {
                outputDirs += sqlOutDir + " and " + csOutDir;
            }
            output += " to " + outputDirs;
            Console.WriteLine(output);
            DateTime startCompTime = DateTime.Now;
            ORMGenCompiler comp = new ORMGenCompiler(new OnParserError(ParserErrorHandler));
            List<Api.TableDefinition> allTables = comp.ParseFiles(filenames);
            DateTime endCompTime = DateTime.Now;
            TimeSpan compElapsed = endCompTime.Subtract(startCompTime);
            Console.WriteLine("Compilation complete ({0} ms)", compElapsed.TotalMilliseconds);
            Console.WriteLine("Generating Files.");
            // generate SQL files for each table in all tables.

            // normalize the output dir. Add a trailing slash, if needed.
            if (!(sqlOutDir.EndsWith("/") || sqlOutDir.EndsWith("\\")))
            {
                sqlOutDir += System.IO.Path.DirectorySeparatorChar;
            }
            if(!(csOutDir.EndsWith("/") || csOutDir.EndsWith("\\")))
            {
                csOutDir += System.IO.Path.DirectorySeparatorChar;
            }

            MySQLGenerator sqlGen = new MySQLGenerator();
            // The SQL generator is given the full table list before any single table is converted.
            sqlGen.AllTables = allTables;
            // This timing covers both the SQL writes and the C# source generation in the loop.
            DateTime startSqlGen = DateTime.Now;
            CSharpGenerator csGen = new CSharpGenerator();
            foreach (Api.TableDefinition table in allTables)
            {
                // Each table gets its own file named after the table. StreamWriter replaces an
                // existing file of that name, and the using block closes it before the C# file is
                // made.
                using (StreamWriter w = new StreamWriter(sqlOutDir + table.Name + ".sql"))
                {
                    w.WriteLine(sqlGen.TableToSql(table));
                }
                csGen.CreateSourceFile(table, csOutDir, genNamespace);
                Console.WriteLine("\t{0} processed.", table.Name);
            }

            DateTime endSqlGen = DateTime.Now;
            TimeSpan sqlGenElapsed = endSqlGen.Subtract(startSqlGen);
            Console.WriteLine("SQL Generation complete ({0} files in {1} ms)", allTables.Count, sqlGenElapsed.TotalMilliseconds);
            Console.WriteLine("Processing finished.  Have a nice day.");           
        }

        private void PrintUsage()
        {
            string usage = "ORMGen Object/Relational Mapping Generator, v. 0.0.1 pre-alpha.\n";
            usage += "Usage: ormgen.exe [options] [input-files]\n\n";
            usage += "Options:\n";
            usage += "\t-so:(directory)|--sqloutdir:(directory)\n";
            usage += "\t\tSpecifies the output directory for generated SQL files.\n";
            usage += "\t-h|--help\n";
            usage += "\t\tDisplay this information and exit.\n\n";
            usage += "Example:\n";
            usage += "ormgen.exe contacts.orm customers.orm -so:./db-out/ \n";
            usage += "\tThis would parse files contacts.orm and customers.orm,\n";
            usage += "\tplacing the generated SQL files in ./db-out/ \n";

            Console.WriteLine(usage);
        }
        #endregion

        #region Main
        /// <summary>
        /// Home Malone.
        /// </summary>
        /// <param name="arg"></param>
        public static void Main(string[] arg)
        {
            ORMGenApp app = new ORMGenApp();
            // Only CommandLineException is caught; any other exception from parsing, compiling or
            // writing files leaves Main unhandled.
            try
            {
                app.Run(arg);
            }
            catch (CommandLineException e)
            {
                Console.WriteLine(e.Message);
            }
            return;
        }
        #endregion
    }
}
