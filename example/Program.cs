// Example: lists the simulated servers of the runtime stand-in, writes a file to one and shows a failure.
using System;
using System.IO;
using DALSA.SaperaLT.SapClassBasic;

// Devices must be plugged before Open, because opening runs the detection that lists them as
// servers, indexed in plug order.
SimulatedDevices.Plug("Grabber_1", (int)SapManagerBase.Server.XtiumCLPX4, "S1234567", "LineScan",
    ((int)SapManagerBase.ResourceType.Acq, "CameraLink Base Mono #1"), ((int)SapManagerBase.ResourceType.Acq, "CameraLink Base Mono #2"));
SimulatedDevices.Plug("Camera_1", (int)SapManagerBase.Server.GigEVision, "C7654321", "AreaCam",
    ((int)SapManagerBase.ResourceType.AcqDevice, "Camera_1 Device"));

SapManager.Open();
for (int i = 0; i < SapManager.GetServerCount(); i++)
{
    Console.WriteLine($"Server {i}: {SapManager.GetServerName(i)}, type {SapManager.GetServerType(i)}, serial {SapManager.GetSerialNumber(i)}");
    // Each server is asked for both types. The grabber holds two Acq resources and the camera one
    // AcqDevice resource, so the type a server lacks counts 0 and prints nothing.
    foreach (SapManagerBase.ResourceType type in new[] { SapManagerBase.ResourceType.Acq, SapManagerBase.ResourceType.AcqDevice })
    {
        for (int r = 0; r < SapManager.GetResourceCount(i, type); r++)
        {
            Console.WriteLine($"  {type} {r}: {SapManager.GetResourceName(i, type, r)}");
        }
    }
}

string file = Path.GetTempFileName();
File.WriteAllText(file, "lookup table");
// WriteFile reads the local file during the call, so the file can be deleted right after it
// returns.
Console.WriteLine($"WriteFile to Grabber_1: {SapManager.WriteFile("Grabber_1", file, 0)}");
File.Delete(file);

// An unknown name gives -1 and leaves the not-found message as the last status.
Console.WriteLine($"GetServerIndex(\"NoSuchServer\") = {SapManager.GetServerIndex("NoSuchServer")}, last status: {SapManager.LastStatusMessage}");

SapManager.Error += (sender, args) => Console.WriteLine($"Error event: {args.Status}: {args.Message}");
// Set after subscribing, so the failing lookup below reaches the Error handler instead of standard
// error.
SapManager.DisplayStatusMode = SapManager.StatusMode.Event;
Console.WriteLine($"GetServerType(\"NoSuchServer\") = {SapManager.GetServerType("NoSuchServer")}");

SapManager.Close();
