/*
 * Tests the manager's static API against the simulated runtime. Each test starts from two freshly
 * plugged devices, opened in Popup status mode: a grabber with two Acq resources and one Gio
 * resource, and a GigE camera with one AcqDevice resource. The constructor collects the four
 * manager events into per-test lists. Dispose unsubscribes the handlers and restores Popup,
 * because events and mode are static and would otherwise carry into later tests. Tests then change
 * devices through Plug, Unplug and Reset and check how names, indices, statuses and events follow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using DALSA.SaperaLT.SapClassBasic;
using Xunit;
using ResourceType = DALSA.SaperaLT.SapClassBasic.SapManagerBase.ResourceType;

// The runtime stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ManagerTests : IDisposable
{
    /// <summary>
    /// A subclass gives the test an instance on which to read Initialized and call Dispose.
    /// </summary>
    private sealed class TestManager : SapManager { }

    private readonly List<SapErrorEventArgs> errors = new List<SapErrorEventArgs>();
    private readonly List<SapServerNotifyEventArgs> notifications = new List<SapServerNotifyEventArgs>();
    private readonly List<SapServerFileNotifyEventArgs> fileNotifications = new List<SapServerFileNotifyEventArgs>();
    private readonly List<SapResetEventArgs> resets = new List<SapResetEventArgs>();

    public ManagerTests()
    {
        // Clears the devices of the previous test, so the two plugs below always get indices 0 and
        // 1, as every test assumes.
        SimulatedDevices.RemoveAll();
        SapManager.DisplayStatusMode = SapManager.StatusMode.Popup;
        SimulatedDevices.Plug("Grabber_1", (int)SapManager.Server.XtiumCLPX4, "S100", "Left",
            ((int)ResourceType.Acq, "Mono #1"), ((int)ResourceType.Acq, "Mono #2"), ((int)ResourceType.Gio, "I/O #1"));
        SimulatedDevices.Plug("Camera_1", (int)SapManager.Server.GigEVision, "C200", "Right", ((int)ResourceType.AcqDevice, "Camera"));
        // Handlers are attached before Open, so the ServerNotify sent for each server found on
        // opening is already recorded.
        SapManager.Error += OnError;
        SapManager.ServerNotify += OnServerNotify;
        SapManager.ServerFileNotify += OnServerFileNotify;
        SapManager.EndReset += OnEndReset;
        SapManager.Open();
    }

    public void Dispose()
    {
        SapManager.Error -= OnError;
        SapManager.ServerNotify -= OnServerNotify;
        SapManager.ServerFileNotify -= OnServerFileNotify;
        SapManager.EndReset -= OnEndReset;
        SapManager.DisplayStatusMode = SapManager.StatusMode.Popup;
    }

    private void OnError(object sender, SapErrorEventArgs args) => errors.Add(args);
    private void OnServerNotify(object sender, SapServerNotifyEventArgs args) => notifications.Add(args);
    private void OnServerFileNotify(object sender, SapServerFileNotifyEventArgs args) => fileNotifications.Add(args);
    private void OnEndReset(object sender, SapResetEventArgs args) => resets.Add(args);

    [Fact]
    public void InitializedFollowsOpenCloseAndDispose()
    {
        // Initialized follows the runtime's open flag. After Dispose the instance holds no native
        // pointer, so reading the flag throws.
        var manager = new TestManager();
        Assert.True(manager.Initialized);
        SapManager.Close();
        Assert.False(manager.Initialized);
        SapManager.Open();
        Assert.True(manager.Initialized);
        manager.Dispose();
        Assert.Throws<SapNativePointerException>(() => manager.Initialized);
    }

    [Fact]
    public void ServersAreFoundInPlugOrderAndDescribed()
    {
        Assert.Equal(2, SapManager.GetServerCount());
        Assert.Equal("Camera_1", SapManager.GetServerName(1));
        Assert.Equal(1, SapManager.GetServerIndex("Camera_1"));
        // The overload with a second argument looks up the user-defined name, which is Plug's
        // fourth argument, so "Left" finds Grabber_1 at 0.
        Assert.Equal(0, SapManager.GetServerIndex("Left", -1));
        Assert.Equal("Camera_1", SapManager.GetServerName("Right"));
        Assert.Equal(SapManager.Server.XtiumCLPX4, SapManager.GetServerType("Grabber_1"));
        Assert.Equal(SapManager.Server.GigEVision, SapManager.GetServerType(1));
        Assert.Equal("C200", SapManager.GetSerialNumber(1));
        Assert.Equal("S100", SapManager.GetSerialNumber("Grabber_1"));
        Assert.True(SapManager.IsServerAccessible("Camera_1"));
    }

    [Fact]
    public void ServerNamesByResourceTypeWalkOnlyTheServersHoldingIt()
    {
        // Only connected servers holding at least one resource of the type are counted, and
        // indices run over that filtered list. Index 0 is Camera_1, while index 1 is out of range
        // and gives an empty name.
        Assert.Equal(1, SapManager.GetServerCount(ResourceType.AcqDevice));
        Assert.Equal("Camera_1", SapManager.GetServerName(0, ResourceType.AcqDevice));
        Assert.Equal("", SapManager.GetServerName(1, ResourceType.AcqDevice));
        Assert.Equal(0, SapManager.GetServerCount(ResourceType.Display));
    }

    [Fact]
    public void LongNamesAreCutToTheLibrarysBuffers()
    {
        // The 40-character name and 25-character serial exceed the library's 30- and 20-byte
        // buffers, which keep 29 and 19 characters plus the terminating zero.
        SimulatedDevices.Plug(new string('N', 40), 0, new string('7', 25), "Long", ((int)ResourceType.Display, "Display"));
        // A new detection is needed for the plugged device to become a server; it appends at index
        // 2.
        SapManager.DetectAllServers(SapManager.DetectServerType.All);
        Assert.Equal(new string('N', 29), SapManager.GetServerName(0, ResourceType.Display));
        Assert.Equal(new string('N', 29), SapManager.GetServerName(2));
        Assert.Equal(new string('7', 19), SapManager.GetSerialNumber(2));
    }

    [Fact]
    public void DetectFindsNewDevicesAndUnpluggedServersKeepTheirIndex()
    {
        SimulatedDevices.Plug("Camera_2", (int)SapManager.Server.USB3Vision, "C300", "Top");
        SimulatedDevices.Plug("Camera_3", (int)SapManager.Server.GigEVision, "C400", "Side");
        Assert.Equal(-1, SapManager.GetServerIndex("Camera_2"));
        // GenCP detection looks for GigE Vision devices only. The USB3 camera stays unknown while
        // Camera_3 takes index 2, and the full detection afterwards adds Camera_2 at 3.
        Assert.True(SapManager.DetectAllServers(SapManager.DetectServerType.GenCP));
        Assert.Equal((-1, 2), (SapManager.GetServerIndex("Camera_2"), SapManager.GetServerIndex("Camera_3")));
        Assert.True(SapManager.DetectAllServers(SapManager.DetectServerType.All));
        Assert.Equal(3, SapManager.GetServerIndex("Camera_2"));

        // An unplugged server keeps its index but is no longer connected. It becomes inaccessible,
        // its resources become unavailable and it drops out of the by-type count.
        SimulatedDevices.Unplug("Grabber_1");
        Assert.Equal(0, SapManager.GetServerIndex("Grabber_1"));
        Assert.False(SapManager.IsServerAccessible(0));
        Assert.False(SapManager.IsResourceAvailable(0, ResourceType.Acq, 0));
        Assert.Equal(0, SapManager.GetServerCount(ResourceType.Acq));
    }

    [Fact]
    public void ResourcesAreListedByServerNameAndIndex()
    {
        Assert.Equal(2, SapManager.GetResourceCount(0, ResourceType.Acq));
        Assert.Equal(1, SapManager.GetResourceCount("Grabber_1", ResourceType.Gio));
        Assert.Equal("Mono #2", SapManager.GetResourceName(0, ResourceType.Acq, 1));
        Assert.Equal("I/O #1", SapManager.GetResourceName("Grabber_1", ResourceType.Gio, 0));
        Assert.Equal(1, SapManager.GetResourceIndex("Grabber_1", ResourceType.Acq, "Mono #2"));
        Assert.Equal(0, SapManager.GetResourceIndex(1, ResourceType.AcqDevice, "Camera"));
        Assert.True(SapManager.IsResourceAvailable("Camera_1", ResourceType.AcqDevice, 0));
    }

    [Fact]
    public void UnknownResourcesAndIndicesFail()
    {
        // A missing resource name gives -1, and the status message names the resource.
        Assert.Equal(-1, SapManager.GetResourceIndex(0, ResourceType.Acq, "Color"));
        Assert.Contains("Color", SapManager.LastStatusMessage);
        // Index 2 is one past the two Acq resources, so the name is empty and availability is
        // false.
        Assert.Equal("", SapManager.GetResourceName(0, ResourceType.Acq, 2));
        Assert.False(SapManager.IsResourceAvailable(0, ResourceType.Acq, 2));
        // No server has index 5. The count is then -1, which tells a missing server apart from one
        // with zero resources.
        Assert.Equal(-1, SapManager.GetResourceCount(5, ResourceType.Acq));
    }

    [Fact]
    public void UnknownServersFail()
    {
        Assert.Equal(-1, SapManager.GetServerIndex("Nope"));
        Assert.Equal("Server 'Nope' not found", SapManager.LastStatusMessage);
        Assert.Equal("", SapManager.GetServerName(7));
        Assert.Equal("", SapManager.GetServerName("Nobody"));
    }

    [Fact]
    public void WriteFileKeepsALocalFileOnTheServer()
    {
        // GetTempFileName creates an empty file, so the first write finds it.
        string file = Path.GetTempFileName();
        try
        {
            Assert.True(SapManager.WriteFile("Grabber_1", file, 1));
            // Server 9 does not exist, so the write fails before the file is looked at.
            Assert.False(SapManager.WriteFile(9, file, 1));
        }
        finally
        {
            File.Delete(file);
        }
        // After deletion the server is found but the file is not, and the missing path appears in
        // the status message.
        Assert.False(SapManager.WriteFile(0, file, 1));
        Assert.Contains(file, SapManager.LastStatusMessage);
    }

    [Fact]
    public void SerialPortComIndexCountsFromOne()
    {
        Assert.True(SapManager.SetSerialPortComIndex("Grabber_1", 0, 1));
        // COM indices start at 1, so 0 is rejected.
        Assert.False(SapManager.SetSerialPortComIndex(0, 0, 0));
    }

    [Fact]
    public void CommandsCopyTheirInputOnAccessibleServers()
    {
        IntPtr input = Marshal.AllocHGlobal(4), output = Marshal.AllocHGlobal(4);
        try
        {
            Marshal.WriteInt32(input, 0x01020304);
            // Input and output sizes are both 4, so all four bytes are echoed into the output.
            Assert.True(SapManager.InternalCommand("Grabber_1", 1, input, 4, output, 4));
            Assert.Equal(0x01020304, Marshal.ReadInt32(output));
            Marshal.WriteInt32(output, 0);
            // Only min(4, 2) = 2 bytes are copied into the zeroed output. On a little-endian
            // machine these are the low bytes, so the output then reads 0x0304.
            Assert.True(SapManager.ControlCommand(1, 2u, input, 4, output, 2));
            Assert.Equal(0x0304, Marshal.ReadInt32(output));
            SimulatedDevices.Unplug("Camera_1");
            // The unplugged camera is still found by name, but it is not accessible, so the
            // command fails.
            Assert.False(SapManager.ControlCommand("Camera_1", 2, input, 4, output, 4));
        }
        finally
        {
            Marshal.FreeHGlobal(input);
            Marshal.FreeHGlobal(output);
        }
    }

    [Fact]
    public void TimeoutsAreKept()
    {
        SapManager.CommandTimeout = 1500;
        SapManager.ResetTimeout = 2500;
        Assert.Equal((1500, 2500), (SapManager.CommandTimeout, SapManager.ResetTimeout));
    }

    [Fact]
    public void PixelFormatsGiveDepthAndType()
    {
        // Int16 spans depths 9 to 16 and is signed. An unlisted format value gives -1 for both
        // depths and an Unknown type.
        Assert.Equal((9, 16, SapFormatType.Signed), (SapManager.GetPixelDepthMin(SapFormat.Int16), SapManager.GetPixelDepthMax(SapFormat.Int16), SapManager.GetFormatType(SapFormat.Int16)));
        Assert.Equal(SapFormatType.Float, SapManager.GetFormatType(SapFormat.Float));
        Assert.Equal((-1, -1, SapFormatType.Unknown), (SapManager.GetPixelDepthMin((SapFormat)7), SapManager.GetPixelDepthMax((SapFormat)7), SapManager.GetFormatType((SapFormat)7)));
    }

    [Fact]
    public void SystemLocationIsFound()
    {
        Assert.True(SapManager.IsSystemLocation());
    }

    [Fact]
    public void ErrorEventCarriesStatusMessageAndContext()
    {
        // In Event mode failures go to the Error handler, and ErrorContext comes back as each
        // event's Context.
        SapManager.DisplayStatusMode = SapManager.StatusMode.Event;
        SapManager.ErrorContext = "ctx";
        Assert.Equal(-1, SapManager.GetServerIndex("Nope"));
        // DisplayMessage also goes through the status path, so it raises a second event and
        // becomes the last status.
        SapManager.DisplayMessage("hello");

        Assert.Equal(2, errors.Count);
        Assert.Equal((SapStatus.ServerNotFound, "Server 'Nope' not found", (object)"ctx"), (errors[0].Status, errors[0].Message, errors[0].Context));
        Assert.Equal("hello", errors[1].Message);
        Assert.Equal("hello", SapManager.LastStatusMessage);
    }

    [Fact]
    public void ExceptionModeThrowsUntilAnotherModeIsSet()
    {
        // In Exception mode the failing call throws instead of returning -1, and the Error event
        // is not raised, so the errors list stays empty.
        SapManager.DisplayStatusMode = SapManager.StatusMode.Exception;
        Assert.Equal(SapManager.StatusMode.Exception, SapManager.DisplayStatusMode);
        var exception = Assert.Throws<SapLibraryException>(() => SapManager.GetServerIndex("Nope"));
        Assert.Equal((SapStatus.ServerNotFound, "Server 'Nope' not found"), (exception.Status, exception.Message));
        Assert.Empty(errors);

        SapManager.DisplayStatusMode = SapManager.StatusMode.Log;
        Assert.Equal(SapManager.StatusMode.Log, SapManager.DisplayStatusMode);
        // Once another mode is set, the same lookup returns -1 again without throwing.
        Assert.Equal(-1, SapManager.GetServerIndex("Nope"));
    }

    [Fact]
    public void ServerNotifyReportsConnectionsAndDisconnections()
    {
        // The registered event type is this union of flags, which includes ServerConnected,
        // ServerDisconnected and ServerFile, so those notices reach the handlers.
        Assert.Equal(SapManager.EventType.ServerNew | SapManager.EventType.ServerDisconnected | SapManager.EventType.ServerConnected
            | SapManager.EventType.ServerDatabaseFull | SapManager.EventType.ResourceInfoChanged | SapManager.EventType.ServerFile,
            SapManager.ServerEventType);
        Assert.Equal(new[] { 0, 1 }, notifications.ConvertAll(n => n.ServerIndex));
        SapManager.ServerNotifyContext = "servers";
        // Connection IDs are assigned when a server connects; this one was recorded during Open.
        int firstId = notifications[0].ConnectionID;

        // Unplugging sends Disconnected with the old connection ID. Replugging followed by a full
        // detection reconnects index 0 and sends Connected with a new ID, both carrying the
        // context set above.
        SimulatedDevices.Unplug("Grabber_1");
        SimulatedDevices.Plug("Grabber_1", (int)SapManager.Server.XtiumCLPX4, "S100", "Left");
        SapManager.DetectAllServers(SapManager.DetectServerType.All);

        Assert.Equal((SapManager.EventType.ServerDisconnected, 0, firstId, (object)"servers"),
            (notifications[2].EventType, notifications[2].ServerIndex, notifications[2].ConnectionID, notifications[2].Context));
        Assert.Equal((SapManager.EventType.ServerConnected, 0), (notifications[3].EventType, notifications[3].ServerIndex));
        Assert.NotEqual(firstId, notifications[3].ConnectionID);
    }

    [Fact]
    public void WriteFileRaisesServerFileNotify()
    {
        string file = Path.GetTempFileName();
        SapManager.ServerNotifyContext = "files";
        // Writing a file raises only ServerFileNotify with a non-zero handle. ServerNotify stays
        // at the two notices from Open.
        SapManager.WriteFile(1, file, 0);
        File.Delete(file);

        var args = Assert.Single(fileNotifications);
        Assert.Equal((SapManager.EventType.ServerFile, (object)"files"), (args.EventType, args.Context));
        Assert.NotEqual(IntPtr.Zero, args.FileHandle);
        Assert.Equal(2, notifications.Count);
    }

    [Fact]
    public void DeviceResetRaisesEndReset()
    {
        SapManager.EndResetContext = "reset";
        // Resetting the camera raises EndReset once, with the camera's server index 1 and the
        // EndReset context.
        SimulatedDevices.Reset("Camera_1");
        var args = Assert.Single(resets);
        Assert.Equal((1, (object)"reset"), (args.ServerIndex, args.Context));
    }
}
