// Stand-in: simulated frame grabbers and cameras for the runtime stand-in. Not real hardware.
using System;
using System.Collections.Generic;

/// <summary>
/// Plugs, unplugs and resets simulated devices that the runtime stand-in finds as servers.
/// </summary>
public static class SimulatedDevices
{
    /// <summary>
    /// A simulated device and the runtime's state of it.
    /// </summary>
    internal sealed class Device
    {
        internal string Name;
        internal int Type;
        internal string SerialNumber;
        internal string UserDefinedName;
        internal (int Type, string Name)[] Resources;
        internal bool Plugged;
        internal bool Connected;
        internal int Index = -1;
        internal int ConnectionId;
        internal readonly Dictionary<int, int> FileHandles = new Dictionary<int, int>();
        internal readonly Dictionary<int, int> ComIndices = new Dictionary<int, int>();
    }

    /// <summary>Every device plugged so far, in the order plugged.</summary>
    internal static readonly List<Device> All = new List<Device>();

    /// <summary>
    /// Plugs a device, or plugs an unplugged one back in with the values given; the runtime finds
    /// it on its next Open or DetectAllServers.
    /// </summary>
    /// <param name="serverName">Server name of the device.</param>
    /// <param name="serverType">Server type, a value of SapManagerBase.Server.</param>
    /// <param name="serialNumber">Serial number.</param>
    /// <param name="userDefinedName">User-defined name.</param>
    /// <param name="resources">Resources, each with its resource type and name; their order within
    /// a type gives their index.</param>
    public static void Plug(string serverName, int serverType, string serialNumber, string userDefinedName,
        params (int ResourceType, string Name)[] resources)
    {
        Device device = All.Find(d => d.Name == serverName);
        if (device == null)
        {
            device = new Device { Name = serverName };
            All.Add(device);
        }
        device.Type = serverType;
        device.SerialNumber = serialNumber;
        device.UserDefinedName = userDefinedName;
        device.Resources = resources;
        device.Plugged = true;
    }

    /// <summary>
    /// Unplugs a device; a server found for it keeps its index but is no longer accessible.
    /// </summary>
    public static void Unplug(string serverName)
    {
        Device device = Plugged(serverName);
        device.Plugged = false;
        if (device.Connected)
        {
            device.Connected = false;
            SapNetDll.NotifyServer(SapNetDll.ServerDisconnected, device.Index, device.ConnectionId, IntPtr.Zero);
        }
    }

    /// <summary>
    /// Resets a device that the runtime has found; the reset ends with the runtime's end of reset
    /// notification.
    /// </summary>
    public static void Reset(string serverName)
    {
        Device device = Plugged(serverName);
        if (!device.Connected)
        {
            throw new InvalidOperationException($"Device '{serverName}' has not been found by the runtime.");
        }
        SapNetDll.NotifyReset(device.Index);
    }

    /// <summary>
    /// Forgets every device and every server found, so that the runtime starts from none.
    /// </summary>
    public static void RemoveAll()
    {
        All.Clear();
        SapNetDll.Servers.Clear();
    }

    /// <summary>
    /// Finds the devices plugged since the last detection: a new one becomes the next server, one
    /// plugged back in gets its server back; each is connected anew.
    /// </summary>
    /// <param name="gigEVisionOnly">Whether to find GigE Vision cameras alone.</param>
    internal static void Detect(bool gigEVisionOnly = false)
    {
        foreach (Device device in All.FindAll(d => d.Plugged && !d.Connected && (!gigEVisionOnly || d.Type == GigEVision)))
        {
            if (device.Index < 0)
            {
                device.Index = SapNetDll.Servers.Count;
                SapNetDll.Servers.Add(device);
            }
            device.Connected = true;
            device.ConnectionId = ++lastConnectionId;
            SapNetDll.NotifyServer(SapNetDll.ServerConnected, device.Index, device.ConnectionId, IntPtr.Zero);
        }
    }

    private static int lastConnectionId;
    private const int GigEVision = 0x00e0;

    private static Device Plugged(string serverName)
    {
        return All.Find(d => d.Name == serverName && d.Plugged)
            ?? throw new InvalidOperationException($"No device '{serverName}' is plugged.");
    }
}
