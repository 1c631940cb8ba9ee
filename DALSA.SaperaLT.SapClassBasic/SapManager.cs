using System;

namespace DALSA.SaperaLT.SapClassBasic
{
	/// <summary>
	/// The SapManager class allows access to servers and resources.
	/// <para>This class also manages error, event and status
	/// displays.</para>
	/// </summary>
	public abstract class SapManager : SapManagerBase
	{
		/// <summary>
		/// Server manager related event.
		/// </summary>
		[Flags]
		public enum EventType
		{
			/// <summary>No Event.</summary>
			None = 0,                                       
			/// <summary>New resources and/or resources information detected.</summary>
			ServerNew = 1,
			/// <summary>Server is disconnected.</summary>
			ServerDisconnected = 2,
			/// <summary>New server is connected.</summary>
			ServerConnected = 4,
			/// <summary>Server insufficient database size.</summary>
			/// <remarks>Database size is determined by
			/// SapLocation.ResourceMaximum.</remarks>
			ServerDatabaseFull = 8,
			/// <summary>If the resource information has changed.</summary>
			ResourceInfoChanged = 16,
			/// <summary>File processing event.</summary>
			ServerFile = 1024,
			/// <summary>Obsolete, use ServerDisconnected instead.</summary>
			ServerNotAccessible = 2, 
			/// <summary>Obsolete, use ServerConnected instead.</summary>
			ServerAccessible = 4,
		}

		/// <summary>
		/// Read from the native layer on every access; the flags can be combined, and
		/// ServerNotAccessible and ServerAccessible share values with ServerDisconnected and
		/// ServerConnected.
		/// </summary>
		public static EventType ServerEventType
		{
			get
			{
				return (EventType)SapNetDll.SapManager_GetServerEventType();
			}
		}

		/// <summary>
		/// SapManager Constructor; attaches the native manager that the native layer hands out.
		/// </summary>
		public unsafe SapManager()
		{
			SetUnmanagedClass(SapNetDll.SapManager_GetInstance());
		}

		#region Internal Methods

		/// <summary>
		/// Plain cast; combined flags keep their bits, for example ServerNew | ServerConnected
		/// gives 5.
		/// </summary>
		internal static int NativeEventType(EventType eventType)
		{
			return (int)eventType;
		}

		/// <summary>
		/// No validation is done, so bits that have no name stay set in the result.
		/// </summary>
		internal static EventType ManagedEventType(int eventType)
		{
			return (EventType)eventType;
		}

		/// <summary>
		/// The event type, server index and connection ID all come from the same callback data, so
		/// they describe the same notification.
		/// </summary>
		internal static unsafe void FireServerNotifyEvent(SapManCallbackInfo* info)
		{
			EventType eventType;

			eventType = (EventType)SapNetDll.SapManCallbackInfo_GetServerEvent(info);
			
			// The context is read when the event fires; the sender is null because the event is
			// static.
			raise_ServerNotify(null, new SapServerNotifyEventArgs(eventType,
						SapNetDll.SapManCallbackInfo_GetServerIndex(info),
						SapNetDll.SapManCallbackInfo_GetServerConnectionID(info),
						SapManagerBase.ServerNotifyContext));
		}

		/// <summary>
		/// Uses ServerNotifyContext as well, so server and file notifications always carry the same
		/// context value.
		/// </summary>
		internal static unsafe void FireServerFileNotifyEvent(SapManCallbackInfo* info)
		{
			EventType eventType;
			eventType = (EventType)SapNetDll.SapManCallbackInfo_GetServerEvent(info);			
			// The file handle is taken from the callback data without interpretation.
			raise_ServerFileNotify(null, new SapServerFileNotifyEventArgs(eventType,
				SapNetDll.SapManCallbackInfo_GetServerFileHandle(info),				
				SapManagerBase.ServerNotifyContext));
		}

		#endregion Internal Methods
	}
}
