/*
 * Checks that RegistryProperties loses no value when two processes write the same registry key at
 * once. The test builds a file-based Mono registry in a temp folder and seeds it with a value
 * named Keep. It compiles a small writer program against SentinelLib.dll and runs two copies,
 * named Server and Exchange, in parallel. MONO_REGISTRY_PATH points both copies at the temp
 * folder. Each writer adds its own name 200 times and counts the iterations in which Keep read
 * back as null, returning that count as its exit code.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.CSharp;
using Xunit;

namespace Sentinel.Tests.Lib
{
    public class RegistryPropertiesTests
    {
        [Fact]
        public void TwoProcessesWritingAtOnceLoseNoValue()
        {
            string dir = Path.Combine(Path.GetTempPath(), "reg" + Path.GetRandomFileName());
            string key = Path.Combine(dir, "LocalMachine", "software", "sentinel");
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values><value name=\"Keep\" type=\"string\">yes</value></values>");
            // as the server and the Exchange do: each writes its own values and reads the shared ones
            var options = new CompilerParameters(new[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SentinelLib.dll") })
            { GenerateExecutable = true, OutputAssembly = Path.Combine(dir, "writer.exe") };
            var result = new CSharpCodeProvider().CompileAssemblyFromSource(options, "class W { static int Main(string[] a) { int lost = 0; " +
                "var p = new dk.welvelio.Property.RegistryProperties(Microsoft.Win32.Registry.LocalMachine, \"Software\\\\Sentinel\"); " +
                "for (int i = 1; i <= 200; i++) { p.Add(a[0], i.ToString()); if (p.Get(\"Keep\") == null) lost++; } return lost; } }");
            Assert.False(result.Errors.HasErrors);

            var writers = new[] { "Server", "Exchange" }.Select(name => Process.Start(new ProcessStartInfo("mono", "writer.exe " + name)
            { WorkingDirectory = dir, UseShellExecute = false, EnvironmentVariables = { ["MONO_REGISTRY_PATH"] = dir, ["MONO_PATH"] = AppDomain.CurrentDomain.BaseDirectory } })).ToList();
            writers.ForEach(w => w.WaitForExit());

            Assert.Equal(new[] { 0, 0 }, writers.Select(w => w.ExitCode));
            var values = XElement.Load(Path.Combine(key, "values.xml")).Elements("value").ToDictionary(v => (string)v.Attribute("name"), v => v.Value);
            // Both exit codes must be zero. The file must then hold Keep unchanged and the last
            // value, 200, for each writer.
            Assert.Equal(new[] { "yes", "200", "200" }, new[] { "Keep", "Server", "Exchange" }.Select(n => values[n]));
            Directory.Delete(dir, true);
        }
    }
}
