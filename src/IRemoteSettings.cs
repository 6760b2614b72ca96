/*
 * Lifecycle contract implemented by ARemoteSettings. Export and import are not part of it.
 */
namespace PSInterface
{
	internal interface IRemoteSettings
	{
		bool Connect(string username, string password, string server);

		bool Disconnect();

		string GetLastError();

		void Init();

		void Shutdown();
	}
}
