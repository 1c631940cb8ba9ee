using System;
using System.Runtime.InteropServices;

namespace DALSA.SaperaLT.SapClassBasic
{
    /// <summary>
    /// The SapManagerBase class allows access to server and resources.
    /// <para> This class also manages error, event and status
    /// displays.</para>
    /// </summary>
	public abstract class SapManagerBase : IDisposable
	{
        // ------------------------------------------------------
        #region local fields...
        private unsafe global::SapManager* m_Manager;
        /// <summary>
        /// Shared by every instance because it is static; FireErrorEvent passes whatever it holds
        /// at the moment the error fires, so a later assignment affects only later events.
        /// </summary>
        private static object errorContext;
        /// <summary>
        /// Static, like errorContext; FireResetEvent reads it when each reset completes, not when a
        /// handler is attached.
        /// </summary>
        private static object endResetContext;
        /// <summary>
        /// Static and read when each server or file notification fires; both ServerNotify and
        /// ServerFileNotify receive this same value.
        /// </summary>
        private static object serverNotifyContext;
        /// <summary>
        /// Size in bytes of the unmanaged buffer that receives a serial number, terminating zero
        /// included, so at most 19 characters come back.
        /// </summary>
        private const int SerialNumberLength = 20;
        /// <summary>
        /// Size in bytes of the unmanaged buffer that receives a resource name, terminating zero
        /// included.
        /// </summary>
        private const int ResourceNameLength = 130;
        /// <summary>
        /// Size in bytes for an install directory path, terminating zero included.
        /// </summary>
        private const int InstallDirectoryLength = 260;
        #endregion local fields...


        // ------------------------------------------------------
        #region Auxiliary classes and structures...
        /// <summary>
        /// Kind of servers to detect.
        /// </summary>
        /// <seealso cref="SapManagerBase.DetectAllServers"/>
        public enum DetectServerType
        {
            ///   <summary>Both DALSA frame grabber cards, and GigE cameras</summary>
            All =                   0,            
            /// <summary>GigE cameras</summary>
            GenCP =                 1
        }

        /// <summary>
        /// Resources type.
        /// </summary>
        public enum ResourceType
        {
            /// <summary>Acquisition Resource</summary>
            Acq =                   0x0000,
            /// <summary>Display Resource</summary>
            Display =               0x0001,
            /// <summary>Real-time Processing Resource</summary>
            RtPro =                 0x0003,
            /// <summary>Graphics Resource</summary>
            Graphic =               0x0005,
            /// <summary>General Input/Output Resource</summary>
            Gio =                   0x0006,
            /// <summary>Acquisition Device Resource</summary>
            AcqDevice =             0x0008,
        };

        /// <summary>
        /// Server type.
        /// </summary>
        /// <remarks>
        /// Frame grabber server types are shown under section heading
        /// 'Standard DALSA Frame Grabbers'.
        /// <para>Camera server types are shown under section heading
        /// 'Standard Cameras'</para>
        /// </remarks>
        /// <seealso cref="SapManagerBase.GetServerType(String)"/>
        /// <seealso cref="SapManagerBase.GetServerType(Int32)"/>
        public enum Server
        {
            /// <summary>No hardware.</summary>
            None =                  0,
            /// <summary>Obsolete, use Server.None instead.</summary>
            System =                0,

            /* Frame Grabbers: 
             */
            /// <summary>Viper RGB Digital RGB frame grabber.</summary>
            ViperRgb =              0x00fd,
            /// <summary>Viper Digital Digital frame grabber.</summary>
            ViperDigital =          0x00fc,
            /// <summary>Viper Quad Digital frame grabber.</summary>
            ViperQuad =             0x00fa,
            /// <summary>Viper Camera Link Digital Camera Link frame grabber.</summary>
            ViperCamLink =          0x00f6,
            /// <summary>Bandit II Analog, video decoder.</summary>
            BanditII =              0x00f5,
            /// <summary>Bandit 3 CV Analog, video decoder.</summary>
            Bandit3CV =             0x00e1,
            /// <summary>X64 CL Digital Camera Link frame grabber.</summary>
            X64CL =                 0x00f4,
            /// <summary>X64 LVDS Digital LVDS frame grabber.</summary>
            X64LVDS =               0x00ef,
            /// <summary>X64 Analog and Quad Analog, video decoder.</summary>
            X64ANQuad =             0x00f2,			
            /// <summary>X64 LX1 analog, video decoder.</summary>
            X64ANLX1 =              0x00d6,  
            /// <summary>X64 A-CL+ digital frame grabber.</summary>
            X64CLiPRO =             0x00e8,
			/// <summary>X64 Express digital frame grabber.</summary>
            X64CLExpress =          0x00e5,
			/// <summary>X64 Camera Link, LVDS and Analog GigE frame grabber.</summary>
            X64CLGigE =             0x00e2,
            /// <summary>PC2 Vision Analog / Digital, video decoder/encoder.</summary>
            PC2Vision =             0x00f1,
            /// <summary>PC2 Comp Analog component, video decoder.</summary>
            PC2Comp =               0x00dd,
			/// <summary>PC2 CamLink digital frame grabber.</summary>
            PC2CamLink =            0x00f0,
            /// <summary>Anaconda Camera Link digital frame grabber.</summary>
            AnacondaCL =            0x00f3,
			/// <summary>AnacondaLVDS digital frame grabber.</summary>
            AnacondaLVDS =          0x00e7,
			/// <summary>Xcelera PX4 digital frame grabber.</summary>
            XceleraCLPX4 =          0x00de,
			/// <summary>Xcelera LX4 digital frame grabber.</summary>
            XceleraCLLX4 =          0x00dc,
            /// <summary>Xcelera VX4 digital frame grabber.</summary>
            XceleraCLVX4 =          0x00db,
			/// <summary>Xcelera LVDS PX4 digital LVDS frame grabber.</summary>
            XceleraLVDSPX4 =        0x00d9,
			/// <summary>Xcelera LVDS VX4 digital LVDS frame grabber.</summary>
            XceleraLVDSVX4 =        0x00da,
			/// <summary>Xcelera CL cL_x1 digital frame grabber.</summary>
            XceleraCLLX1 =          0x00d5,
            /// <summary>Xcelera HS PX8 digital frame grabber.</summary>
            XceleraHSPX8 =          0x00d4,
			/// <summary>Xcelera CL cLPX8 digital frame grabber.</summary>
            XceleraCLPPX8 =         0x00d3,
			/// <summary>Xcelera-CL HS PX8 digital frame grabber.</summary>
            XceleraCLHSPX8 =        0x00cf,
            /// <summary>X64 CL PX4 digital frame grabber.</summary>
            X64CLPX4 =              0x00de,
			/// <summary>X64 CL LX4 digital frame grabber.</summary>
            X64CLLX4 =              0x00dc,  
			/// <summary>X64 CL VX4 digital frame grabber.</summary>
            X64CLVX4 =              0x00db,
			/// <summary>X64 LVDS PX4 digital LVDS frame grabber.</summary> 
            X64LVDSPX4 =            0x00d9,  
			/// <summary>X64 LVDS VX4 digital LVDS frame grabber.</summary> 
            X64LVDSVX4 =            0x00da,
			/// <summary>Xtium-CL HS digital frame grabber.</summary>
            XtiumCLHSPX8 =           0x00cd,
			/// <summary>Xtium-CL HS PX4 digital frame grabber.</summary>
            XtiumCLPX4 =            0x00cc,
			/// <summary>Xtium-CLXP PX8 digital frame grabber.</summary>
            XtiumCXPPX8 =           0x00cb,
			/// <summary>Xtium-CL LX4 digital frame grabber.</summary>
            XtiumCLHSPX4 =          0x00ca,
			/// <summary>Xtium-SFP+ PX4 LVDS frame grabber.</summary> 
            XtiumSFPMPX4 =          0x00c9,
			/// <summary>Xtium-CL MX4 frame grabber.</summary>
            XtiumCLMX4 =            0x00c7,
            /// <summary>Xtium-CL CZM digital frame grabber.</summary>
            XtiumCLCZM =            0x00c6,
            /// <summary>Xtium2-CLHS PX8 frame grabber.</summary>
            Xtium2CLHSPX8 =          0x00c2,
            /// <summary>Xtium2-CL HS FX8 frame grabber.</summary>
            Xtium2CLHSFX8 =         0x00bf,
            /// <summary>Xtium2-CLHS FX8LC LVDS/Camera Link hybrid frame grabber.</summary>
            Xtium2CLHSFX8LC =       0x00be,
            /// <summary>Xtium2-CLHS PX8LC LVDS/Camera Link hybrid frame grabber.</summary>
            Xtium2CLHSPX8LC =       0x00bd,
            /// <summary>Xtium2-CLHS CXPX8 frame grabber.</summary>
            Xtium2CXPPX8 =           0x00bc,
            /// <summary>Xtium2-CLHS MX4 frame grabber.</summary>
            Xtium2CLMX4 =           0x00b8,
            /// <summary>Xtium2-CLHS VX8 frame grabber.</summary>
            Xtium2CLVX8 =           0x00b7,
            /// <summary>Xtium2-CLHS PX8 frame grabber.</summary>
            Xtium2GIGEPX8 =         0x00b6,

