using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On-screen log for debugging: collects every log message from the start and, while shown, draws
/// the newest ones that fit in a box centred on the screen, each in its filter's colour.
/// </summary>
public class GUIConsole : MonoBehaviour
{
	public enum LogFilter
	{
		All,
		Log,
		Warning,
		Error,
	}

	/// <summary>
	/// One collected message and the filter its log type maps to.
	/// </summary>
	private struct LogData
	{
		public string message;
		public LogFilter filter;
	}

	/// <summary>
	/// Size of the console box.
	/// </summary>
	public Vector2 _consoleSize = new Vector2(400, 300);

	/// <summary>
	/// Only messages of this filter are drawn; All draws every message.
	/// </summary>
	[SerializeField]
	private LogFilter _filter = LogFilter.All;

	/// <summary>
	/// The oldest message is dropped once this many are kept.
	/// </summary>
	private const int MaxLogs = 100;

	private const float LineHeight = 20;

	private List<LogData> _logs;

	public bool isShow { get; private set; }

	private void Awake()
	{
		// Made here, not in the field, so a copy of this object keeps a list of its own.
		_logs = new List<LogData>();
		Application.logMessageReceived += OnLogMessage;
	}

	private void OnDestroy()
	{
		Application.logMessageReceived -= OnLogMessage;
	}

	public void Show()
	{
		isShow = true;
	}

	public void Hide()
	{
		isShow = false;
	}

	private void OnLogMessage(string condition, string stackTrace, LogType type)
	{
		LogData log = new LogData();
		log.message = condition;
		log.filter = type.GetFilter();
		_logs.Add(log);
		if (_logs.Count > MaxLogs)
		{
			_logs.RemoveAt(0);
		}
	}

	/// <summary>
	/// The first line holds the title and the close button; the messages below run oldest to
	/// newest, so the newest is at the bottom.
	/// </summary>
	private void OnGUI()
	{
		if (!isShow)
		{
			return;
		}
		Rect area = new Rect((Screen.width - _consoleSize.x) / 2, (Screen.height - _consoleSize.y) / 2, _consoleSize.x, _consoleSize.y);
		GUI.Box(area, "Console");
		if (GUI.Button(new Rect(area.x + area.width - 80, area.y, 80, LineHeight), "Close"))
		{
			Hide();
			return;
		}

		List<LogData> shown = new List<LogData>();
		foreach (LogData log in _logs)
		{
			if (_filter == LogFilter.All || log.filter == _filter)
			{
				shown.Add(log);
			}
		}
		int lines = (int)((area.height - LineHeight) / LineHeight);
		int first = shown.Count - lines;
		if (first < 0)
		{
			first = 0;
		}

		Color color = GUI.contentColor;
		for (int i = first; i < shown.Count; i++)
		{
			GUI.contentColor = shown[i].filter.GetContentColor();
			GUI.Label(new Rect(area.x + 5, area.y + LineHeight * (i - first + 1), area.width - 10, LineHeight), shown[i].message);
		}
		GUI.contentColor = color;
	}
}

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
