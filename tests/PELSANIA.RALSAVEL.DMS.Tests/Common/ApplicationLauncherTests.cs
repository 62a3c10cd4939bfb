/*
 * Exercises ApplicationLauncher through the command line it parses, where each argument array
 * starts with FirstArgument and then gives switch/value pairs. The fact tests hand
 * RestrictedContext.InstanceForThread to CanApplicationLaunch and then read back what the switches
 * filled in: no-server/no-database mode, the working and import folders, and the /ob filter value.
 * The theory uses the overload without a context and expects a refusal that carries a reason. The
 * last test drives the mergegss command of DeploySqlModel over a folder of scripts. TestFolder
 * supplies a temporary directory that is disposed at the end of each using block.
 */
using System.IO;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.Common
{
    public class ApplicationLauncherTests
    {
        private const string FirstArgument = "\x01\x02";

        [Fact]
        public void FileModeCommandLineFillsTheContext()
        {
            using (var folder = new TestFolder())
            {
                var importFolder = Path.Combine(folder.Path, "import");
                // The context is taken from RestrictedContext.InstanceForThread itself, not
                // cloned, so CanApplicationLaunch fills that per-thread instance.
                // DatabaseModeTests.LaunchContext starts from a Clone instead.
                var context = RestrictedContext.InstanceForThread;
                string reason;
                // The switches come in pairs: /cs server, /cd database, /rw working folder and /ri
                // import folder. The test expects the NO_SERVER and NO_DATABASE constants to put
                // the context into IsNoServerNoDatabaseMode. The third argument, false, is passed
                // as in every call in these tests.
                var launched = ApplicationLauncher.CanApplicationLaunch(context, new[] { FirstArgument, "/cs", RestrictedContext.NO_SERVER, "/cd", RestrictedContext.NO_DATABASE, "/rw", folder.Path, "/ri", importFolder }, false, out reason);

                Assert.True(launched, reason);
                Assert.True(context.IsNoServerNoDatabaseMode);
                // Both paths are compared without a trailing '/', so the test passes whether or
                // not the launcher appends one.
                Assert.Equal(folder.Path.TrimEnd('/'), context.RootWorkingFolderDirectoryPath.TrimEnd('/'));
                Assert.Equal(importFolder, context.RootImportFolderDirectoryPath);
                Assert.True(context.CanShowMainView());
            }
        }

        [Fact]
        public void TheImageInvoiceSwitchTheLauncherPassesIsReadWithTheSwitchesAfterIt()
        {
            using (var folder = new TestFolder())
            {
                var context = RestrictedContext.InstanceForThread;
                string reason;
                // /ob 1 sits between /cd and /rw. The asserts check that its value is parsed into
                // ContextObjectImageFacture as 1 and that the /rw pair after it is still read.
                Assert.True(ApplicationLauncher.CanApplicationLaunch(context, new[] { FirstArgument, "/cs", RestrictedContext.NO_SERVER, "/cd", RestrictedContext.NO_DATABASE, "/ob", "1", "/rw", folder.Path }, false, out reason), reason);

                Assert.Equal(1, context.ContextObjectFilter.ContextObjectImageFacture);
                Assert.Equal(folder.Path.TrimEnd('/'), context.RootWorkingFolderDirectoryPath.TrimEnd('/'));
            }
        }

        /// <summary>
        /// Each row leaves out one piece the other launches have. The first row has no
        /// FirstArgument at position zero, and the second has FirstArgument but no /cs switch.
        /// </summary>
        [Theory]
        [InlineData("/cs", "?NO_SERVER", "/cd", "?NO_DATABASE")]
        [InlineData("\x01\x02", "/cd", "?NO_DATABASE")]
        public void LaunchWithoutTokenOrServerIsRefusedWithReason(params string[] args)
        {
            string reason;
            Assert.False(ApplicationLauncher.CanApplicationLaunch(args, false, out reason));
            // A refusal must come with a non-empty reason. The fact tests above pass that reason
            // as their assertion message.
            Assert.False(string.IsNullOrEmpty(reason));
        }

        [Fact]
        public void DeploySqlModelMergesTheScriptsOfAFolder()
        {
            using (var folder = new TestFolder())
            {
                // Two .sql files and one .txt are written; the .txt content must be left out of
                // the merged output.
                folder.File("scripts/01_table.sql", "CREATE TABLE A (ID INT)");
                folder.File("scripts/02_proc.sql", "CREATE PROCEDURE P AS SELECT 1");
                folder.File("scripts/readme.txt", "not a script");
                var output = Path.Combine(folder.Path, "out", "merged.sql");

                // The arguments are the deploy verb, the mergegss command, the source folder and
                // the output file. The output sits in an out subfolder that nothing here creates,
                // so a passing run means the merge created it.
                Assert.True(ApplicationLauncher.DeploySqlModel(true, new[] { "deploy", "mergegss", Path.Combine(folder.Path, "scripts"), output }));

                var merged = File.ReadAllText(output);
                Assert.Contains("GO -- 01_table.sql", merged);
                Assert.Contains("CREATE PROCEDURE P AS SELECT 1", merged);
                Assert.DoesNotContain("not a script", merged);
            }
        }
    }
}
