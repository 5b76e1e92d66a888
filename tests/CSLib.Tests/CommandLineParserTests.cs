/*
 * Checks through its public members how CommandLineParser splits arguments: a value follows the
 * first ':' or '=' of a switch, a switch on its own has no value, a folder stands for the files in
 * it, and a path holding ':' and '=' is still a file.
 */
using System;
using System.IO;
using ORMGen.Application;
using Xunit;

namespace ORMGen.Tests
{
    /// <summary>
    /// How the command line is split into switches, values and files.
    /// </summary>
    public class CommandLineParserTests
    {
        [Fact]
        public void ColonOrEqualsGiveValueAndSwitchesHaveNone()
        {
            CommandLineParser clp = new CommandLineParser(new string[] { "-so:a:b", "-ns=N", "-h" });
            Assert.Equal("a:b", clp.FirstArgByName("-so"));
            Assert.Equal("N", clp.FirstArgByName("-ns"));
            Assert.True(clp.HasArgument("-h"));
            Assert.Null(clp.FirstArgByName("-h"));
            Assert.False(clp.HasFiles);
        }

        [Fact]
        public void FolderGivesEveryFileInIt()
        {
            string path = TestFiles.Write("a.orm", "");
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(path), "b.orm"), "");
            CommandLineParser clp = new CommandLineParser(new string[] { Path.GetDirectoryName(path), "contacts.orm" });
            // The two files in the folder plus contacts.orm.
            Assert.Equal(3, clp.FileList.Count);
        }

        [Fact]
        public void PathWithColonIsAFile()
        {
            string path = TestFiles.Write("C:a=b.orm", "");
            CommandLineParser clp = new CommandLineParser(new string[] { path });
            Assert.Equal(path, clp.FileList[0]);
            Assert.Empty(clp.Args.Arg);
        }
    }
}
