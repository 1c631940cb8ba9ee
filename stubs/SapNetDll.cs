// Stand-in: the native runtime's entry points, working on simulated devices. Not the real runtime.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Device = SimulatedDevices.Device;

/// <summary>
/// The runtime's entry points as the library calls them.
/// </summary>
internal static unsafe class SapNetDll
{
    internal const int TRUE = 1;
    internal const int FALSE = 0;

    // Status values, status modes and server event types, as the library numbers them.
    private const int ServerNotFound = 1, ServerNotAccessible = 2, ResourceNotFound = 3, InvalidIndex = 4, FileNotFound = 5;
    private const int Popup = 0, Log = 1, Custom = 3, Event = 4;
    internal const int ServerDisconnected = 2, ServerConnected = 4, ServerFile = 1024;
    // Kind of servers to detect that asks for GigE Vision cameras alone; any other asks for all.
    private const int DetectGenCP = 1;

    // The library's own buffer sizes where it passes none, terminating zero included.
    private const int ServerNameSize = 30, SerialNumberSize = 20;

    /// <summary>Servers found, by index.</summary>
    internal static readonly List<Device> Servers = new List<Device>();
    private static readonly List<byte[]> keptFiles = new List<byte[]>();
    private static readonly Dictionary<int, (int Min, int Max, int Type)> formats = new Dictionary<int, (int, int, int)>
    {
        [0x0108] = (8, 8, 2), [0x0110] = (9, 16, 2), [0x0208] = (8, 8, 3),
        [0x0210] = (9, 16, 3), [0x0320] = (32, 32, 1), [0x0418] = (24, 24, 2),
    };

    private static readonly SapManager* manager = (SapManager*)NativeMemory.AllocZeroed((nuint)sizeof(SapManager));
    private static delegate*<SapManCallbackInfo*, void> errorCallback, resetCallback, serverCallback;
    private static int serverEventType;
    private static int statusMode = Popup;
    private static IntPtr lastStatus = Marshal.StringToHGlobalAnsi("");
    private static int commandTimeout = 20000, resetTimeout = 20000;

    // ---- Manager object, callbacks, status ----
    internal static SapManager* SapManager_GetInstance() => manager;

    internal static void SapManager_RegisterCallbacks(delegate*<SapManCallbackInfo*, void> error,
        delegate*<SapManCallbackInfo*, void> reset, int eventType, delegate*<SapManCallbackInfo*, void> server)
    {
        errorCallback = error;
        resetCallback = reset;
        serverEventType = eventType;
        serverCallback = server;
    }

    internal static int SapManager_GetServerEventType() => serverEventType;
    internal static int SapManagerCommon_GetStatusMode() => statusMode;
    internal static void SapManagerCommon_SetStatusMode(int mode) => statusMode = mode;
    internal static sbyte* SapManager_GetLastStatus() => (sbyte*)lastStatus;

    /// <summary>Shows the message; the source argument is not used by the stand-in.</summary>
    internal static void SapManager_DisplayMessage(sbyte* message, sbyte* source, int status) => Report(status, Str(message));

    internal static int SapManager_IsOpen(SapManager* instance) => instance->IsOpen;

    internal static int SapManager_Open()
    {
        manager->IsOpen = TRUE;
        SimulatedDevices.Detect();
        return TRUE;
    }

    internal static int SapManager_Close()
    {
        manager->IsOpen = FALSE;
        return TRUE;
    }

    internal static int SapManager_DetectAllServers(int type)
    {
        SimulatedDevices.Detect(type == DetectGenCP);
        return TRUE;
    }

    internal static int SapManager_GetCommandTimeout() => commandTimeout;
    internal static void SapManager_SetCommandTimeout(int value) => commandTimeout = value;
    internal static int SapManager_GetResetTimeout() => resetTimeout;
    internal static void SapManager_SetResetTimeout(int value) => resetTimeout = value;

    internal static int SapManager_IsSystemLocation() =>
        Directory.Exists(Path.GetDirectoryName(typeof(SapNetDll).Assembly.Location)) ? TRUE : FALSE;

    internal static int SapManager_GetPixelDepthMin(int format) => formats.TryGetValue(format, out var f) ? f.Min : -1;
    internal static int SapManager_GetPixelDepthMax(int format) => formats.TryGetValue(format, out var f) ? f.Max : -1;
    internal static int SapManager_GetFormatType(int format) => formats.TryGetValue(format, out var f) ? f.Type : 0;