            /* Cameras:
             */
            /// <summary>GigE Vision camera.</summary>
            GigEVision =            0x00e0,
            /// <summary>Obsolete, use Server.GigEVision instead.</summary>
            Genie =                 0x00e0,
            /// <summary>Camera Link camera.</summary>
            CameraLink =            0x00d0,
			/// <summary>USB3 Vision camera.</summary> 
			USB3Vision =  0x00b9,
        };

        /// <summary>
        /// Status mode type.
        /// </summary>
        public enum StatusMode
        {
            /// <summary>
            /// Status displayed in a popup window.
            /// </summary>
            Popup = 0,
            /// <summary>
            /// Status displayed to the default Log stream.
            /// </summary>
            Log = 1,
            /// <summary>
            /// Status reported in the error event.
            /// </summary>
            Event = 4,
            /// <summary>
            /// Status reported as Exception.
            /// </summary>
            Exception = 2,
            /// <summary>
            /// Status reported to the error event but not displayed.
            /// </summary>
            Custom = 3,
        };
        #endregion Auxiliary classes and structures...


        // ------------------------------------------------------
        #region Accessor methods...
        /// <summary>
        /// Return the initialization state of this object.
        /// <para>If you open libraries during host
        /// application initialization and close them during host
        /// application uninitialization, this will always
        /// return true.</para>
        /// </summary>
        /// <returns>Open state.</returns>
        
        public unsafe bool Initialized
        {
            get
            {
                // Copied to a local so the null check and the native call both use the same
                // pointer value, even if SetUnmanagedClass or Dispose runs on another thread in
                // between.
                global::SapManager* unmanagedThis = m_Manager;
                if (unmanagedThis == null)
                {
                    // A null pointer means no native object was ever attached, or Dispose already
                    // cleared it; the query cannot be made without one.
                    throw new SapNativePointerException();
                }

                // The native side reports a numeric flag; only an exact match with SapNetDll.TRUE
                // counts as open, and any other value reads as false.
                int result = SapNetDll.SapManager_IsOpen(unmanagedThis);
                // Keeps this object reachable until the native call returns, so a finalizer cannot
                // clear m_Manager while the pointer is still in use.
                GC.KeepAlive(this);
                return result == SapNetDll.TRUE;
            }
        }
        /// <summary>
        /// Return and set the display mode for status messages.
        /// </summary>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static StatusMode DisplayStatusMode
        {
            get
            {
                // Exception mode is tracked on the managed side and takes priority over whatever
                // mode the native layer reports.
                if (s_IsExceptionStatusMode)
                {
                    return StatusMode.Exception;
                }
                else
                {
                    // The native integer is cast straight to StatusMode without a range check, so
                    // a value outside the enum comes back as an unnamed StatusMode.
                    return (StatusMode)SapNetDll.SapManagerCommon_GetStatusMode();
                }
            }
            set
            {
                // Exception mode is kept on the managed side; the native layer then reports to the
                // error callback without showing anything.
                s_IsExceptionStatusMode = (value == StatusMode.Exception);
                SapNetDll.SapManagerCommon_SetStatusMode(NativeStatusMode(s_IsExceptionStatusMode ? StatusMode.Custom : value));
            }
        }
        /// <summary>
        /// Return and set the error context value.
        /// <para>The error context value is anything the developer
        /// wants to associate with the error event.</para>
        /// </summary>
        /// <seealso cref="SapManagerBase.Error"/>
        public static object ErrorContext
        {
            get
            {
                // Plain static field with no locking, so readers on other threads may see an older
                // value for a short time.
                return errorContext;
            }
            set
            {
                errorContext = value;
            }
        }

