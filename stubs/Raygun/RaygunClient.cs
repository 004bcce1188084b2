// Stand-in for Mindscape.Raygun4Net (an online error-report service): a plain client that lets the
// program run and sends nothing. Reports are accepted and dropped; no network access is made.
using System;
using System.Collections;
using System.Collections.Generic;
using Mindscape.Raygun4Net.Messages;

namespace Mindscape.Raygun4Net
{
	public class RaygunClient
	{
		public RaygunClient(string apiKey)
		{
		}

		public void Send(Exception exception, IList<string> tags, IDictionary userCustomData, RaygunIdentifierMessage userInfo)
		{
		}

		public void SendInBackground(Exception exception, IList<string> tags, IDictionary userCustomData, RaygunIdentifierMessage userInfo)
		{
		}
	}
}

namespace Mindscape.Raygun4Net.Messages
{
	/// <summary>
	/// The user a report is about.
	/// </summary>
	public class RaygunIdentifierMessage
	{
		public RaygunIdentifierMessage(string user)
		{
		}

		public string Email { get; set; }

		public string FullName { get; set; }

		public string UUID { get; set; }
	}
}
