using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
namespace FSStation.Tests
{
    public class Scratch : StationTests
    {
        private readonly ITestOutputHelper _o;
        public Scratch(ITestOutputHelper o) { _o = o; }
        [Fact]
        public void Truncated()
        {
            var bytes = Convert.FromBase64String(StationWithModulePublic().SaveInstance());
            foreach (int n in new[] { 10, 100, 500, bytes.Length / 2, bytes.Length - 5 })
            {
                try { NewStationPublic().LoadInstance(Convert.ToBase64String(bytes.Take(n).ToArray())); _o.WriteLine(n + " ok"); }
                catch (Exception e) { _o.WriteLine(n + " " + e.GetType() + " " + e.Message); }
            }
            var seen = new System.Collections.Generic.HashSet<string>();
            for (int p = 0; p < bytes.Length; p += 7) {
            var b2 = (byte[])bytes.Clone(); b2[p] ^= 0x5A;
            try { NewStationPublic().LoadInstance(Convert.ToBase64String(b2)); }
            catch (Exception e) { if (seen.Add(e.GetType().Name)) _o.WriteLine("flip " + p + " " + e.GetType() + " " + e.Message); } }
        }
    }
}