        /// <summary>
        /// Return and set the timeout before command processing returns.
        /// <para>This is the time before the processing is
        /// considered to have timed out.</para>
        /// </summary>
        /// <remarks>
        /// The timeout value is specified in milliseconds.
        /// <para>The timeout value must be bigger than the
        /// acquisition duration, but sufficiently small to
        /// guarantee a responsive processing.</para>
        /// </remarks>
        public static int CommandTimeout
        {
            get
            {
                // The value lives in the native layer, not in this class, so every manager
                // instance and every thread sees the same timeout in milliseconds.
                return SapNetDll.SapManager_GetCommandTimeout();
            }
            set
            {
                // Passed through without validation; the managed side does not reject zero or
                // negative values.
                SapNetDll.SapManager_SetCommandTimeout(value);
            }
        }
        /// <summary>
        /// Return and set the timeout before the reset procedure return.
        /// <para>This is the time before the reset procedure is
        /// considered to have timed out.</para>
        /// </summary>
        /// <remarks>
        /// The timeout value is specified in milliseconds.
        /// <para>The timeout value must be bigger than the
        /// reset duration, but sufficiently small to guarantee
        /// a responsive processing.</para>
        /// </remarks>
        public static int ResetTimeout
        {
            get
            {
                return SapNetDll.SapManager_GetResetTimeout();
            }
            set
            {
                SapNetDll.SapManager_SetResetTimeout(value);
            }
        }
        /// <summary>
        /// Return the last status message.
        /// </summary>
        public static unsafe string LastStatusMessage
        {
            get
            {
                // Each read asks the native layer again, so two reads can differ if another status
                // was produced in between.
                return SapHelper.ManagedString(SapNetDll.SapManager_GetLastStatus());
            }
        }
        /// <summary>
        /// Return and set the server notify context value.
        /// <para>The server notify context value will be passed to the
        /// context parameter of the ServerNotify event handler.</para>
        /// </summary>
        /// <seealso cref="SapManagerBase.ServerNotify"/>
        public static object ServerNotifyContext
        {
            get
            {
                return serverNotifyContext;
            }
            set
            {
                serverNotifyContext = value;
            }
        }
        /// <summary>
        /// Return and set the reset context value.
        /// <para>The reset context value will be passed to the
        /// context parameter of the EndReset event handler.</para>
        /// <para>The context value is anything that the
        /// developer wants to associate with the EndReset event.</para>
        /// </summary>
        /// <seealso cref="SapManagerBase.EndReset"/>
        public static object EndResetContext
        {
            get
            {
                return endResetContext;
            }
            set
            {
                endResetContext = value;
            }
        }
        #endregion Accessor methods...


        // ------------------------------------------------------
        #region Public Static methods...
        /// <summary>
        /// Prepare resources and notify servers.
        /// </summary>
        /// <returns>true, if method succeeds</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static bool Open()
        {
            // Static and process-wide; returns true only when the native result equals
            // SapNetDll.TRUE.
            return SapNetDll.SapManager_Open() == SapNetDll.TRUE;
        }
        /// <summary>
        /// Free resources and notify servers.
        /// </summary>
        /// <returns>true, if method succeeds</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static bool Close()
        {
            // Pairs with Open; any native result other than SapNetDll.TRUE is reported as false.
            return SapNetDll.SapManager_Close() == SapNetDll.TRUE;
        }
        /// <summary>
        /// Count the number of accessible resources on all known servers.
        /// </summary>
        /// <remarks>This method does not include the
        /// count of SapManager.SystemServerIndex.</remarks>
        /// <param name="resourceType">The resource type to count.</param>
        /// <returns>The number of accessible resources of the specified
        /// type on all detected servers, if the method succeeds.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static int GetServerCount(ResourceType resourceType)
        {
            // The native count is returned unchanged, so error values from the native layer pass
            // straight through to the caller.
            return SapNetDll.SapManager_GetServerCount((int)resourceType);
        }