    // ---- Servers ----
    internal static int SapManager_GetServerCount() => Servers.Count;
    internal static int SapManager_GetServerCount(int resourceType) => Holding(resourceType).Count;
    internal static int SapManager_GetServerIndex(sbyte* serverName) => Find(serverName)?.Index ?? -1;
    internal static int SapManager_GetServerIndex(sbyte* deviceUserId, int reserved) => FindUser(deviceUserId)?.Index ?? -1;

    internal static int SapManager_GetServerName(int serverIndex, int resourceType, sbyte* serverName)
    {
        List<Device> holding = Holding(resourceType);
        Put(serverName, ServerNameSize, "");
        if (serverIndex < 0 || serverIndex >= holding.Count)
        {
            Report(ServerNotFound, $"No server with resource type {resourceType} at index {serverIndex}");
            return FALSE;
        }
        return Put(serverName, ServerNameSize, holding[serverIndex].Name);
    }

    internal static int SapManager_GetServerName(sbyte* deviceUserId, sbyte* serverName, int size) => Put(serverName, size, FindUser(deviceUserId)?.Name);
    internal static int SapManager_GetServerName(int serverIndex, sbyte* serverName, int size) => Put(serverName, size, At(serverIndex)?.Name);
    internal static int SapManager_GetServerType(sbyte* serverName) => Find(serverName)?.Type ?? 0;
    internal static int SapManager_GetServerType(int serverIndex) => At(serverIndex)?.Type ?? 0;
    internal static int SapManager_IsServerAccessible(sbyte* serverName) => Find(serverName)?.Connected == true ? TRUE : FALSE;
    internal static int SapManager_IsServerAccessible(int serverIndex) => At(serverIndex)?.Connected == true ? TRUE : FALSE;
    internal static int SapManager_GetSerialNumber(sbyte* serverName, sbyte* serialNumber) => Put(serialNumber, SerialNumberSize, Find(serverName)?.SerialNumber);
    internal static int SapManager_GetSerialNumber(int serverIndex, sbyte* serialNumber) => Put(serialNumber, SerialNumberSize, At(serverIndex)?.SerialNumber);

    internal static int SapManager_WriteFile(sbyte* serverName, sbyte* localFilePath, int deviceFileIndex) => WriteFile(Accessible(Find(serverName)), Str(localFilePath), deviceFileIndex);
    internal static int SapManager_WriteFile(int serverIndex, sbyte* localFilePath, int deviceFileIndex) => WriteFile(Accessible(At(serverIndex)), Str(localFilePath), deviceFileIndex);

    internal static int SapManager_SetSerialPortComIndex(sbyte* serverName, int serialIndex, int comIndex) => SetComIndex(Find(serverName), serialIndex, comIndex);
    internal static int SapManager_SetSerialPortComIndex(int serverIndex, int serialIndex, int comIndex) => SetComIndex(At(serverIndex), serialIndex, comIndex);

    /// <summary>
    /// The command number is ignored here. The input is echoed into the output, min(inDataSize,
    /// outDataSize) bytes, so 4 bytes in and 2 out copy 2 bytes. The real runtime hands the command
    /// to the server instead.
    /// </summary>
    internal static int SapManager_InternalCommand(sbyte* serverName, int command, void* inData, int inDataSize, void* outData, int outDataSize) => Command(Accessible(Find(serverName)), inData, inDataSize, outData, outDataSize);
    internal static int SapManager_InternalCommand(int serverIndex, int command, void* inData, int inDataSize, void* outData, int outDataSize) => Command(Accessible(At(serverIndex)), inData, inDataSize, outData, outDataSize);
    internal static int SapManager_ControlCommand(sbyte* serverName, int command, void* inData, int inDataSize, void* outData, int outDataSize) => Command(Accessible(Find(serverName)), inData, inDataSize, outData, outDataSize);
    internal static int SapManager_ControlCommand(int serverIndex, int command, void* inData, int inDataSize, void* outData, int outDataSize) => Command(Accessible(At(serverIndex)), inData, inDataSize, outData, outDataSize);

