/*
 * Checks that Teltano.Utils.Assembly.IsAgroCAD answers false in the test's own domain and true
 * inside a child AppDomain whose base folder is a host-style folder. Both assemblies are copied
 * into that folder so the child domain can load them. Because the callback runs in the other
 * domain, its answer comes back through domain data.
 */
using System;
using System.IO;
using Xunit;

namespace Teltano.Utils.Tests
{
    public class AssemblyTests
    {
        [Fact]
        public void IsAgroCAD_TrueOnlyUnderTheHostFolder()
        {
            Assert.False(Teltano.Utils.Assembly.IsAgroCAD());

            // A child domain whose base folder is the CAD host's, as when the host loads the plug-in.
            var hostDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Autodesk", "AutoCAD 2024");
            Directory.CreateDirectory(hostDir);
            foreach (var dll in new[] { typeof(Teltano.Utils.Assembly).Assembly.Location, GetType().Assembly.Location })
                File.Copy(dll, Path.Combine(hostDir, Path.GetFileName(dll)));

            // Unload sits in finally, so the child domain is dropped even when the assertion
            // fails.
            var domain = AppDomain.CreateDomain("host", null, new AppDomainSetup { ApplicationBase = hostDir });
            try
            {
                domain.DoCallBack(AskInDomain);
                Assert.Equal(true, domain.GetData("IsAgroCAD"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Static, so the cross-domain delegate carries no test instance into the other domain.
        /// </summary>
        static void AskInDomain()
        {
            AppDomain.CurrentDomain.SetData("IsAgroCAD", Teltano.Utils.Assembly.IsAgroCAD());
        }
    }
}
