using System.IO;
using Xunit;

namespace FileExplorer.Tests
{
    public class StartJobTests
    {
        [Fact]
        public void Start_ShowsDrivesAndCategoryCounts()
        {
            var app = new AppSession(storage =>
            {
                Directory.CreateDirectory(Path.Combine(storage, "Pictures"));
                File.WriteAllText(Path.Combine(storage, "Pictures", "a.png"), "x");
                File.WriteAllText(Path.Combine(storage, "b.pdf"), "x");
                Directory.CreateDirectory(Path.Combine(Android.StandIn.StandInDevice.StorageDir, "SDCARD1"));
            });

            Assert.Contains("Internal storage", app.Shown);
            Assert.Contains("SD card", app.Shown);
            Assert.Contains("All files (2)", app.Shown);
            Assert.Contains("Image (1)", app.Shown);
            Assert.Contains("PDF (1)", app.Shown);
            Assert.Contains("[ad] failed to load", app.Events);
        }
    }
}
