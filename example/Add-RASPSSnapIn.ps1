# Does the host's part of Windows PowerShell's Add-PSSnapin, which PowerShell 7 lacks: loads the built
# PSInterface.dll, creates RASPSSnapIn, registers its cmdlets in a new session and runs the command
# text given there, showing its output, verbose and error records.
param(
	[Parameter(Mandatory=$true)][string]$Command,
	[string]$Path = "$PSScriptRoot/../src/bin/Debug/net10.0/PSInterface.dll"
)

Add-Type -Path $Path
$snapIn = [PSInterface.RASPSSnapIn]::new()
"Name: $($snapIn.Name)"
"Vendor: $($snapIn.Vendor)"
"Description: $($snapIn.Description)"
$state = [System.Management.Automation.Runspaces.InitialSessionState]::CreateDefault2()
foreach ($cmdlet in $snapIn.Cmdlets)
{
	$state.Commands.Add([System.Management.Automation.Runspaces.SessionStateCmdletEntry]::new($cmdlet.Name, $cmdlet.ImplementingType, $cmdlet.HelpFileName))
}
$shell = [PowerShell]::Create($state)
$shell.AddScript($Command).Invoke()
$shell.Streams.Verbose | ForEach-Object { "VERBOSE: $_" }
$shell.Streams.Error | ForEach-Object { "ERROR: $_" }
$shell.Dispose()
