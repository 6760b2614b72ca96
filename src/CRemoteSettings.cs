namespace PSInterface
{
	/// <summary>
	/// Each call connects with the given credentials and passes flag 0 to the native export or
	/// import.
	/// </summary>
	public class CRemoteSettings : ARemoteSettings
	{
		public CRemoteSettings()
		{
		}

		public override bool Export(string username, string password, string server, string filePath, out string error)
		{
			error = string.Empty;
			bool flag = false;
			// An empty path fails before connecting, with error left empty.
			if (string.IsNullOrEmpty(filePath))
			{
				return flag;
			}
			flag = this.Connect(username, password, server);
			if (!flag)
			{
				this.Shutdown();
				return false;
			}
			flag = false;
			int num = 0;
			if (!this.Extern_Export(filePath, num))
			{
				// GetLastError is read while the connection is still open.
				error = this.GetLastError();
				this.Disconnect();
				this.Shutdown();
				return flag;
			}
			this.Disconnect();
			this.Shutdown();
			return !flag;
		}

		public override bool Import(string username, string password, string server, string filePath, out string error)
		{
			error = string.Empty;
			bool flag = false;
			if (string.IsNullOrEmpty(filePath))
			{
				return flag;
			}
			flag = this.Connect(username, password, server);
			if (!flag)
			{
				this.Shutdown();
				return false;
			}
			// flag is true from here, so the failure path returns false and the success path true.
			flag = !flag;
			int num = 0;
			if (!this.Extern_Import(filePath, num))
			{
				error = this.GetLastError();
				this.Disconnect();
				this.Shutdown();
				return flag;
			}
			this.Disconnect();
			this.Shutdown();
			return !flag;
		}
	}
}
