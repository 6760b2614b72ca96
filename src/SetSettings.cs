/*
 * Defines the Set-Settings cmdlet, which imports settings from a local file into a remote server.
 * For each record it defaults the server to localhost, resolves the path against PowerShell's
 * current location, checks that the file exists, and only then runs CRemoteSettings.Import.
 */
using System;
using System.IO;
using System.Management.Automation;

namespace PSInterface
{
	[Cmdlet("Set", "Settings")]
	public class SetSettings : PSCmdlet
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
		/// Optional. When it is omitted, ProcessRecord uses localhost.
		/// </summary>
		[Parameter(Mandatory=false, Position=2, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true, HelpMessage="Remote Agent Server")]
		[Alias("Remote Servers Server")]
		public string Server
		{
			get;
			set;
		}

		[Parameter(Mandatory=true, Position=3, ValueFromPipeline=true, ValueFromPipelineByPropertyName=true, HelpMessage="Location to save XML At")]
		[Alias("Local XML Path")]
		public string FilePath
		{
			get;
			set;
		}

		public SetSettings()
		{
		}

		protected override void ProcessRecord()
		{
			Console.WriteLine("Importing Settings...");
			CRemoteSettings cRemoteSetting = new CRemoteSettings();
			string error = string.Empty;
			if (this.Server == null)
			{
				this.Server = "localhost";
			}
			// A relative FilePath is taken from PowerShell's current location.
			string filePath = this.GetUnresolvedProviderPathFromPSPath(this.FilePath);
			// A missing file is reported on the console and no connection is tried. Import itself
			// rejects only null or empty paths.
			if (!File.Exists(filePath))
			{
				Console.WriteLine(string.Concat(this.FilePath, " does not exist."));
			}
			else if (!cRemoteSetting.Import(this.Username, this.Password, this.Server, filePath, out error))
			{
				// error is empty when the connect failed, since Connect already printed the
				// reason. In that case nothing more is written.
				if (!string.IsNullOrEmpty(error))
				{
					this.WriteVerbose(error);
				}
			}
			else
			{
				// Reports FilePath as the user typed it, not the resolved path.
				Console.WriteLine(string.Concat("Settings Import Successful, From: ", this.FilePath));
			}
			base.ProcessRecord();
		}
	}
}
