/*
 * Adapts the native licensor to the license interface: the first CheckLicense call starts the
 * licensor, tries to check out the advanced nesting feature and caches the outcome, so later calls
 * never reach native code again. Most other members return fixed values or do nothing.
 */
using System;
using CnsPartRotation;
using Comparers;
using DxfConversion;
using Resources;

namespace App.Nesting
{
	internal sealed class NestingLicense : ILicense
	{
		public bool CheckLicense()
		{
			if (!licensed.HasValue)
			{
				int result = 0;
				// User messages are enabled with language id 1033 only around startup and
				// checkout, and are switched off again at the end of the block.
				result = LicensorNative.SELicensorEnableUserMessages(true, 1033);
				result = LicensorNative.SELicensorStartUp();
				// The licensor reports success as zero, for startup and checkout alike.
				if (result == 0)
				{
					result = LicensorNative.SELicensorCheckout("se2dnestingadv");
					if (result == 0)
					{
						licenseLevel = LicenseLevel.Advanced;
						licensed = new bool?(true);
						int daysLeft;
						bool expiryFlag;
						result = LicensorNative.SELicensorGetDaysUntilExpiration("se2dnestingadv", out daysLeft, out expiryFlag);
					}
					else
					{
						// A refused checkout launches the licensor's own executable and caches
						// false, so this launch happens at most once per instance.
						LicensorNative.SELicensorStartLicenseExecutable();
						licensed = new bool?(false);
					}
				}
				else
				{
					licensed = new bool?(false);
				}
				result = LicensorNative.SELicensorEnableUserMessages(false, 1033);
			}
			// Every branch above assigns licensed, so Value is set here.
			return licensed.Value;
		}

		public NestingLicense()
		{
		}

		public bool TryGetMessages(out string[] messages)
		{
			messages = new string[0];
			return true;
		}

		public LicenseLevel GetLicenseLevel()
		{
			return this.licenseLevel;
		}

		public string GetLicensee()
		{
			return "N/A";
		}

		public TimeSpan GetEvaluationPeriod()
		{
			return TimeSpan.FromDays(50.0);
		}

		public string GetRegistrationId()
		{
			return "N/A";
		}

		public bool IsEvaluation()
		{
			return this.isEvaluation;
		}

		public bool IsExpired()
		{
			return false;
		}

		public void ApplyJob(NestingSettings settings)
		{
		}

		public bool RequiresSerial()
		{
			return false;
		}

		public void Reset()
		{
		}

		public void Release()
		{
		}

		/// <summary>
		/// The licensor has no entry point that gives the seat back, so deactivation is refused
		/// and no code is returned.
		/// </summary>
		public bool Deactivate(out string[] codes)
		{
			codes = new string[0];
			return false;
		}

		/// <summary>
		/// Renewal is done in the licensor's own executable, as after a failed checkout.
		/// </summary>
		public void RenewSubscription()
		{
			LicensorNative.SELicensorStartLicenseExecutable();
		}

		private LicenseLevel licenseLevel;

		private bool isEvaluation;

		private bool? licensed;
	}
}
