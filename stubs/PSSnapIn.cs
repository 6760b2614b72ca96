// Stand-in for Windows PowerShell 5.1's snap-in API, which PowerShell 7 dropped: only the members
// that RASPSSnapIn uses, so it compiles and a host (example/Add-RASPSSnapIn.ps1) can read it.
using System;
using System.Collections.ObjectModel;
using System.Management.Automation.Runspaces;

namespace System.Management.Automation
{
	public abstract class CustomPSSnapIn
	{
		public abstract string Name { get; }

		public abstract string Vendor { get; }

		public abstract string Description { get; }

		public virtual Collection<CmdletConfigurationEntry> Cmdlets
		{
			get
			{
				return null;
			}
		}

		public virtual Collection<ProviderConfigurationEntry> Providers
		{
			get
			{
				return null;
			}
		}

		public virtual Collection<TypeConfigurationEntry> Types
		{
			get
			{
				return null;
			}
		}

		public virtual Collection<FormatConfigurationEntry> Formats
		{
			get
			{
				return null;
			}
		}
	}
}

namespace System.Management.Automation.Runspaces
{
	public class CmdletConfigurationEntry
	{
		/// <summary>
		/// This stub accepts any name, even null or blank, while Windows PowerShell's entry
		/// constructor throws on a null or empty name.
		/// </summary>
		public CmdletConfigurationEntry(string name, Type implementingType, string helpFileName)
		{
			this.Name = name;
			this.ImplementingType = implementingType;
			this.HelpFileName = helpFileName;
		}

		public string Name { get; }

		public Type ImplementingType { get; }

		public string HelpFileName { get; }
	}

	public class ProviderConfigurationEntry
	{
	}

	public class TypeConfigurationEntry
	{
	}

	public class FormatConfigurationEntry
	{
	}
}
