/*
 * Sends log messages to the debug panel when one exists and drops them otherwise; errors go to the
 * same panel output as plain logs.
 */
using System;
using UnityEngine;

namespace M3Creator {
	public class DebugConsole {
		public static void Log(object message) {
			if (DebugPanel.Instance) {
				DebugPanel.Instance.LogToPanel(message.ToString());
			}
		}

		public static void LogError(object message) {
			if (DebugPanel.Instance) {
				DebugPanel.Instance.LogToPanel(message.ToString());
			}
		}

		public static void LogFormat(String format, params object[] args) {
			if (DebugPanel.Instance) {
				// Formatting runs only when arguments are given, so a format string with braces
				// but no arguments is shown as written.
				DebugPanel.Instance.LogToPanel(args != null && args.Length > 0 ? String.Format(format, args) : format);
			}
		}
	}
}
