using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;
using PelmeFen;
using Xunit;

namespace Quavotra.Tests
{
    public class InstallerTests
    {
        [Fact]
        public void InstallThenCommitAppendALineEachToTheInstallerFile()
        {
            // The file in the install folder Installer1 names; the setup makes the folder before it runs
            // the class (written with '/', which both Windows and Mono's path mapping take).
            string folder = @"C:\\Program Files (x86)\\Quavotra", file = folder + "\\installer.txt";
            Directory.CreateDirectory(folder.Replace('\\', '/'));
            int before = File.Exists(file) ? File.ReadAllLines(file).Length : 0;

            // As installutil runs them: each [RunInstaller(true)] class of the assembly, Install then Commit.
            foreach (Type type in typeof(Installer1).Assembly.GetTypes().Where(t => t.GetCustomAttribute<RunInstallerAttribute>()?.RunInstaller == true))
            {
                var installer = (Installer)Activator.CreateInstance(type);
                var state = new Hashtable();
                installer.Install(state);
                installer.Commit(state);
            }

            var added = File.ReadAllLines(file).Skip(before).ToArray();
            Assert.Equal(2, added.Length);
            Assert.EndsWith(" Install", added[0]);
            Assert.EndsWith(" Commit", added[1]);
        }
    }
}