        /// <summary>
        /// Count the number of accessible servers.
        /// <para>This overload includes all standard servers.</para>
        /// </summary>
        /// <remarks>This method effectively retrieve the
        /// number of servers, excluding SapManager.SystemServerIndex,
        /// which is not a real server.</remarks>
        /// <returns>The number of valid servers, if the method succeeds.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static int GetServerCount()
        {
            // Unlike the overload that takes a resource type, this counts servers without
            // filtering by resource type.
            return SapNetDll.SapManager_GetServerCount();
        }
        /// <summary>
        /// Get the index of the server used by a specific device.
        /// </summary>
        /// <param name="deviceUserId">UserDefinedName from the
        /// server features.</param>
        /// <param name="reserved">
        /// Specifies the subnet on which to access the device.
        /// <para>It should usually be invalid (-1) to access the
        /// device over all subnets.</para>
        /// </param>
        /// <returns>The index of the first device with specified User Defined Name.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe int GetServerIndex(string deviceUserId, int reserved)
        {
            // Converts the managed name to an unmanaged string for the call; it must be released
            // after the native call returns and must not be used afterwards.
            sbyte* native_deviceUserId = SapHelper.NativeString(deviceUserId);

            // The reserved value is forwarded unchanged; -1 asks for every subnet, as described
            // above.
            int result = SapNetDll.SapManager_GetServerIndex(native_deviceUserId, reserved);
            // Released only after the result has been read, because the native call reads the
            // string while it runs.
            SapHelper.ReleaseNativeString(native_deviceUserId);
            // The native index is returned unchanged, including any value the native layer uses to
            // mean that nothing was found.
            return result;
        }
        /// <summary>
        /// Get the index of the specified server.
        /// </summary>
        /// <param name="serverName">Server name of the target server.</param>
        /// <returns>The server index which identifies the server in subsequent methods.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe int GetServerIndex(string serverName)
        {
            // Same lifetime rule as the overload above: allocate, call, then release.
            sbyte* native_serverName = SapHelper.NativeString(serverName);

            int result = SapNetDll.SapManager_GetServerIndex(native_serverName);
            SapHelper.ReleaseNativeString(native_serverName);
            return result;
        }
        /// <summary>
        /// Get the name of the specified server.
        /// </summary>
        /// <param name="serverIndex">The server index.</param>
        /// <param name="resourceType">The resource type.</param>
        /// <returns>The name of the server as a String.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe string GetServerName(int serverIndex, ResourceType resourceType)
        {
            // Thirty bytes hold at most 29 characters plus the terminating zero.
            const int ServerNameSize = 30; // Includes terminating zero.

            // Unmanaged memory is needed because the native call writes a zero-terminated string
            // into the buffer.
            sbyte* local_serverName = (sbyte*)Marshal.AllocHGlobal(ServerNameSize);
            // This overload passes no buffer size to the native call, unlike the two overloads
            // below.
            SapNetDll.SapManager_GetServerName(serverIndex, (int)resourceType, local_serverName);
            // The string is copied into managed memory before the buffer is freed, so the returned
            // string stays valid afterwards.
            string serverName = SapHelper.ManagedString(local_serverName);
            // Freed right after the copy; the buffer must not be read after this line.
            Marshal.FreeHGlobal((IntPtr)local_serverName);
            return serverName;
        }
        /// <summary>
        /// Get the name of the server used by a specific device.
        /// </summary>
        /// <remarks>
        /// This overload uses the default Initial network
        /// interface.
        /// </remarks>
        /// <param name="deviceUserId">UserDefinedName from
        /// the server features.</param>
        /// <returns>Server name of the first device with specified User Defined Name.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe string GetServerName(string deviceUserId)
        {
            // Same 30-byte limit as the other GetServerName overloads: 29 characters plus the
            // terminating zero.
            const int ServerNameSize = 30; // Includes terminating zero.

            sbyte* native_deviceUserId = SapHelper.NativeString(deviceUserId);
            sbyte* local_serverName = (sbyte*)Marshal.AllocHGlobal(ServerNameSize);
            // The buffer size is passed so the native side knows how many bytes it may write,
            // terminating zero included.
            SapNetDll.SapManager_GetServerName(native_deviceUserId, local_serverName, ServerNameSize);

            // The name is copied before either unmanaged block is released.
            string serverName = SapHelper.ManagedString(local_serverName);
            // Both unmanaged blocks are released after the copy: the input string here and the
            // output buffer on the next line.
            SapHelper.ReleaseNativeString(native_deviceUserId);
            Marshal.FreeHGlobal((IntPtr)local_serverName);
            return serverName;
        }
        /// <summary>
        /// Get the name of the specified server.
        /// </summary>
        /// <param name="serverIndex">The server index.</param>
        /// <returns>server name of the specified server.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe string GetServerName(int serverIndex)
        {
            // Thirty bytes, terminating zero included, as in the other overloads.
            const int ServerNameSize = 30; // Includes terminating zero.

            sbyte* local_serverName = (sbyte*)Marshal.AllocHGlobal(ServerNameSize);
            // The size is passed explicitly so the native side can limit what it writes.
            SapNetDll.SapManager_GetServerName(serverIndex, local_serverName, ServerNameSize);
            string serverName = SapHelper.ManagedString(local_serverName);
            Marshal.FreeHGlobal((IntPtr)local_serverName);
            return serverName;
        }
        /// <summary>
        /// Get the type of the specified server.
        /// </summary>
        /// <param name="serverName">The server name.</param>
        /// <returns>The server type of the specified server.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe Server GetServerType(string serverName)
        {
            // The name is only needed during the native call, so it is released before the type is
            // converted.
            sbyte* native_serverName = SapHelper.NativeString(serverName);
            int result = SapNetDll.SapManager_GetServerType(native_serverName);
            SapHelper.ReleaseNativeString(native_serverName);
            // The native integer is cast without a check, so unknown hardware shows up as an
            // unnamed Server value. Several names share a value, for example GigEVision and Genie
            // are both 0x00e0, so converting the result to text can print either name.
            return ManagedServerType(result);
        }
        /// <summary>
        /// Get the type of the specified server.
        /// </summary>
        /// <param name="serverIndex">The server index.</param>
        /// <returns>The server hardware type of the specified server.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static Server GetServerType(int serverIndex)
        {
            // Same unchecked conversion as the name-based overload.
            int result = SapNetDll.SapManager_GetServerType(serverIndex);
            return ManagedServerType(result);
        }
        /// <summary>
        /// Check if the specified server is accessible.
        /// </summary>
        /// <param name="serverName">The server name.</param>
        /// <returns>true, if the server is accessible, if the method succeeds.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe bool IsServerAccessible(string serverName)
        {
            // The name is released once the native call has returned; only an exact SapNetDll.TRUE
            // counts as accessible.
            sbyte* native_serverName = SapHelper.NativeString(serverName);
            int result = SapNetDll.SapManager_IsServerAccessible(native_serverName);
            SapHelper.ReleaseNativeString(native_serverName);
            return result == SapNetDll.TRUE;
        }
        /// <summary>
        /// Check if the specified server is accessible.
        /// </summary>
        /// <param name="serverIndex">The server index.</param>
        /// <returns>true, if the server is accessible, if the method succeeds.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static bool IsServerAccessible(int serverIndex)
        {
            return SapNetDll.SapManager_IsServerAccessible(serverIndex) == SapNetDll.TRUE;
        }
        /// <summary>
        /// Write a file to the server file system.
        /// </summary>
        /// <remarks>This overload targeting a server by name.</remarks>
        /// <param name="serverName">The server name.</param>
        /// <param name="localFilePath">The local path of the file to send to the server.</param>
        /// <param name="deviceFileIndex">Index of the file on the server.</param>
        /// <returns>true, if method succeeded, false otherwise.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe bool WriteFile(string serverName, string localFilePath, int deviceFileIndex)
        {
            // Two unmanaged strings are created here; both are released below, in reverse order of
            // creation.
            sbyte* native_serverName = SapHelper.NativeString(serverName);
            sbyte* native_localFilePath = SapHelper.NativeString(localFilePath);

            // The file index is forwarded unchanged; its meaning is defined by the server.
            int result = SapNetDll.SapManager_WriteFile(native_serverName, native_localFilePath, deviceFileIndex);
            SapHelper.ReleaseNativeString(native_localFilePath);
            SapHelper.ReleaseNativeString(native_serverName);
            return result == SapNetDll.TRUE;
        }
        /// <summary>
        /// Write a file to the server file system.
        /// </summary>
        /// <remarks>This overload targeting a server by index.</remarks>
        /// <param name="serverIndex">The server index.</param>
        /// <param name="localFilePath">The local path of the file to send to the server.</param>
        /// <param name="deviceFileIndex">Index of the file on the server.</param>
        /// <returns>true, if method succeeded, false otherwise.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe bool WriteFile(int serverIndex, string localFilePath, int deviceFileIndex)
        {
            // Only the local path needs conversion, because this overload identifies the server by
            // index.
            sbyte* native_localFilePath = SapHelper.NativeString(localFilePath);
            int result = SapNetDll.SapManager_WriteFile(serverIndex, native_localFilePath, deviceFileIndex);
            SapHelper.ReleaseNativeString(native_localFilePath);
            return result == SapNetDll.TRUE;
        }
        /// <summary>
        /// Get the primary serial number of the specified server.
        /// </summary>
        /// <param name="serverName">The server name.</param>
        /// <returns>The serial number of the specified server.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe string GetSerialNumber(string serverName)
        {
            sbyte* native_serverName = SapHelper.NativeString(serverName);
            // Buffer of SerialNumberLength (20) bytes: up to 19 characters plus the terminating
            // zero.
            sbyte* local_serialNumber = (sbyte*)Marshal.AllocHGlobal(SerialNumberLength);
            // This call takes no buffer size, so the buffer size above is the only bound known on
            // the managed side.
            SapNetDll.SapManager_GetSerialNumber(native_serverName, local_serialNumber);

            // The serial number is copied into a managed string before the buffer is freed.
            string serialNumber = SapHelper.ManagedString(local_serialNumber);
            Marshal.FreeHGlobal((IntPtr)local_serialNumber);
            // The server name is released last, after the output buffer.
            SapHelper.ReleaseNativeString(native_serverName);
            return serialNumber;
        }
        /// <summary>
        /// Get the primary serial number of the specified server.
        /// </summary>
        /// <param name="serverIndex">The server index.</param>
        /// <returns>The serial number of the specified server.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe string GetSerialNumber(int serverIndex)
        {
            // Same 20-byte buffer as the name-based overload.
            sbyte* local_serialNumber = (sbyte*)Marshal.AllocHGlobal(SerialNumberLength);
            // As in the name-based overload, no buffer size is passed to the native call.
            SapNetDll.SapManager_GetSerialNumber(serverIndex, local_serialNumber);
            string serialNumber = SapHelper.ManagedString(local_serialNumber);
            Marshal.FreeHGlobal((IntPtr)local_serialNumber);
            return serialNumber;
        }
        /// <summary>
        /// Detect available servers.
        /// </summary>
        /// <param name="type">The hardware target.</param>
        /// <returns>true, if method succeeds.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static bool DetectAllServers(DetectServerType type)
        {
            return SapNetDll.SapManager_DetectAllServers((int)type) == SapNetDll.TRUE;
        }
        /// <summary>
        /// Set the COM index for the serial port on the specified server.
        /// </summary>
        /// <param name="serverName">The server name.</param>
        /// <param name="serialIndex">The serial port resource index.</param>
        /// <param name="comIndex">The COM port index (where COM1 = 1, COM2 = 2, etc...).</param>
        /// <returns>true, if method succeeds.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe bool SetSerialPortComIndex(string serverName, int serialIndex, int comIndex)
        {
            // The COM index counts from 1, where COM1 is 1, as stated in the parameter
            // description.
            sbyte* native_serverName = SapHelper.NativeString(serverName);

            int result = SapNetDll.SapManager_SetSerialPortComIndex(native_serverName, serialIndex, comIndex);
            SapHelper.ReleaseNativeString(native_serverName);
            return result == SapNetDll.TRUE;
        }
        /// <summary>
        /// Set the COM index for the serial port on the specified server.
        /// </summary>
        /// <param name="serverIndex">The server index.</param>
        /// <param name="serialIndex">The serial port resource index.</param>
        /// <param name="comIndex">The COM port index (where COM1 = 1, COM2 = 2, etc...).</param>
        /// <returns>true, if method succeeds.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static bool SetSerialPortComIndex(int serverIndex, int serialIndex, int comIndex)
        {
            return SapNetDll.SapManager_SetSerialPortComIndex(serverIndex, serialIndex, comIndex) == SapNetDll.TRUE;
        }

