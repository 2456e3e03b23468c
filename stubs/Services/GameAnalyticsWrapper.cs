// Stand-in for the analytics SDK (GameAnalyticsSDK.Wrapper.GA_Wrapper and the GA* enums): it sends nothing and keeps every event it is given.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
	// The game passes these on without naming a value.
	public enum GAErrorSeverity { }

	public enum GAProgressionStatus { }

	public enum GAResourceFlowType { }
}

namespace GameAnalyticsSDK.Wrapper
{
	/// <summary>An event the SDK was given: the call's name (Kind) and its arguments in order.</summary>
	public class GAEvent
	{
		public string Kind;
		public object[] Args;

		public GAEvent(string kind, params object[] args)
		{
			Kind = kind;
			Args = args;
		}

		public override string ToString()
		{
			return Kind + "(" + string.Join(", ", System.Array.ConvertAll(Args, a => a == null ? "null" : a.ToString())) + ")";
		}
	}

	/// <summary>
	/// The SDK's entry points. Each call is kept in Events (Kind = the method's name, e.g.
	/// "AddDesignEvent"; Args = its arguments as given, nulls included).
	/// </summary>
	public static class GA_Wrapper
	{
		private static readonly List<GAEvent> events = new List<GAEvent>();

		public static List<GAEvent> Events
		{
			get { return new List<GAEvent>(events); }
		}

		public static void ClearEvents()
		{
			events.Clear();
		}

		public static void AddBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
		{
			events.Add(new GAEvent("AddBusinessEvent", currency, amount, itemType, itemId, cartType));
		}

		public static void AddBusinessEventWithReceipt(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string store, string signature)
		{
			events.Add(new GAEvent("AddBusinessEventWithReceipt", currency, amount, itemType, itemId, cartType, receipt, store, signature));
		}

		public static void AddDesignEvent(string eventName)
		{
			events.Add(new GAEvent("AddDesignEvent", eventName));
		}

		public static void AddDesignEvent(string eventName, float value)
		{
			events.Add(new GAEvent("AddDesignEvent", eventName, value));
		}

		public static void AddErrorEvent(GAErrorSeverity severity, string message)
		{
			events.Add(new GAEvent("AddErrorEvent", severity, message));
		}

		public static void AddProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
		{
			events.Add(new GAEvent("AddProgressionEvent", progressionStatus, progression01, progression02, progression03));
		}

		public static void AddProgressionEventWithScore(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
		{
			events.Add(new GAEvent("AddProgressionEventWithScore", progressionStatus, progression01, progression02, progression03, score));
		}

		public static void AddResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			events.Add(new GAEvent("AddResourceEvent", flowType, currency, amount, itemType, itemId));
		}
	}
}
