/*
 * Defines the Get-Settings cmdlet, which exports remote settings to a local file. For each input
 * record it defaults the server, resolves the path against PowerShell's current location, and runs
 * CRemoteSettings.Export. Success goes to the console, and failure text goes only to the verbose
 * stream.
 */
using System;
using System.Management.Automation;

namespace PSInterface
{
	[Cmdlet("Get", "Settings")]
	public class GetSettings : PSCmdlet
	{
		[Parameter(Mandatory=true, Position=0, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true, HelpMessage="Remote Agent Username")]
		[Alias("Remote Servers Username")]
		public string Username
		{
			get;
			set;
		}

		[Parameter(Mandatory=true, Position=1, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true, HelpMessage="Remote Agent Password")]
		[Alias("Remote Servers Password")]
		public string Password
		{
			get;
			set;
		}

		/// <summary>
		/// Optional. ProcessRecord replaces null with localhost.
		/// </summary>
		[Parameter(Mandatory=false, Position=2, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true, HelpMessage="Remote Agent Server")]
		[Alias("Remote Servers Server")]
		public string Server
		{
			get;
			set;
		}

		[Parameter(Mandatory=true, Position=3, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true, HelpMessage="Location where to save setting")]
		[Alias("Local XML Path")]
		public string FilePath
		{
			get;
			set;
		}

		public GetSettings()
		{
		}

		protected override void ProcessRecord()
		{
			Console.WriteLine("Exporting Settings...");
			// A new wrapper is created per record, so each record opens and closes its own native
			// session.
			CRemoteSettings cRemoteSetting = new CRemoteSettings();
			string error = string.Empty;
			if (this.Server == null)
			{
				this.Server = "localhost";
			}
			// A relative FilePath is taken from PowerShell's current location.
			string filePath = this.GetUnresolvedProviderPathFromPSPath(this.FilePath);
			if (!cRemoteSetting.Export(this.Username, this.Password, this.Server, filePath, out error))
			{
				// error is empty for a rejected path or a failed connect, and then nothing extra
				// is written. Verbose output shows only when verbose output is enabled.
				if (!string.IsNullOrEmpty(error))
				{
					this.WriteVerbose(error);
				}
			}
			else
			{
				// The message shows FilePath as typed, not the resolved path that Export received.
				Console.WriteLine(string.Concat("Settings Exported at ", this.FilePath));
			}
			base.ProcessRecord();
		}
	}
}