        #region Get Resource Count/Name/Index...
        /// <summary>
        /// Count the number of accessible resources for a specific server.
        /// </summary>
        /// <param name="serverName">The server name.</param>
        /// <param name="resourceType">The resource type.</param>
        /// <returns>The number of resources for the specified resource type, if the method succeeds.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe int GetResourceCount(string serverName, ResourceType resourceType)
        {
            // The server name stays allocated only for the duration of the native call.
            sbyte* native_serverName = SapHelper.NativeString(serverName);
            int result = SapNetDll.SapManager_GetResourceCount(native_serverName, (int)resourceType);
            SapHelper.ReleaseNativeString(native_serverName);
            return result;
        }
        /// <summary>
        /// Count the number of accessible resources for a specific server.
        /// </summary>
        /// <param name="serverIndex">The server index.</param>
        /// <param name="resourceType">The resource type.</param>
        /// <returns>The number of resources for the specified resource type, if the method succeeds.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static int GetResourceCount(int serverIndex, ResourceType resourceType)
        {
            return SapNetDll.SapManager_GetResourceCount(serverIndex, (int)resourceType);
        }
        /// <summary>
        /// Get the name of the specified resource.
        /// </summary>
        /// <param name="serverName">The server name.</param>
        /// <param name="resourceType">The resource type.</param>
        /// <param name="resourceIndex">The resource index.</param>
        /// <returns>name of the specified resource.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe string GetResourceName(string serverName, ResourceType resourceType, int resourceIndex)
        {
            sbyte* native_serverName = SapHelper.NativeString(serverName);
            // ResourceNameLength (130) bytes, terminating zero included.
            sbyte* local_resourceName = (sbyte*)Marshal.AllocHGlobal(ResourceNameLength);
            // The value passed as the buffer size is the literal 64, not ResourceNameLength.
            SapNetDll.SapManager_GetResourceName(native_serverName, (int)resourceType, resourceIndex, local_resourceName, 64);
            // The name is copied into managed memory before the unmanaged buffer is freed.
            string resourceName = SapHelper.ManagedString(local_resourceName);
            Marshal.FreeHGlobal((IntPtr)local_resourceName);

            // The input server name is released after the output buffer.
            SapHelper.ReleaseNativeString(native_serverName);
            return resourceName;
        }
        /// <summary>
        /// Get the name of the specified resource.
        /// </summary>
        /// <param name="serverIndex">The server index.</param>
        /// <param name="resourceType">The resource type.</param>
        /// <param name="resourceIndex">The resource index.</param>
        /// <returns>name of the specified resource.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe string GetResourceName(int serverIndex, ResourceType resourceType, int resourceIndex)
        {
            // Same ResourceNameLength-sized buffer as the name-based overload.
            sbyte* local_resourceName = (sbyte*)Marshal.AllocHGlobal(ResourceNameLength);
            SapNetDll.SapManager_GetResourceName(serverIndex, (int)resourceType, resourceIndex, local_resourceName, 64);
            string resourceName = SapHelper.ManagedString(local_resourceName);
            Marshal.FreeHGlobal((IntPtr)local_resourceName);

            return resourceName;
        }
        /// <summary>
        /// Get the index of the specified resource.
        /// </summary>
        /// <param name="serverName">The server name.</param>
        /// <param name="resourceType">The resource type.</param>
        /// <param name="resourceName">The resource name.</param>
        /// <returns>resource index of the specified resource.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe int GetResourceIndex(string serverName, ResourceType resourceType, string resourceName)
        {
            // Two unmanaged strings are created here and released in reverse order after the call.
            sbyte* native_serverName = SapHelper.NativeString(serverName);
            sbyte* native_resourceName = SapHelper.NativeString(resourceName);

            // The native index is returned unchanged, including any value that signals the
            // resource was not found.
            int result = SapNetDll.SapManager_GetResourceIndex(native_serverName, (int)resourceType, native_resourceName);
            SapHelper.ReleaseNativeString(native_resourceName);
            SapHelper.ReleaseNativeString(native_serverName);
            return result;
        }
        /// <summary>
        /// Get the index of the specified resource.
        /// </summary>
        /// <param name="serverIndex">The server index.</param>
        /// <param name="resourceType">The resource type.</param>
        /// <param name="resourceName">The resource name.</param>
        /// <returns>resource index of the specified resource.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe int GetResourceIndex(int serverIndex, ResourceType resourceType, string resourceName)
        {
            // Only the resource name needs conversion in this overload.
            sbyte* native_resourceName = SapHelper.NativeString(resourceName);

            int result = SapNetDll.SapManager_GetResourceIndex(serverIndex, (int)resourceType, native_resourceName);
            SapHelper.ReleaseNativeString(native_resourceName);
            return result;
        }
        #endregion Get Resource Count/Name/Index...
        /// <summary>
        /// Check if the resource is already in use.
        /// </summary>
        /// <param name="serverName">The server name.</param>
        /// <param name="resourceType">The resource type.</param>
        /// <param name="resourceIndex">The resource index.</param>
        /// <returns>true, if resource is accessible, false otherwise.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe bool IsResourceAvailable(string serverName, ResourceType resourceType, int resourceIndex)
        {
            // True only when the native result equals SapNetDll.TRUE; any other value is reported
            // as false.
            sbyte* native_serverName = SapHelper.NativeString(serverName);

            int result = SapNetDll.SapManager_IsResourceAvailable(native_serverName, (int)resourceType, resourceIndex);
            SapHelper.ReleaseNativeString(native_serverName);
            return result == SapNetDll.TRUE;
        }
        /// <summary>
        /// Check if the resource is accessible.
        /// </summary>
        /// <param name="serverIndex">The server index.</param>
        /// <param name="resourceType">The resource type.</param>
        /// <param name="resourceIndex">The resource index.</param>
        /// <returns>true, if resource is accessible, false otherwise.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static bool IsResourceAvailable(int serverIndex, ResourceType resourceType, int resourceIndex)
        {
            return SapNetDll.SapManager_IsResourceAvailable(serverIndex, (int)resourceType, resourceIndex) == SapNetDll.TRUE;
        }
        /// <summary>
        /// Check if a valid install of Sapera is detected.
        /// </summary>
        /// <remarks>
        /// This method returns the installation status of Sapera. If no
        /// installation is detected, Sapera was not installed properly or
        /// is missing.
        /// 
        /// If false is returned, simply re-install Sapera.
        /// </remarks>
        /// <returns>
        /// true, if valid Sapera installation detected, false otherwise.
        /// </returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static bool IsSystemLocation()
        {
            // Any native result other than SapNetDll.TRUE is reported as false.
            return SapNetDll.SapManager_IsSystemLocation() == SapNetDll.TRUE;
        }
        /// <summary>
        /// Get the minimum number of bits per pixel for a pixel format.
        /// </summary>
        /// <param name="format">Selected format.</param>
        /// <returns>The minimum amount of bits per pixel, or -1 if the format is unknown.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static int GetPixelDepthMin(SapFormat format)
        {
            // The native result is passed through unchanged, so -1 for an unknown format reaches
            // the caller as -1.
            return SapNetDll.SapManager_GetPixelDepthMin((int)format);
        }
        /// <summary>
        /// Get the maximum number of bits per pixel for a pixel format.
        /// </summary>
        /// <param name="format">Selected format.</param>
        /// <returns>The maximum amount of bits per pixel, or -1 if the format is unknown.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static int GetPixelDepthMax(SapFormat format)
        {
            return SapNetDll.SapManager_GetPixelDepthMax((int)format);
        }
        /// <summary>
        /// Get the type of pixel format.
        /// </summary>
        /// <param name="format">Selected format.</param>
        /// <returns>Unknown, float, unsigned or signed integer</returns>
        public static SapFormatType GetFormatType(SapFormat format)
        {
            // The native integer is cast without a range check.
            return (SapFormatType)SapNetDll.SapManager_GetFormatType((int)format);
        }
        #endregion Public Static methods...


