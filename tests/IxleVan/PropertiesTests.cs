/*
 * Exercises PropertiesAPI, which keeps typed name-value entries in an XML file, with each test
 * given its own temporary directory as the current directory so the file is created there. The
 * constructor creates and enters that directory, Dispose steps back out and deletes it, and List
 * flattens the API's iterator into one comparable string. Tests build a fresh PropertiesAPI after
 * making changes, so the assertions read what reached the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IxleVan.WelroLiaProperties;
using Xunit;

namespace QuaroRix.Tests
{
    /// <summary>
    /// PropertiesAPI keeps .\cfg\dotnet_properties.xml under the current directory (run with MONO_IOMAP=all).
    /// Each test runs in its own temporary current directory, restored afterwards.
    /// </summary>
    public class PropertiesTests : IDisposable
    {
        readonly string oldDir = Directory.GetCurrentDirectory();
        /// <summary>
        /// The N format gives 32 hex digits without dashes, so each test instance gets its own
        /// folder and therefore its own properties file.
        /// </summary>
        readonly string tmp = Path.Combine(Path.GetTempPath(), "props-" + Guid.NewGuid().ToString("N"));
        string FilePath => Path.Combine(tmp, "cfg", "dotnet_properties.xml");

        public PropertiesTests() { Directory.CreateDirectory(tmp); Directory.SetCurrentDirectory(tmp); }

        /// <summary>
        /// The old directory is restored before the recursive delete, because Windows will not
        /// delete a process's current directory.
        /// </summary>
        public void Dispose() { Directory.SetCurrentDirectory(oldDir); Directory.Delete(tmp, true); }

        static string List(PropertiesAPI api)
        {
            var l = new List<string>();
            var e = api.getPropertyIterator();
            // Each entry becomes name:type=value, e.g. port:int=1, and the entries are joined with
            // commas in iteration order, so the string also checks ordering.
            while (e.MoveNext()) { var p = (Property)e.Current; l.Add(p.GetPropertyName() + ":" + p.GetPropertyType() + "=" + p.GetPropertyValue()); }
            return string.Join(",", l);
        }

        // An update moves the entry to the end; names are case-sensitive; every change is in the file at once.
        [Fact]
        public void SetUpdateGetIterateRemove_ArePersisted()
        {
            var api = new PropertiesAPI();
            Assert.Equal("<properties/>", File.ReadAllText(FilePath));
            api.SetProperty("host", "string", "a");
            api.SetProperty("port", "int", "1");
            api.SetProperty("host", "string", "b");
            var reread = new PropertiesAPI();
            Assert.Equal("port:int=1,host:string=b", List(reread));
            Assert.Equal("b", reread.GetPropertyValue("host"));
            Assert.Null(reread.GetPropertyValue("HOST"));
            reread.RemoveProperty("port");
            Assert.Equal("host:string=b", List(new PropertiesAPI()));
        }

        [Fact]
        public void RemoveOfUnknownName_Throws_AndLeavesFileAlone()
        {
            var api = new PropertiesAPI();
            api.SetProperty("host", "string", "a");
            string before = File.ReadAllText(FilePath);
            var ex = Assert.Throws<Exception>(() => api.RemoveProperty("nope"));
            Assert.Contains("'nope' does not exist", ex.Message);
            Assert.Equal(before, File.ReadAllText(FilePath));
        }
    }
}
