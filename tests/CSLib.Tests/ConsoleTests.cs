/*
 * Runs the application or a parser with Console.Out swapped for a StringWriter, then checks the
 * printed text and the files written. Capture puts the previous writer back in a finally block, so
 * a test that throws leaves the console as it was. Output files go to fresh temporary folders,
 * while contacts.orm is read from the working directory.
 */
using System;
using System.IO;
using ORMGen.Application;
using ORMGen.Compiler.Generated;
using Xunit;

namespace ORMGen.Tests
{
    /// <summary>
    /// The tests that read what is printed: the only ones that swap Console.Out.
    /// </summary>
    public class ConsoleTests
    {
        private static string Capture(Action action)
        {
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        private static string Run(params string[] args)
        {
            return Capture(() => ORMGenApp.Main(args));
        }

        [Fact]
        public void RunWritesSqlAndCSharpFileForEachTable()
        {
            string dir = TestFiles.NewFolder();
            // Switch values are given with both ':' and '='; SQL and C# go to the same folder.
            Run("contacts.orm", "-so:" + dir, "-co=" + dir, "-ns:Contacts");
            Assert.StartsWith("CREATE TABLE `Company`", File.ReadAllText(Path.Combine(dir, "Company.sql")));
            Assert.StartsWith("CREATE TABLE `Contact`", File.ReadAllText(Path.Combine(dir, "Contact.sql")));
            Assert.Contains("public class Company", File.ReadAllText(Path.Combine(dir, "Company.cs")));
            string cs = File.ReadAllText(Path.Combine(dir, "Contact.cs"));
            Assert.Contains("namespace Contacts", cs);
            // datetime becomes DateTime, and the reference column Employer is typed by its table's
            // class.
            Assert.Contains("public DateTime Born { get; set; }", cs);
            Assert.Contains("public Company Employer { get; set; }", cs);
        }

        [Fact]
        public void NoArgumentsOrHelpPrintsUsage()
        {
            Assert.StartsWith("ORMGen Object/Relational Mapping Generator", Run());
            Assert.StartsWith("ORMGen Object/Relational Mapping Generator", Run("-h"));
        }

        [Fact]
        public void OptionsWithoutFilesSaySoThenPrintUsage()
        {
            string output = Run("-so:out");
            Assert.StartsWith("You gotta give me some .orm files", output);
            Assert.Contains("Usage: ormgen.exe", output);
        }

        [Fact]
        public void MissingFilePrintsOnlyItsMessage()
        {
            // Only the message, with no usage text after it.
            Assert.Equal("The file nothere.orm could not be found." + Environment.NewLine, Run("nothere.orm"));
        }

        [Fact]
        public void SyntaxErrorIsReportedAndOtherFilesStillGenerated()
        {
            string bad = TestFiles.Write("bad.orm", "table Bad\n{\n    Id int key,\n}\n");
            string dir = Path.GetDirectoryName(bad);
            string output = Run(bad, "contacts.orm", "-so:" + dir, "-co:" + dir);
            Assert.Contains(bad + "(3,15): ';' expected", output);
            Assert.Contains("An error was encountered", output);
            // The error in one file doesn't stop the others, and the bad file's table is left out.
            Assert.True(File.Exists(Path.Combine(dir, "Contact.sql")));
            Assert.False(File.Exists(Path.Combine(dir, "Bad.sql")));
        }

        [Theory]
        [InlineData("tabel T { }", "(1,1): 'table' expected")]
        [InlineData("table T\n{\n  A string(x);\n}", "(3,12): number expected")]
        [InlineData("// no end\ntable T { A int;", "(2,17): identifier expected")]
        public void ParserStopsAtFirstErrorWithItsPosition(string orm, string message)
        {
            string path = TestFiles.Write("t.orm", orm);
            Parser parser = new Parser(path);
            string output = Capture(parser.Parse);
            Assert.Equal(path + message + Environment.NewLine, output);
            // Parsing stopped at the first error, so exactly one is counted.
            Assert.Equal(1, parser.Errors);
        }
    }
}
