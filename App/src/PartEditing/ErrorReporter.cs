/*
 * Reports exceptions to Raygun through one shared static RaygunClient, tagging each report with an
 * identifier and user details held in static fields. Initialize must run first; until then both
 * send methods return without reporting. SetIdentifier and SetUserInfo may be called at any point,
 * and each report uses the values current when it is built.
 */
using Mindscape.Raygun4Net;
using System.Collections;
using System.Collections.Generic;

namespace PartEditing
{
    internal static class ErrorReporter
    {
        /// <summary>
        /// The empty-string defaults mean a report sent before SetUserInfo carries blank user
        /// fields.
        /// </summary>
        static RaygunClient client = null;
        static string identifier = "";
        static string uuid = "";
        static string namePart1 = "";
        static string namePart2 = "";
        static string namePart3 = "";
        static string email = "";
        public static void Initialize(string apiKey)
        {
            client = new RaygunClient(apiKey);
        }
        public static void SetIdentifier(string value)
        {
            identifier = value;
        }
        public static void SetUserInfo(string userUuid, string firstPart, string secondPart, string thirdPart, string userEmail)
        {
            uuid = userUuid;
            namePart1 = firstPart;
            namePart2 = secondPart;
            namePart3 = thirdPart;
            email = userEmail;
        }
        public static void ReportException(System.Exception exception)
        {
            if (client == null)
            {
                return;
            }
            var msg = new Mindscape.Raygun4Net.Messages.RaygunIdentifierMessage(identifier);
            msg.Email = email;
            // The three name parts are joined with " | " even when empty, giving " |  | " for
            // all-empty parts.
            msg.FullName = namePart1 + " | " + namePart2 + " | " + namePart3;
            msg.UUID = uuid;
            // ReportException always sends synchronously, with no tags or custom data.
            client.Send(exception, null, null, msg);
        }
        public static void SendException(System.Exception exception, IList<string> tags, IDictionary customData, bool inBackground = false)
        {
            if (client == null)
            {
                return;
            }
            var msg = new Mindscape.Raygun4Net.Messages.RaygunIdentifierMessage(identifier);
            msg.Email = email;
            msg.FullName = namePart1 + " | " + namePart2 + " | " + namePart3;
            msg.UUID = uuid;
            // SendInBackground hands the send off instead of blocking the caller until it
            // completes.
            if (inBackground)
            {
                client.SendInBackground(exception, tags, customData, msg);
            }
            else { client.Send(exception, tags, customData, msg); }
        }
    }
}
