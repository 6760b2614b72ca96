/*
 * Runs each export or import as one complete session: check the path, connect, transfer with
 * SettingsFlags.All, capture the error text on failure, then disconnect and shut the library down.
 */
namespace PSInterface
{
	public class CRemoteSettings : ARemoteSettings
	{
		public CRemoteSettings()
		{
		}

		public override bool Export(string username, string password, string server, string filePath, out string error)
		{
			error = string.Empty;
			// An empty path returns false before any connection is made, and error stays empty.
			if (string.IsNullOrEmpty(filePath))
			{
				return false;
			}
			if (!this.Connect(username, password, server))
			{
				// The library that Connect may have started is still shut down. error stays empty,
				// because Connect prints its own failure reason.
				this.Shutdown();
				return false;
			}
			bool exported = this.Extern_Export(filePath, (int)SettingsFlags.All);
			if (!exported)
			{
				// GetLastError is read while the connection is still open.
				error = this.GetLastError();
			}
			this.Disconnect();
			this.Shutdown();
			return exported;
		}

		public override bool Import(string username, string password, string server, string filePath, out string error)
		{
			error = string.Empty;
			if (string.IsNullOrEmpty(filePath))
			{
				return false;
			}
			if (!this.Connect(username, password, server))
			{
				this.Shutdown();
				return false;
			}
			bool imported = this.Extern_Import(filePath, (int)SettingsFlags.All);
			if (!imported)
			{
				error = this.GetLastError();
			}
			this.Disconnect();
			this.Shutdown();
			return imported;
		}
	}
}
