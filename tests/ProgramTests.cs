using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xunit;

namespace Weltevik.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Runs the built demo under mono with no terminal and no key: it plays its 60 s and exits.
        /// </summary>
        [Fact]
        public async Task DemoRunsThroughItsScenesAndExits()
        {
            var start = new ProcessStartInfo("mono", "Weltevik.exe")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8,
            };
            start.EnvironmentVariables["LANG"] = "C.UTF-8";
            using (var demo = Process.Start(start))
            {
                var output = demo.StandardOutput.ReadToEndAsync();
                Assert.True(demo.WaitForExit(120000));
                Assert.Equal(0, demo.ExitCode);
                string text = await output;

                // The HEHU word's drawn rows, one under another in an 80-column frame.
                var word = SceneTests.HehuRows;
                int at = text.IndexOf(word[0], StringComparison.Ordinal);
                Assert.True(at >= 0);
                for (int row = 1; row < word.Length; row++)
                    Assert.Equal(word[row], text.Substring(at + 80 * row, 16));
                foreach (var mark in "█▀-*▒")
                    Assert.Contains(mark.ToString(), text);
            }
        }
    }
}