    // ---- Resources ----
    internal static int SapManager_GetResourceCount(sbyte* serverName, int resourceType) => ResourceCount(Find(serverName), resourceType);
    internal static int SapManager_GetResourceCount(int serverIndex, int resourceType) => ResourceCount(At(serverIndex), resourceType);
    internal static int SapManager_GetResourceName(sbyte* serverName, int resourceType, int resourceIndex, sbyte* resourceName, int size) => ResourceName(Find(serverName), resourceType, resourceIndex, resourceName, size);
    internal static int SapManager_GetResourceName(int serverIndex, int resourceType, int resourceIndex, sbyte* resourceName, int size) => ResourceName(At(serverIndex), resourceType, resourceIndex, resourceName, size);
    internal static int SapManager_GetResourceIndex(sbyte* serverName, int resourceType, sbyte* resourceName) => ResourceIndex(Find(serverName), resourceType, Str(resourceName));
    internal static int SapManager_GetResourceIndex(int serverIndex, int resourceType, sbyte* resourceName) => ResourceIndex(At(serverIndex), resourceType, Str(resourceName));
    internal static int SapManager_IsResourceAvailable(sbyte* serverName, int resourceType, int resourceIndex) => ResourceAvailable(Find(serverName), resourceType, resourceIndex);
    internal static int SapManager_IsResourceAvailable(int serverIndex, int resourceType, int resourceIndex) => ResourceAvailable(At(serverIndex), resourceType, resourceIndex);

    // ---- Callback data ----
    internal static sbyte* SapManCallbackInfo_GetErrorMessage(SapManCallbackInfo* info) => info->ErrorMessage;
    internal static int SapManCallbackInfo_GetErrorValue(SapManCallbackInfo* info) => info->ErrorValue;
    internal static int SapManCallbackInfo_GetServerEvent(SapManCallbackInfo* info) => info->ServerEvent;
    internal static int SapManCallbackInfo_GetServerIndex(SapManCallbackInfo* info) => info->ServerIndex;
    internal static int SapManCallbackInfo_GetServerConnectionID(SapManCallbackInfo* info) => info->ConnectionId;
    internal static IntPtr SapManCallbackInfo_GetServerFileHandle(SapManCallbackInfo* info) => info->FileHandle;

    // ---- Notifications ----
    /// <summary>Sends a server notification, when the library asked for its event type.</summary>
    internal static void NotifyServer(int eventType, int serverIndex, int connectionId, IntPtr fileHandle)
    {
        if ((serverEventType & eventType) != 0 && serverCallback != null)
        {
            SapManCallbackInfo info = new SapManCallbackInfo { ServerEvent = eventType, ServerIndex = serverIndex, ConnectionId = connectionId, FileHandle = fileHandle };
            serverCallback(&info);
        }
    }

    /// <summary>Sends the end of a server's reset.</summary>
    internal static void NotifyReset(int serverIndex)
    {
        if (resetCallback != null)
        {
            SapManCallbackInfo info = new SapManCallbackInfo { ServerIndex = serverIndex };
            resetCallback(&info);
        }
    }

    /// <summary>
    /// Makes the message the last status and shows it as the status mode says: Popup and Log write
    /// it to standard error, Event and Custom send it to the error callback.
    /// </summary>
    private static void Report(int status, string message)
    {
        Marshal.FreeHGlobal(lastStatus);
        lastStatus = Marshal.StringToHGlobalAnsi(message);
        // Unlike the real runtime, Popup opens no message box here and only writes the text, just
        // as Log does.
        if (statusMode == Popup || statusMode == Log)
        {
            Console.Error.WriteLine(message);
        }
        else if ((statusMode == Event || statusMode == Custom) && errorCallback != null)
        {
            SapManCallbackInfo info = new SapManCallbackInfo { ErrorValue = status, ErrorMessage = (sbyte*)lastStatus };
            errorCallback(&info);
        }
    }

    // ---- Work on devices ----
    private static Device Find(sbyte* serverName)
    {
        string name = Str(serverName);
        Device device = Servers.Find(d => d.Name == name);
        if (device == null)
        {
            Report(ServerNotFound, $"Server '{name}' not found");
        }
        return device;
    }

    private static Device FindUser(sbyte* deviceUserId)
    {
        string name = Str(deviceUserId);
        Device device = Servers.Find(d => d.UserDefinedName == name);
        if (device == null)
        {
            Report(ServerNotFound, $"No server with user-defined name '{name}'");
        }
        return device;
    }

