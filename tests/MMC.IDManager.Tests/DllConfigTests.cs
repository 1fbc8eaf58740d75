/*
 * Checks that a DllConfig scope makes ConfigurationManager.AppSettings read from a config file in
 * a given folder. It also checks that nested scopes stack, so that disposing each one brings back
 * the view that was active before it.
 */
using System.Configuration;
using System.IO;
using MinoTia.DllConfig;
using Xunit;

namespace MMC.IDManager.Tests
{
    public class DllConfigTests
    {
        [Fact]
        public void ScopeReadsDllConfigAndRestoresPrevious()
        {
            // A random folder under the temp path keeps both config files apart from other test
            // runs.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "outer.config"), "<configuration><appSettings><add key=\"probe\" value=\"outer\" /></appSettings></configuration>");
            File.WriteAllText(Path.Combine(folder, "inner.config"), "<configuration><appSettings><add key=\"probe\" value=\"inner\" /></appSettings></configuration>");
            // The value is read outside any scope, so the last assertion can compare against
            // whatever the process's own configuration holds.
            string before = ConfigurationManager.AppSettings["probe"];

            using (new DllConfig(folder, "outer.config"))
            {
                Assert.Equal("outer", ConfigurationManager.AppSettings["probe"]);
                using (new DllConfig(folder, "inner.config"))
                    Assert.Equal("inner", ConfigurationManager.AppSettings["probe"]);
                Assert.Equal("outer", ConfigurationManager.AppSettings["probe"]);
            }

            Assert.Equal(before, ConfigurationManager.AppSettings["probe"]);
            Directory.Delete(folder, true);
        }
    }
}