        // ------------------------------------------------------
        #region Display operations.
        /// <summary>
        /// Display a custom message to the current status.
        /// </summary>
        /// <param name="message">The message to display.</param>
        public static unsafe void DisplayMessage(string message)
        {
            // The text is only needed for the duration of the display call.
            sbyte* native_message = SapHelper.NativeString(message);
            // Only the message text is passed; the other two arguments are null and 0.
            SapNetDll.SapManager_DisplayMessage(native_message, null, 0);
            SapHelper.ReleaseNativeString(native_message);
        }
        #endregion Display operations.


        // ------------------------------------------------------
        #region Utility operations...
        /// <summary>
        /// Perform device-specific command on specified server.
        /// </summary>
        /// <param name="serverName">The server name.</param>
        /// <param name="command">The command.</param>
        /// <param name="inData">The pointer to the input data.</param>
        /// <param name="inDataSize">Size of the input data.</param>
        /// <param name="outData">The pointer to the output data.</param>
        /// <param name="outDataSize">Size of the output data.</param>
        /// <returns>true, if command succeeded, false otherwise.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe bool InternalCommand(string serverName, uint command, IntPtr inData, int inDataSize, IntPtr outData, int outDataSize)
        {
            // The server name is released after the command has returned.
            sbyte* native_serverName = SapHelper.NativeString(serverName);

            // A command value above int.MaxValue wraps to a negative int in this cast; with the
            // default unchecked arithmetic, 0x80000000 becomes -2147483648. IntPtr.Zero reaches
            // the native side as a null pointer.
            int result = SapNetDll.SapManager_InternalCommand(native_serverName, (int)command, inData.ToPointer(), inDataSize, outData.ToPointer(), outDataSize);
            SapHelper.ReleaseNativeString(native_serverName);
            return result == SapNetDll.TRUE;
        }
        /// <summary>
        /// Perform device-specific command on specified server.
        /// </summary>
        /// <param name="serverName">The server name.</param>
        /// <param name="command">The command.</param>
        /// <param name="inData">The pointer to the input data.</param>
        /// <param name="inDataSize">Size of the input data.</param>
        /// <param name="outData">The pointer to the output data.</param>
        /// <param name="outDataSize">Size of the output data.</param>
        /// <returns>true, if command succeeded, false otherwise.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe bool InternalCommand(string serverName, int command, System.IntPtr inData, int inDataSize, System.IntPtr outData, int outDataSize)
        {
            sbyte* native_serverName = SapHelper.NativeString(serverName);

            int result = SapNetDll.SapManager_InternalCommand(native_serverName, command, inData.ToPointer(), inDataSize, outData.ToPointer(), outDataSize);
            SapHelper.ReleaseNativeString(native_serverName);
            return result == SapNetDll.TRUE;
        }
        /// <summary>
        /// Perform device-specific command on specified server.
        /// </summary>
        /// <param name="serverIndex">The server index.</param>
        /// <param name="command">The command.</param>
        /// <param name="inData">The pointer to the input data.</param>
        /// <param name="inDataSize">Size of the input data.</param>
        /// <param name="outData">The pointer to the output data.</param>
        /// <param name="outDataSize">Size of the output data.</param>
        /// <returns>true, if command succeeded, false otherwise.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe bool InternalCommand(int serverIndex, uint command, IntPtr inData, int inDataSize, IntPtr outData, int outDataSize)
        {
            // The uint command is cast to int as in the name-based overload, so the bit pattern is
            // kept unchanged.
            return SapNetDll.SapManager_InternalCommand(serverIndex, (int)command, inData.ToPointer(), inDataSize, outData.ToPointer(), outDataSize) == SapNetDll.TRUE;
        }
        /// <summary>
        /// Perform device-specific command on specified server.
        /// </summary>
        /// <param name="serverIndex">The server index.</param>
        /// <param name="command">The command.</param>
        /// <param name="inData">The pointer to the input data.</param>
        /// <param name="inDataSize">Size of the input data.</param>
        /// <param name="outData">The pointer to the output data.</param>
        /// <param name="outDataSize">Size of the output data.</param>
        /// <returns>true, if command succeeded, false otherwise.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe bool InternalCommand(int serverIndex, int command, System.IntPtr inData, int inDataSize, System.IntPtr outData, int outDataSize)
        {
            return SapNetDll.SapManager_InternalCommand(serverIndex, command, inData.ToPointer(), inDataSize, outData.ToPointer(), outDataSize) == SapNetDll.TRUE;
        }
        /// <summary>
        /// Perform device-specific command on specified server.
        /// </summary>
        /// <param name="serverName">The server name.</param>
        /// <param name="command">The command.</param>
        /// <param name="inData">The pointer to the input data.</param>
        /// <param name="inDataSize">Size of the input data.</param>
        /// <param name="outData">The pointer to the output data.</param>
        /// <param name="outDataSize">Size of the output data.</param>
        /// <returns>true, if command succeeded, false otherwise.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe bool ControlCommand(string serverName, uint command, IntPtr inData, int inDataSize, IntPtr outData, int outDataSize)
        {
            // Same conversion and lifetime rules as InternalCommand, but this calls the native
            // control-command entry point.
            sbyte* native_serverName = SapHelper.NativeString(serverName);

            int result = SapNetDll.SapManager_ControlCommand(native_serverName, (int)command, inData.ToPointer(), inDataSize, outData.ToPointer(), outDataSize);
            SapHelper.ReleaseNativeString(native_serverName);
            return result == SapNetDll.TRUE;
        }
        /// <summary>
        /// Perform device-specific command on specified server.
        /// </summary>
        /// <param name="serverName">The server name.</param>
        /// <param name="command">The command.</param>
        /// <param name="inData">The pointer to the input data.</param>
        /// <param name="inDataSize">Size of the input data.</param>
        /// <param name="outData">The pointer to the output data.</param>
        /// <param name="outDataSize">Size of the output data.</param>
        /// <returns>true, if command succeeded, false otherwise.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe bool ControlCommand(string serverName, int command, System.IntPtr inData, int inDataSize, System.IntPtr outData, int outDataSize)
        {
            sbyte* native_serverName = SapHelper.NativeString(serverName);

            int result = SapNetDll.SapManager_ControlCommand(native_serverName, command, inData.ToPointer(), inDataSize, outData.ToPointer(), outDataSize);
            SapHelper.ReleaseNativeString(native_serverName);
            return result == SapNetDll.TRUE;
        }
        /// <summary>
        /// Perform device-specific command on specified server.
        /// </summary>
        /// <param name="serverIndex">The server index.</param>
        /// <param name="command">The command.</param>
        /// <param name="inData">The pointer to the input data.</param>
        /// <param name="inDataSize">Size of the input data.</param>
        /// <param name="outData">The pointer to the output data.</param>
        /// <param name="outDataSize">Size of the output data.</param>
        /// <returns>true, if command succeeded, false otherwise.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe bool ControlCommand(int serverIndex, uint command, IntPtr inData, int inDataSize, IntPtr outData, int outDataSize)
        {
            // Same uint-to-int bit reinterpretation as in the other uint overloads.
            return SapNetDll.SapManager_ControlCommand(serverIndex, (int)command, inData.ToPointer(), inDataSize, outData.ToPointer(), outDataSize) == SapNetDll.TRUE;
        }
        /// <summary>
        /// Perform device-specific command on specified server.
        /// </summary>
        /// <param name="serverIndex">The server index.</param>
        /// <param name="command">The command.</param>
        /// <param name="inData">The pointer to the input data.</param>
        /// <param name="inDataSize">Size of the input data.</param>
        /// <param name="outData">The pointer to the output data.</param>
        /// <param name="outDataSize">Size of the output data.</param>
        /// <returns>true, if command succeeded, false otherwise.</returns>
        /// <exception cref="SapLibraryException">Returned when method does it because of some internal library error.</exception>
        public static unsafe bool ControlCommand(int serverIndex, int command, System.IntPtr inData, int inDataSize, System.IntPtr outData, int outDataSize)
        {
            return SapNetDll.SapManager_ControlCommand(serverIndex, command, inData.ToPointer(), inDataSize, outData.ToPointer(), outDataSize) == SapNetDll.TRUE;
        }
        #endregion Utility operations...


