using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace FileExplorer.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_ShowsDrivesAndCategoryCounts()
        {
            var app = new AppSession(storage =>
            {
                Directory.CreateDirectory(Path.Combine(storage, "Pictures"));
                File.WriteAllText(Path.Combine(storage, "Pictures", "a.png"), "x");
                File.WriteAllText(Path.Combine(storage, "b.pdf"), "x");
                // A folder under the device's storage directory shows as "SD card".
                Directory.CreateDirectory(Path.Combine(Android.StandIn.StandInDevice.StorageDir, "SDCARD1"));
            });

            Assert.Contains("Internal storage", app.Shown);
            Assert.Contains("SD card", app.Shown);
            // The picture in a subfolder counts too, so all files are 2.
            Assert.Contains("All files (2)", app.Shown);
            Assert.Contains("Image (1)", app.Shown);
            Assert.Contains("PDF (1)", app.Shown);
            // No ad loads on the test device; the failure only appears as an event.
            Assert.Contains("[ad] failed to load", app.Events);
        }

        // A refusal ends the process, so the launcher runs as its own process.
        [Fact]
        public async Task Start_StorageRefused_AlertsOpenSettingsAndExits()
        {
            // Launch.dll sits beside the test assembly and runs under dotnet.
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Launch.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            // A fresh device folder per run. ANDROID_DENY_STORAGE makes the storage request be
            // refused.
            start.Environment["ANDROID_DEVICE_ROOT"] = Path.Combine(Path.GetTempPath(), "fe-device-" + Guid.NewGuid().ToString("N"));
            start.Environment["ANDROID_DENY_STORAGE"] = "1";
            using var launch = Process.Start(start);
            // Output is read while the launcher runs, since waiting first could block it on a full
            // pipe.
            var output = launch.StandardOutput.ReadToEndAsync();

            Assert.True(launch.WaitForExit(30000), "the launcher did not end by itself");
            // Even after a refusal, the launcher exits with 0.
            Assert.Equal(0, launch.ExitCode);
            var shown = await output;
            Assert.Contains("[alert] Permission denied", shown);
            Assert.Contains("[activity] android.settings.MANAGE_APP_ALL_FILES_ACCESS_PERMISSION", shown);
            Assert.Contains("[alert] Waiting for permission", shown);
        }
    }
}
