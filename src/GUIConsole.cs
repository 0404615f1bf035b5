using UnityEngine;

static class LogTypeExtension
{
	/// <summary>
	/// Assert, Error and Exception share the Error filter so one toggle covers all three; any other
	/// type maps to All.
	/// </summary>
	internal static GUIConsole.LogFilter GetFilter(this LogType self)
	{
		switch (self)
		{
			case LogType.Assert: return GUIConsole.LogFilter.Error;
			case LogType.Error: return GUIConsole.LogFilter.Error;
			case LogType.Exception: return GUIConsole.LogFilter.Error;
			case LogType.Log: return GUIConsole.LogFilter.Log;
			case LogType.Warning: return GUIConsole.LogFilter.Warning;
		}
		return GUIConsole.LogFilter.All;		
	}
}

static class LogFilterExtension
{
	internal static Color GetContentColor(this GUIConsole.LogFilter self)
	{
		switch (self)
		{
			case GUIConsole.LogFilter.Log: return Color.white;
			case GUIConsole.LogFilter.Warning: return Color.yellow;
			case GUIConsole.LogFilter.Error: return Color.red;
		}
		// All and any unlisted filter draw white.
		return Color.white;
	}
}
