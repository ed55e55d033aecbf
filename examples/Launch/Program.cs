// The launcher: plays Android's part and no more. It launches MainActivity on the stand-in device, with a
// file given on the command line handed over as the intent's content:// data, then reads the screen's
// commands from standard input (see README).
using System;
using System.IO;
using Android.Content;
using Android.StandIn;
using FileExplorer.Droid;

var intent = new Intent(Intent.ActionMain);
if (args.Length > 0)
{
    // content://<authority>/<path> stands for the file at /<path> on the stand-in device.
    intent.SetData(Android.Net.Uri.Parse("content://" + StandInDevice.PackageName + ".files" + Path.GetFullPath(args[0])));
}
ActivityHost.Start(typeof(MainActivity), intent);
Screen.Run(Console.In, Console.Out);