        // ------------------------------------------------------
        #region Event Handlers
        /// <summary>
        /// Error event delegate handler.
        /// </summary>
        public static event SapErrorHandler Error;
        /// <summary>
        /// Copying the event to a local first means a handler removed on another thread cannot
        /// leave a null delegate between the check and the call.
        /// </summary>
        protected static void raise_Error(object sender, SapErrorEventArgs args)
        {
            // Snapshot of the delegate; handlers added or removed after this line do not affect
            // this call.
            SapErrorHandler handler = Error;
            if (handler != null)
            {
                handler(sender, args);
            }
        }
        /// <summary>
        /// Reset event delegate handler.
        /// </summary>
        public static event SapResetHandler EndReset;
        protected static void raise_EndReset(object sender, SapResetEventArgs args)
        {
            SapResetHandler handler = EndReset;
            if (handler != null)
            {
                handler(sender, args);
            }
        }
        /// <summary>
        /// Server notify event delegate handler.
        /// </summary>
        public static event SapServerNotifyHandler ServerNotify;
        protected static void raise_ServerNotify(object sender, SapServerNotifyEventArgs args)
        {
            SapServerNotifyHandler handler = ServerNotify;
            if (handler != null)
            {
                handler(sender, args);
            }
        }
        /// <summary>
        /// Server file notify event delegate handler.
        /// </summary>
        public static event SapServerFileNotifyHandler ServerFileNotify;
        protected static void raise_ServerFileNotify(object sender, SapServerFileNotifyEventArgs args)
        {
            SapServerFileNotifyHandler handler = ServerFileNotify;
            if (handler != null)
            {
                handler(sender, args);
            }
        }
        #endregion Event Handlers


