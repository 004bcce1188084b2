/*
 * Wraps a single Application Insights TelemetryClient so the app can report usage events from
 * anywhere. InitializeContext should run first to set the key, user and session on the shared
 * client. Each tracking method sends events only while enabled and bumps one shared counter.
 * TrackEventOnce sends a name at most once per process, and TrackEventAndFlush attaches the
 * counter and pushes data out at once.
 */
using System;
using System.Collections.Generic;
using Microsoft.ApplicationInsights;

namespace AngleChoices
{
    static class UsageTracker
    {
        static TelemetryClient telemetryClient = new TelemetryClient();

        /// <summary>
        /// Names already sent by TrackEventOnce; entries are never removed, so a repeated name is
        /// skipped for the life of the process.
        /// </summary>
        static Dictionary<string, bool> trackedEvents = new Dictionary<string, bool>();
        /// <summary>
        /// Counts events from all three tracking methods; it is sent only as the EventCount
        /// property. Example: two TrackEvent calls, then TrackEventAndFlush, sends "3".
        /// </summary>
        static int eventCount = 0;
        static bool enabled = true;

        public static void InitializeContext(string instrumentationKey, string accountId, string userId)
        {
            UsageTracker.telemetryClient.Context.InstrumentationKey = instrumentationKey;
            UsageTracker.telemetryClient.Context.User.AccountId = accountId;
            UsageTracker.telemetryClient.Context.User.Id = userId;
            // A fresh GUID on every call, so re-initializing starts a new session.
            UsageTracker.telemetryClient.Context.Session.Id = Guid.NewGuid().ToString();
            telemetryClient.Context.Component.Version = "3.3.9";
        }
        public static void SetUserId(string userId)
        {
            UsageTracker.telemetryClient.Context.User.Id = userId;
        }
        public static void TrackEventOnce(string eventName)
        {
            // When disabled, the name is not recorded either, so it is still sent once tracking is
            // turned back on.
            if (enabled)
            {
                // If EventName exsists in data dictionary "trackedEvents"
                if (trackedEvents.ContainsKey(eventName))
                    return;

                // Add event into data dictionary "trackedEvents"
                trackedEvents.Add(eventName, true);
                eventCount++;

                //Track event in telemetry client "telemetryClient"
                UsageTracker.telemetryClient.TrackEvent(eventName);
            }
        }
        public static void TrackEventAndFlush(string eventName)
        {
            if (UsageTracker.enabled)
            {
                eventCount++;

                Dictionary<string, string> descriptors = new Dictionary<string, string>();

                descriptors.Add("EventCount", eventCount.ToString());

                UsageTracker.telemetryClient.TrackEvent(eventName, descriptors, null);

                UsageTracker.telemetryClient.Flush();
            }
        }

        public static void TrackEvent(string eventName, Dictionary<string, string> properties = null, Dictionary<string, double> metrics = null)
        {
            if (UsageTracker.enabled)
            {
                eventCount++;

                //Track event in telemetry client "telemetryClient"
                UsageTracker.telemetryClient.TrackEvent(eventName, properties, metrics);
            }
        }

        public static void Flush()
        {
            if (UsageTracker.enabled)
            {
                UsageTracker.telemetryClient.Flush();
            }
        }

        /// <summary>
        /// Turning tracking off keeps the counter and the names already sent.
        /// </summary>
        public static void SetEnabled(bool value)
        {
            UsageTracker.enabled = value;
        }
    }
}
