using System;
using System.IO;

namespace ORMGen.Tests
{
    /// <summary>
    /// Temporary folders and files for the tests.
    /// </summary>
    public static class TestFiles
    {
        public static string NewFolder()
        {
            // A new random folder on every call lets tests reuse names like t.orm without
            // clashing.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Writes the text to a new file and returns its path.
        /// </summary>
        public static string Write(string name, string text)
        {
            // Each file gets a folder of its own, so a test can add sibling files beside it.
            string path = Path.Combine(NewFolder(), name);
            File.WriteAllText(path, text);
            return path;
        }
    }
}
