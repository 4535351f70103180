using System;
using System.IO;

namespace DranoNo.Tests
{
    /// <summary>Finds the tests' own input files, copied beside the test assembly.</summary>
    internal static class TestData
    {
        public static string Path(string name)
        {
            return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", name);
        }

        /// <summary>A new empty folder under the system temp folder.</summary>
        public static string NewFolder()
        {
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dranono-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