        // ------------------------------------------------------
        #region Internal Methods

        internal static Server ManagedServerType(int serverType)
        {
            return (Server)serverType;
        }

        internal static int NativeResourceType(ResourceType resourceType)
        {
            return (int)resourceType;
        }

        internal static int NativeDetectServerType(DetectServerType detectServerType)
        {
            return (int)detectServerType;
        }

        internal static int NativeStatusMode(StatusMode statusMode)
        {
            return (int)statusMode;
        }

        internal static StatusMode ManagedStatusMode(int statusMode)
        {
            return (StatusMode)statusMode;
        }

        /// <summary>
        /// Builds the error event from native callback data; when no handler is attached, the
        /// message and status are still read but nothing is raised.
        /// </summary>
        internal static unsafe void FireErrorEvent(SapManCallbackInfo* info)
        {
            SapErrorHandler handler;
            SapErrorEventArgs args;
            object context;
            // The message is copied into managed memory here, so the event arguments do not depend
            // on the native callback data after this point.
            string message = SapHelper.ManagedString(SapNetDll.SapManCallbackInfo_GetErrorMessage(info));
            SapStatus status = SapHelper.StatusCode(SapNetDll.SapManCallbackInfo_GetErrorValue(info));

            // Read at fire time, so a handler sees the context that was current when the error
            // occurred.
            context = errorContext;
            args = new SapErrorEventArgs(status, message, context);
            handler = Error;
            if (handler != null)
            {
                // The sender is always null because the event is static.
                handler(null, args);
            }
        }
        /// <summary>
        /// Turns the same callback data into a thrown SapLibraryException instead of an event; this
        /// method never returns normally.
        /// </summary>
        internal static unsafe void FireErrorException(SapManCallbackInfo* info)
        {
            string message = SapHelper.ManagedString(SapNetDll.SapManCallbackInfo_GetErrorMessage(info));
            SapStatus status = SapHelper.StatusCode(SapNetDll.SapManCallbackInfo_GetErrorValue(info));
            throw new SapLibraryException(status, message);
        }
        /// <summary>
        /// The server index comes from the callback data and the context from EndResetContext at
        /// fire time; the sender is always null.
        /// </summary>
        internal static unsafe void FireResetEvent(SapManCallbackInfo* info)
        {
            SapResetHandler handler;
            object context;
            SapResetEventArgs args;

            context = endResetContext;
            int serverIndex = SapNetDll.SapManCallbackInfo_GetServerIndex(info);
            args = new SapResetEventArgs(serverIndex, context);
            handler = EndReset;
            if (handler != null)
            {
                handler(null, args);
            }
        }
        #endregion Internal Methods


        // ------------------------------------------------------
        #region Static constructor...
        static bool s_IsExceptionStatusMode = false;

        /// <summary>
        /// Hands the native layer the callbacks for errors, the end of a reset and server
        /// notifications, with every server event type.
        /// </summary>
        static unsafe SapManagerBase()
        {
            SapNetDll.SapManager_RegisterCallbacks(&ErrorCallback, &FireResetEvent,
                SapManager.NativeEventType(SapManager.EventType.ServerNew | SapManager.EventType.ServerDisconnected
                    | SapManager.EventType.ServerConnected | SapManager.EventType.ServerDatabaseFull
                    | SapManager.EventType.ResourceInfoChanged | SapManager.EventType.ServerFile),
                &ServerCallback);
        }

        private static unsafe void ErrorCallback(SapManCallbackInfo* info)
        {
            if (s_IsExceptionStatusMode)
            {
                FireErrorException(info);
            }
            else
            {
                FireErrorEvent(info);
            }
        }

        private static unsafe void ServerCallback(SapManCallbackInfo* info)
        {
            if (SapManager.ManagedEventType(SapNetDll.SapManCallbackInfo_GetServerEvent(info)) == SapManager.EventType.ServerFile)
            {
                SapManager.FireServerFileNotifyEvent(info);
            }
            else
            {
                SapManager.FireServerNotifyEvent(info);
            }
        }
        #endregion Static constructor...


        // ------------------------------------------------------
        #region Protected construction and destruction...
        /// <summary>
        /// SapManagerBase Constructor.
        /// </summary>
        private protected unsafe SapManagerBase()
        {
            // The instance starts without a native object; members that need one throw
            // SapNativePointerException until SetUnmanagedClass is called.
            m_Manager = null;
        }
        #endregion Protected construction and destruction...


        /// <summary>
        /// Throws when no native object is attached, the same check Initialized performs.
        /// </summary>
        private unsafe void CheckUnmanagedClass()
        {
            if (m_Manager == null)
            {
                throw new SapNativePointerException();
            }
        }


        #region Private construction and destruction...
        /// <summary>
        /// SapManagerBase Destructor.
        /// </summary>
        private unsafe void DisposeNative()
        {
            // Only clears the pointer; nothing here frees the native object, so ownership stays
            // with whatever supplied it.
            m_Manager = null;
        }
        /// <summary>
        /// SapManagerBase Destuctor.
        /// </summary>
        private unsafe void FinalizeNative()
        {
            // Same as DisposeNative: the pointer is cleared and no native memory is released.
            m_Manager = null;
        }
        /// <summary>
        /// Stores the pointer as given; passing null puts the object back into the unattached
        /// state.
        /// </summary>
        private protected unsafe void SetUnmanagedClass(global::SapManager* unmanagedClass)
        {
            m_Manager = unmanagedClass;
        }
        #endregion Private construction and destruction...


        #region IDisposable Members...

        /// <summary>
        /// IDisposable interface implementation.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // True when called from Dispose() and false from a finalizer path; both branches only
            // clear m_Manager.
            if (disposing)
            {
                DisposeNative();
            }
            else
            {
                FinalizeNative();
            }
        }

        /// <summary>
        /// Explicitly release the object.
        /// </summary>
        /// <remarks>This method fully release the object. It is possible
        /// to recreate the object by calling its Create member function.</remarks>
        public void Dispose()
        {
            // Runs the disposing path before finalization is suppressed, so the cleanup has
            // already happened when the finalizer is skipped.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members...
	}
}
