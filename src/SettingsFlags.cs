namespace PSInterface
{
	/// <summary>
	/// Ordinals 0 to 2. The export and import calls pass All.
	/// </summary>
	internal enum SettingsFlags
	{
		All,
		Global,
		Farm
	}
}
