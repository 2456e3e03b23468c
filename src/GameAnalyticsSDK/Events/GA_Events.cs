using System;
using UnityEngine;


namespace GameAnalyticsSDK.Events
{
    /// <summary>
    /// Purchase events, with or without a store receipt.
    /// </summary>
    public static class GA_Business
    {

        /// <summary>
        /// Adds a new event with Google Play verification
        /// </summary>
        /// <param name="cartType">A string describing from where the purchase was made. 
        /// You can use GAConstant.Cart_Type() for safe input (For example Cart_Type.Shop).
        /// </param>
        public static void NewEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            // The store name is always "google_play". The receipt and signature are passed on
            // unchanged.
            GameAnalyticsSDK.Wrapper.GA_Wrapper.AddBusinessEventWithReceipt(currency, amount, itemType, itemId, cartType, receipt, "google_play", signature);
        }
        /// <summary>
        /// Adds a "business" event to the events queue. 
        /// This type of event is used to track item purchases.
        /// </summary>
        /// <param name="cartType">A string describing from where the purchase was made. 
        /// You can use GAConstant.Cart_Type() for safe input (For example Cart_Type.Shop).
        /// </param>
        public static void NewEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            // No receipt is sent, so this event carries nothing for the SDK to verify.
            GameAnalyticsSDK.Wrapper.GA_Wrapper.AddBusinessEvent(currency, amount, itemType, itemId, cartType);
        }
    }
}


namespace GameAnalyticsSDK.Events
{

    /// <summary>
    /// Design events, with or without a numeric value.
    /// </summary>
    public static class GA_Design
    {
        /// <summary>
        /// Adds a new design event with custom value.
        /// </summary>
        /// <param name="eventName">Sets the eventId for the event. Use ":" for subcategories</param>
        /// <param name="eventValue">The value to be sent with the design event.</param>
        public static void NewEvent(string eventName, float eventValue)
        {
            // Both overloads meet in CreateNewEvent, where a null value, not zero, marks "no
            // value".
            CreateNewEvent(eventName, eventValue);
        }

        /// <summary>
        /// Adds a new design event without a custom value.
        /// </summary>
        /// <param name="eventName">Sets the eventId for the event. Use ":" for subcategories</param>
        public static void NewEvent(string eventName)
        {
            CreateNewEvent(eventName, null);
        }

        /// <summary>
        /// A value of 0 is still sent with the event; only null selects the value-less SDK call.
        /// </summary>
        private static void CreateNewEvent(string eventName, float? eventValue)
        {
            if (eventValue.HasValue)
            {
                GameAnalyticsSDK.Wrapper.GA_Wrapper.AddDesignEvent(eventName, eventValue.Value);
            }
            else
            {
                GameAnalyticsSDK.Wrapper.GA_Wrapper.AddDesignEvent(eventName);
            }
        }
    }

}
namespace GameAnalyticsSDK.Events
{

    /// <summary>
    /// Error events go straight to the SDK with the given severity and message.
    /// </summary>
    public static class GA_Error
    {
        /// <summary>
        /// Adds a new error event. This event is used for debugging your game and would normally not be used on live builds. 
        /// </summary>
        /// <param name="severity">Defines the severity for the error event</param>
        /// <param name="message">A String describing the error, which could not be described using Severity</param>
        public static void NewEvent(GAErrorSeverity severity, string message)
        {
            CreateNewEvent(severity, message);
        }

        private static void CreateNewEvent(GAErrorSeverity severity, string message)
        {
            GameAnalyticsSDK.Wrapper.GA_Wrapper.AddErrorEvent(severity, message);
            
        }
    }
}
namespace GameAnalyticsSDK.Events
{
    /// <summary>
    /// Progression events with one to three tiers and an optional score. Tiers that are not given
    /// are passed to the SDK as null.
    /// </summary>
    public static class GA_Progression
    {
        /// <summary>
        /// Creates a new event in the queue which is set to this log time.
        /// </summary>
        /// <param name="progressionStatus">The defined progression status</param>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            // The second and third tiers are null and no score is sent.
            CreateEvent(progressionStatus, progression01, null, null, null);
        }

        /// <summary>
        /// Creates a new event in the queue which is set to this log time.
        /// </summary>
        /// <param name="progressionStatus">The defined progression status</param>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            CreateEvent(progressionStatus, progression01, progression02, null, null);
        }

        /// <summary>
        /// Creates a new event in the queue which is set to this log time.
        /// </summary>
        /// <param name="progressionStatus">The defined progression status</param>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            CreateEvent(progressionStatus, progression01, progression02, progression03, null);
        }

        /// <summary>
        /// Creates a new event in the queue which is set to this log time.
        /// </summary>
        /// <param name="progressionStatus">The defined progression status</param>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            // A score of 0 is still sent, since only a null score selects the call without a
            // score.
            CreateEvent(progressionStatus, progression01, null, null, score);
        }

        /// <summary>
        /// Creates a new event in the queue which is set to this log time.
        /// </summary>
        /// <param name="progressionStatus">The defined progression status</param>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
        {
            CreateEvent(progressionStatus, progression01, progression02, null, score);
        }

        /// <summary>
        /// Creates a new event in the queue which is set to this log time.
        /// </summary>
        /// <param name="progressionStatus">The defined progression status</param>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            CreateEvent(progressionStatus, progression01, progression02, progression03, score);
        }

        /// <summary>
        /// All overloads end here. The score is nullable so that "no score" stays distinct from 0.
        /// </summary>
        private static void CreateEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int? score)
        {
            if (score.HasValue)
            {
                GameAnalyticsSDK.Wrapper.GA_Wrapper.AddProgressionEventWithScore(progressionStatus, progression01, progression02, progression03, score.Value);
            }
            else
            {
                GameAnalyticsSDK.Wrapper.GA_Wrapper.AddProgressionEvent(progressionStatus, progression01, progression02, progression03);
            }
        }
    }
}
namespace GameAnalyticsSDK.Events
{
    /// <summary>
    /// Used for reward / ressource events 
    /// </summary>
    public static class GA_Resource
    {
        /// <summary>
        /// Adds a new resource event.
        /// </summary>
        /// <param name="flowType">Use predefined GameAnalyticsSDK.GAResourceFlowType</param>
        public static void NewEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            // Every argument is forwarded unchanged; nothing is checked here.
            GameAnalyticsSDK.Wrapper.GA_Wrapper.AddResourceEvent(flowType, currency,amount, itemType, itemId);
        }
    }
}
