/*
 * Registers a PowerShell snap-in that exposes the two settings cmdlets. The constructor adds
 * Get-Settings and Set-Settings to the cmdlet collection. The overridden properties hand
 * PowerShell that collection, along with provider, type and format collections that stay empty.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace PSInterface
{
	/// <summary>
	/// RunInstaller lets installation tools such as InstallUtil find and register this snap-in.
	/// </summary>
	[RunInstaller(true)]
	public class RASPSSnapIn : CustomPSSnapIn
	{
		private Collection<CmdletConfigurationEntry> cmdlets = new Collection<CmdletConfigurationEntry>();

		private Collection<ProviderConfigurationEntry> providers = new Collection<ProviderConfigurationEntry>();

		private Collection<TypeConfigurationEntry> types = new Collection<TypeConfigurationEntry>();

		private Collection<FormatConfigurationEntry> formats = new Collection<FormatConfigurationEntry>();

		public override Collection<CmdletConfigurationEntry> Cmdlets
		{
			get
			{
				return this.cmdlets;
			}
		}

		public override string Description
		{
			get
			{
				return "This snap-in cmdlet to Configure Northwind Remote Application Server";
			}
		}

		public override Collection<FormatConfigurationEntry> Formats
		{
			get
			{
				return this.formats;
			}
		}

		public override string Name
		{
			get
			{
				return "RASPSSnapIn";
			}
		}

		public override Collection<ProviderConfigurationEntry> Providers
		{
			get
			{
				return this.providers;
			}
		}

		public override Collection<TypeConfigurationEntry> Types
		{
			get
			{
				return this.types;
			}
		}

		public override string Vendor
		{
			get
			{
				return "Northwind Software";
			}
		}

		public RASPSSnapIn()
		{
			// The third argument is null, so neither cmdlet has a help file attached.
			this.cmdlets.Add(new CmdletConfigurationEntry("Get-Settings", typeof(GetSettings), null));
			this.cmdlets.Add(new CmdletConfigurationEntry("Set-Settings", typeof(SetSettings), null));
		}
	}
}
