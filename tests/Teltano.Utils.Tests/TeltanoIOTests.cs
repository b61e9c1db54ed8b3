/*
 * Tests TeltanoIO's folder cleanup, status file and process launching in a temp folder made for
 * each test instance. The launch tests use a shell script that writes its arguments to args.txt
 * and exits with 3. This lets the tests read back the arguments and the exit code. The tests need
 * /bin/sh and chmod.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Teltano.Utils.Tests
{
    public class TeltanoIOTests
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder.
        /// </summary>
        public TeltanoIOTests() => Directory.CreateDirectory(dir);

        /// <summary>
        /// An executable shell script that writes its arguments to args.txt and exits with 3.
        /// </summary>
        string Script()
        {
            var script = Path.Combine(dir, "tool.sh");
            // The args.txt path is quoted so that a temp path with spaces still works.
            File.WriteAllText(script, "#!/bin/sh\necho \"$@\" > \"" + Path.Combine(dir, "args.txt") + "\"\nexit 3\n");
            // Without the execute bit the script cannot be started.
            Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
            return script;
        }

        string WaitForArgs()
        {
            var file = Path.Combine(dir, "args.txt");
            // The launch may not be waited for, so this polls up to 100 times at 50 ms for the
            // file. It then sleeps 100 ms more so that echo can finish writing.
            for (int i = 0; i < 100 && !File.Exists(file); i++)
                Thread.Sleep(50);
            Thread.Sleep(100);
            return File.ReadAllText(file).Trim();
        }

        [Fact]
        public void ExcluiPastasRecursivo_EmptiesTreeButKeepsTop()
        {
            Directory.CreateDirectory(Path.Combine(dir, "a", "b"));
            File.WriteAllText(Path.Combine(dir, "top.txt"), "x");
            File.WriteAllText(Path.Combine(dir, "a", "b", "deep.txt"), "x");

            TeltanoIO.ExcluiPastasRecursivo(dir);

            // The contents go but dir stays; calling it on a missing folder should not throw.
            Assert.True(Directory.Exists(dir));
            Assert.Empty(Directory.GetFileSystemEntries(dir));
            TeltanoIO.ExcluiPastasRecursivo(Path.Combine(dir, "missing"));
        }

        [Fact]
        public void GravaStatus_OverwritesRetornoInDataFolder()
        {
            // _DadosPath is static, so it is restored in finally for other tests.
            var saved = TeltanoIO._DadosPath;
            try
            {
                TeltanoIO._DadosPath = dir;
                TeltanoIO.GravaStatus("ERRO");
                // The second write replaces the first in retorno.txt.
                TeltanoIO.GravaStatus("OK");
                Assert.Equal("OK", File.ReadAllText(Path.Combine(dir, "retorno.txt")));

                TeltanoIO._DadosPath = Path.Combine(dir, "missing");
                // A missing data folder is not created; the write throws instead.
                Assert.Throws<DirectoryNotFoundException>(() => TeltanoIO.GravaStatus("OK"));
            }
            finally
            {
                TeltanoIO._DadosPath = saved;
            }
        }

        [Fact]
        public void OpenEXE_RunsWithArgumentsAndGivesExitCode()
        {
            var script = Script();

            // With true as the third argument the script's exit code 3 comes back; without it 0 is
            // expected.
            Assert.Equal(3, TeltanoIO.OpenEXE(script, "a b", true));
            Assert.Equal("a b", WaitForArgs());
            Assert.Equal(0, TeltanoIO.OpenEXE(script));
            // A path that does not exist throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => TeltanoIO.OpenEXE(Path.Combine(dir, "missing.exe")));
        }

        [Fact]
        public void OpenFileOrFolder_RunsExecutableWithArguments()
        {
            TeltanoIO.OpenFileOrFolder(Script(), "x y");

            Assert.Equal("x y", WaitForArgs());
            Assert.Throws<FileNotFoundException>(() => TeltanoIO.OpenFileOrFolder(Path.Combine(dir, "missing.txt")));
        }

        [Fact]
        public void OpenURL_RunsExecutableAndThrowsWhenNothingOpensIt()
        {
            // No arguments are passed, so args.txt holds an empty line. A path with nothing to
            // open it fails in process start with Win32Exception.
            TeltanoIO.OpenURL(Script());

            Assert.Equal("", WaitForArgs());
            Assert.Throws<Win32Exception>(() => TeltanoIO.OpenURL(Path.Combine(dir, "missing")));
        }
    }
}