    private static Device At(int serverIndex)
    {
        if (serverIndex >= 0 && serverIndex < Servers.Count)
        {
            return Servers[serverIndex];
        }
        Report(ServerNotFound, $"No server at index {serverIndex}");
        return null;
    }

    private static Device Accessible(Device device)
    {
        if (device != null && !device.Connected)
        {
            Report(ServerNotAccessible, $"Server '{device.Name}' is not accessible");
            return null;
        }
        return device;
    }

    private static List<Device> Holding(int resourceType) => Servers.FindAll(d => d.Connected && Names(d, resourceType).Count > 0);

    private static List<string> Names(Device device, int resourceType)
    {
        List<string> names = new List<string>();
        foreach (var resource in device.Resources)
        {
            if (resource.Type == resourceType)
            {
                names.Add(resource.Name);
            }
        }
        return names;
    }

    private static bool InRange(Device device, int resourceType, int resourceIndex)
    {
        if (resourceIndex >= 0 && resourceIndex < Names(device, resourceType).Count)
        {
            return true;
        }
        Report(InvalidIndex, $"No resource of type {resourceType} at index {resourceIndex} on server '{device.Name}'");
        return false;
    }

    private static int ResourceCount(Device device, int resourceType) => device == null ? -1 : Names(device, resourceType).Count;

    private static int ResourceName(Device device, int resourceType, int resourceIndex, sbyte* resourceName, int size)
    {
        Put(resourceName, size, "");
        return device != null && InRange(device, resourceType, resourceIndex) ? Put(resourceName, size, Names(device, resourceType)[resourceIndex]) : FALSE;
    }

    private static int ResourceIndex(Device device, int resourceType, string resourceName)
    {
        if (device == null)
        {
            return -1;
        }
        int index = Names(device, resourceType).IndexOf(resourceName);
        if (index < 0)
        {
            Report(ResourceNotFound, $"No resource '{resourceName}' of type {resourceType} on server '{device.Name}'");
        }
        return index;
    }

    private static int ResourceAvailable(Device device, int resourceType, int resourceIndex) =>
        device != null && InRange(device, resourceType, resourceIndex) && device.Connected ? TRUE : FALSE;

    private static int WriteFile(Device device, string localFilePath, int deviceFileIndex)
    {
        if (device == null)
        {
            return FALSE;
        }
        if (!File.Exists(localFilePath))
        {
            Report(FileNotFound, $"File '{localFilePath}' not found");
            return FALSE;
        }
        // The file's bytes stay in memory, and its handle is its 1-based position among the kept
        // files. Unlike the runtime, nothing is transferred to a device.
        keptFiles.Add(File.ReadAllBytes(localFilePath));
        device.FileHandles[deviceFileIndex] = keptFiles.Count;
        NotifyServer(ServerFile, device.Index, device.ConnectionId, (IntPtr)keptFiles.Count);
        return TRUE;
    }

    private static int SetComIndex(Device device, int serialIndex, int comIndex)
    {
        if (device == null)
        {
            return FALSE;
        }
        if (comIndex < 1)
        {
            Report(InvalidIndex, $"COM index {comIndex} is below 1");
            return FALSE;
        }
        device.ComIndices[serialIndex] = comIndex;
        return TRUE;
    }

    private static int Command(Device device, void* inData, int inDataSize, void* outData, int outDataSize)
    {
        int count = Math.Min(inDataSize, outDataSize);
        if (device != null && inData != null && outData != null && count > 0)
        {
            Buffer.MemoryCopy(inData, outData, outDataSize, count);
        }
        return device != null ? TRUE : FALSE;
    }

    private static string Str(sbyte* value) => Marshal.PtrToStringAnsi((IntPtr)value);

    /// <summary>
    /// Writes the value into the buffer, cut to size - 1 bytes and zero-terminated; a null value
    /// writes an empty string and gives FALSE.
    /// </summary>
    private static int Put(sbyte* buffer, int size, string value)
    {
        if (buffer != null && size > 0)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
            int count = Math.Min(bytes.Length, size - 1);
            Marshal.Copy(bytes, 0, (IntPtr)buffer, count);
            buffer[count] = 0;
        }
        return value != null ? TRUE : FALSE;
    }
}
