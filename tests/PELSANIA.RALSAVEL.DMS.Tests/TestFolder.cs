/*
 * Gives each test a uniquely named directory under the system temp path, with a helper that builds
 * file paths inside it.
 */
using System;
using System.IO;

namespace PELSANIA.RALSAVEL.DMS.Tests
{
    /// <summary>A temporary folder, deleted on dispose.</summary>
    public sealed class TestFolder : IDisposable
    {
        /// <summary>
        /// The N format gives 32 hex digits with no hyphens, so each instance gets a new directory
        /// name.
        /// </summary>
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dms-test-" + Guid.NewGuid().ToString("N"));

        public TestFolder() { Directory.CreateDirectory(Path); }

        public string File(string name, string text = null)
        {
            var filePath = System.IO.Path.Combine(Path, name);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filePath));
            // With null text, only the parent folders are created and the path is returned without
            // creating the file.
            if (text != null) { System.IO.File.WriteAllText(filePath, text); }
            return filePath;
        }

        public void Dispose()
        {
            // An IOException, such as a file still in use, leaves the folder behind instead of
            // failing the test.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
