using System;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Reflection;
using Xunit;

namespace PSInterface.Tests
{
	/// <summary>
	/// Runs the cmdlets in a session made from RASPSSnapIn's Cmdlets, as a snap-in host does, against
	/// the stand-in agent that agent.runsettings sets up. The cmdlets print to the console, which is
	/// process-wide, so these tests stay in one class and never run in parallel.
	/// </summary>
	public class SettingsTests : IDisposable
	{
		private const string AgentDocument = "<Agent><Farm Name=\"North\"/></Agent>";

		private readonly string agentFile = Path.GetFullPath(Environment.GetEnvironmentVariable("REMOTE_AGENT_SETTINGS"));

		private readonly string folder = Directory.CreateTempSubdirectory().FullName;

		public SettingsTests()
		{
			File.WriteAllText(this.agentFile, AgentDocument);
		}

		public void Dispose()
		{
			Directory.Delete(this.folder, true);
		}

		/// <summary>
		/// Returns the lines that the command printed, and its verbose messages.
		/// </summary>
		private string[] Run(string command, out string[] verbose)
		{
			InitialSessionState state = InitialSessionState.CreateDefault2();
			foreach (CmdletConfigurationEntry entry in new RASPSSnapIn().Cmdlets)
			{
				state.Commands.Add(new SessionStateCmdletEntry(entry.Name, entry.ImplementingType, entry.HelpFileName));
			}
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				using (PowerShell shell = PowerShell.Create(state))
				{
					shell.AddScript(command).Invoke();
					verbose = shell.Streams.Verbose.Select(record => record.Message).ToArray();
				}
			}
			finally
			{
				Console.SetOut(console);
			}
			return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
		}

		[Fact]
		public void GetSettingsExportsTheAgentSettings()
		{
			// A relative path is taken from PowerShell's location, not the process's working folder.
			string[] printed = this.Run("$ExecutionContext.SessionState.Path.SetLocation('" + this.folder + "'); Get-Settings -Username admin -Password secret -FilePath out.xml", out _);
			Assert.Equal(new[] { "Exporting Settings...", "Settings Exported at out.xml" }, printed);
			Assert.Equal(AgentDocument, File.ReadAllText(Path.Combine(this.folder, "out.xml")));
			// The snap-in registers each cmdlet under the name of its Cmdlet attribute.
			foreach (CmdletConfigurationEntry entry in new RASPSSnapIn().Cmdlets)
			{
				CmdletAttribute attribute = entry.ImplementingType.GetCustomAttribute<CmdletAttribute>();
				Assert.Equal(attribute.VerbName + "-" + attribute.NounName, entry.Name);
			}
		}

		[Fact]
		public void SetSettingsImportsTheFile()
		{
			string farmFile = Path.Combine(this.folder, "farm.xml");
			File.WriteAllText(farmFile, "<Settings><Farm Name=\"South\"/></Settings>");
			string[] printed = this.Run("$ExecutionContext.SessionState.Path.SetLocation('" + this.folder + "'); Set-Settings -Username admin -Password secret -FilePath farm.xml", out _);
			Assert.Equal(new[] { "Importing Settings...", "Settings Import Successful, From: farm.xml" }, printed);
			Assert.Equal(File.ReadAllText(farmFile), File.ReadAllText(this.agentFile));
		}

		[Fact]
		public void RefusedLoginsAreReported()
		{
			string outFile = Path.Combine(this.folder, "out.xml");
			Assert.Equal(new[] { "Exporting Settings...", "Invalid Credentials" }, this.Run("Get-Settings admin wrong -FilePath '" + outFile + "'", out _));
			Assert.Equal(new[] { "Exporting Settings...", "Failed to Connect" }, this.Run("Get-Settings admin secret agent.invalid '" + outFile + "'", out _));
			Assert.False(File.Exists(outFile));
		}

		[Fact]
		public void FileFailuresAreReported()
		{
			string missing = Path.Combine(this.folder, "missing.xml");
			string notXml = Path.Combine(this.folder, "notes.txt");
			string unwritable = Path.Combine(missing, "out.xml");
			File.WriteAllText(notXml, "not <xml");
			string[] verbose;
			Assert.Equal(new[] { "Importing Settings...", missing + " does not exist." }, this.Run("Set-Settings admin secret -FilePath '" + missing + "'", out verbose));
			string error = "Error: 7 - " + notXml + " is not an XML document";
			Assert.Equal(new[] { "Importing Settings...", error }, this.Run("Set-Settings admin secret -FilePath '" + notXml + "' -Verbose", out verbose));
			Assert.Equal(new[] { error }, verbose);
			Assert.Equal(AgentDocument, File.ReadAllText(this.agentFile));
			error = "Error: 6 - Could not write " + unwritable;
			Assert.Equal(new[] { "Exporting Settings...", error }, this.Run("Get-Settings admin secret -FilePath '" + unwritable + "' -Verbose", out verbose));
			Assert.Equal(new[] { error }, verbose);
			// An empty path fails before any login, with no error to tell.
			Assert.False(new CRemoteSettings().Export("admin", "secret", "localhost", string.Empty, out error));
			Assert.Empty(error);
		}
	}
}
