/*
 * Static helpers for level-filtered logging, Euler angle normalisation, scrollbar callbacks, and
 * build flags read from AMConfigsParser's build params.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Template
{
	public static class Utils
	{
		//Выводимый уровень сообщения об ошибке в  System.Debug.
		private static int DebugLevel = ImportantEvent;

		/// <summary>
		/// Lower numbers are more severe, and a message prints when DebugLevel is at least its
		/// level, so with DebugLevel 16 a LogEvent (17) is dropped.
		/// </summary>
		public const int LogEvent       = 17;
		public const int ImportantEvent = 16;
		public const int PanelWarning   = 15;
		public const int CriticalError  =  0;

		//Отладочное сообщение
		public static void PrintSimpleMessage(string message, int level = CriticalError)
		{
			if (DebugLevel >= level) Debug.Log("log(" + level + "): " + message);
		}

		public static float NormalEuler(float value)
		{
			// Maps 0..360 to -180..180, e.g. 270 becomes -90 and 180 becomes -180; only one 360 is
			// subtracted, so 600 gives 240.
			if (value >= 180) value -= 360;
			return value;
		}

		//Предупреждающие сообщения (важные, но необязательные)
		public static void PrintWarningMessage(string message, int level = CriticalError)
		{
			if (DebugLevel >= level) Debug.LogWarning("LogWarning(" + level + "): " + message);
		}

		//Сообщения об ошибках
		public static void PrintErrorMessage(string message)
		{
			Debug.LogError(message);
		}

		public static void TouchScroll(Scrollbar Scroll, float value)
		{
			// Fires the scrollbar's change listeners with value without setting the scrollbar's
			// own value.
			Scroll.onValueChanged.Invoke(value);
		}


	
		public static bool IsUnlock {
			get 
			{
				CheckBuildParams();
				return AMConfigsParser.AMParseJsonConfig.GetAMBuildParams().unlock;
			}
		}

		public static bool HasBanner {
			get 
			{
				CheckBuildParams();
				return AMConfigsParser.AMParseJsonConfig.GetAMBuildParams().hasBanner;
			}
		}

		public static string Payment {
			get 
			{
				CheckBuildParams();
				return AMConfigsParser.AMParseJsonConfig.GetAMBuildParams().payment;
			}
		}

		public static bool IsPro {
			get 
			{
				// Case-insensitive, so "Pro" or "PRO" also count.
				return string.Equals(Payment, "pro", System.StringComparison.OrdinalIgnoreCase);
			}
		}

		public static string Bundle {
			get 
			{
				CheckBuildParams();
				return AMConfigsParser.AMParseJsonConfig.GetAMBuildParams().bundle;
			}
		}

		public static string Platform {
			get 
			{
				CheckBuildParams();
				return AMConfigsParser.AMParseJsonConfig.GetAMBuildParams().platform;
			}
		}

		private static void CheckBuildParams()
		{
		}
	}
}
