/*
 * Declares two enums in the Analytics namespace: log verbosity levels and the possible outcomes of
 * recording an event.
 */
using UnityEngine;

namespace Analytics
{
	public enum LogLevel
	{
		None                = 0,
		CriticalOnly        = 1,
		Debug               = 2,
		All                 = 3,
	}

	public enum EventRecordStatus
	{
		Failed              = 0,
		Recorded            = 1,
		UniqueCountExceeded = 2,
		ParamsCountExceeded = 3,
		LogCountExceeded    = 4,
		LoggingDelayed      = 5
	}
}
