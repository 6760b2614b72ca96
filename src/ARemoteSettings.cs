/*
 * Wraps a native settings library behind an instance API. Init starts the library and records
 * whether that worked. Connect opens a connection and keeps its handle in m_handle, and the
 * export, import and error calls pass that handle back to the library. Derived classes supply
 * Export and Import. They must Connect before calling Extern_Export or Extern_Import, and then
 * Disconnect and Shutdown.
 */
using System;
using System.Runtime.InteropServices;

namespace PSInterface
{
	public abstract class ARemoteSettings : IRemoteSettings
	{
		/// <summary>
		/// Connection handle from Sett_Connect. Zero means not connected, and Disconnect,
		/// Extern_Export and Extern_Import check for zero before passing it to the library.
		/// </summary>
		private ulong m_handle;

		/// <summary>
		/// True only between a successful Sett_Init and Shutdown. Connect reads it to start the
		/// library when needed.
		/// </summary>
		private bool m_Started;

		protected ARemoteSettings()
		{
		}

		[DllImport("RemoteSettings.dll", EntryPoint="Sett_Init")]
		private static extern bool Sett_Init(string lpName);

		[DllImport("RemoteSettings.dll", EntryPoint="Sett_Shutdown")]
		private static extern void Sett_Shutdown();

		[DllImport("RemoteSettings.dll", EntryPoint="Sett_Connect", SetLastError=true)]
		private static extern ulong Sett_Connect(string username, string password, string server, ref uint dwErr);

		[DllImport("RemoteSettings.dll", EntryPoint="Sett_Disconnect")]
		private static extern bool Sett_Disconnect(ulong hRemConn);

		[DllImport("RemoteSettings.dll", EntryPoint="Sett_FreeMem")]
		private static extern void Sett_FreeMem(IntPtr pData);

		[DllImport("RemoteSettings.dll", EntryPoint="Sett_GetErrorCode")]
		private static extern bool Sett_GetErrorCode(ulong hRemConn, ref uint dwErrorCode);

		[DllImport("RemoteSettings.dll", EntryPoint="Sett_GetErrorInfo")]
		private static extern bool Sett_GetErrorInfo(ulong hRemConn, ref IntPtr errorInfo);

		[DllImport("RemoteSettings.dll", EntryPoint="Sett_Export")]
		private static extern bool Sett_Export(ulong hRemConn, string smPath, int flag);

		[DllImport("RemoteSettings.dll", EntryPoint="Sett_Import")]
		private static extern bool Sett_Import(ulong hRemConn, string smPath, int flag);

		public void Init()
		{
			// If Sett_Init returns false, m_Started stays false, so Shutdown skips Sett_Shutdown
			// and the next Connect calls Init again.
			this.m_Started = ARemoteSettings.Sett_Init("PowerShell");
		}

		public void Shutdown()
		{
			if (this.m_Started)
			{
				ARemoteSettings.Sett_Shutdown();
				this.m_Started = false;
			}
		}

		public bool Connect(string username, string password, string server)
		{
			if (!this.m_Started)
			{
				this.Init();
			}
			uint errorCode = 0u;
			// The native call returns zero on failure and reports the reason through errorCode,
			// which is then turned into a console message.
			this.m_handle = ARemoteSettings.Sett_Connect(username, password, server, ref errorCode);
			if (this.m_handle == 0UL)
			{
				// Only codes 1 and 2 get their own messages. Any other value, including an
				// untouched 0, is printed as an internal error.
				if (errorCode == 1u)
				{
					Console.WriteLine("Failed to Connect");
				}
				else if (errorCode == 2u)
				{
					Console.WriteLine("Invalid Credentials");
				}
				else
				{
					Console.WriteLine("Internal Error");
				}
			}
			return this.m_handle != 0UL;
		}

		public bool Disconnect()
		{
			if (this.m_handle == 0UL)
			{
				return false;
			}
			return ARemoteSettings.Sett_Disconnect(this.m_handle);
		}

		public string GetLastError()
		{
			uint errorCode = 0u;
			// If the code can't be read, an empty string comes back, and the cmdlets then write no
			// verbose message.
			if (!ARemoteSettings.Sett_GetErrorCode(this.m_handle, ref errorCode))
			{
				return string.Empty;
			}
			string message = string.Concat("Error: ", errorCode, " - ");
			IntPtr info = IntPtr.Zero;
			// The native side fills the text pointer. If this call fails, only the prefix is
			// returned, for example "Error: 5 - " for code 5.
			if (!ARemoteSettings.Sett_GetErrorInfo(this.m_handle, ref info))
			{
				return message;
			}
			message = string.Concat(message, Marshal.PtrToStringAnsi(info));
			// The text is copied into a managed string before the native buffer is released.
			ARemoteSettings.Sett_FreeMem(info);
			return message;
		}

		public abstract bool Export(string username, string password, string server, string filePath, out string error);

		public bool Extern_Export(string smPath, int flag)
		{
			// The short-circuit keeps a zero handle away from the native call. Without a
			// connection, this prints the last error and returns false.
			if (this.m_handle != 0UL && ARemoteSettings.Sett_Export(this.m_handle, smPath, flag))
			{
				return true;
			}
			Console.WriteLine(this.GetLastError());
			return false;
		}

		public bool Extern_Import(string smPath, int flag)
		{
			if (this.m_handle != 0UL && ARemoteSettings.Sett_Import(this.m_handle, smPath, flag))
			{
				return true;
			}
			Console.WriteLine(this.GetLastError());
			return false;
		}

		public abstract bool Import(string username, string password, string server, string filePath, out string error);
	}
}
