/*
 * Exposes typed application settings as static properties, grouped into static classes by section.
 * Each getter and setter goes straight to Persister with a section name, a key and a fallback
 * value. Nothing is cached: every read calls Persister again, so a value stored by one setter is
 * seen by the next getter. Some members reshape values: spacing getters turn negative values into
 * zero, two setters store absolute values, and RollYOrigins builds a list from several roll
 * properties. The Ethernet and serial helpers take the section name as an argument, so each named
 * device keeps its own keys.
 */
using System;
using System.Globalization;

using PersistSettings;

namespace Settings
{
	/// <summary>
	/// Language tag under Localization/Language; en-GB is the fallback passed to Persister when
	/// reading.
	/// </summary>
	public static class Localization
	{
		public static string Language
		{
			get {return Persister.GetSettingString("Localization", "Language", "en-GB");}
			set {Persister.StoreSettingString("Localization", "Language", value);}
		}
	}

	/// <summary>
	/// Every field is a string under the ContactDetails section, keyed by its property name, with
	/// an empty fallback. No format is checked on read or write.
	/// </summary>
	public static class ContactDetails
	{
		#region Properties
		//******************************************************************
		public static string Name
		{
			get {return Persister.GetSettingString("ContactDetails", "Name", "");}
			set {Persister.StoreSettingString("ContactDetails", "Name", value);}
		}
		//******************************************************************
		public static string Organisation
		{
			get {return Persister.GetSettingString("ContactDetails", "Organisation", "");}
			set {Persister.StoreSettingString("ContactDetails", "Organisation", value);}
		}
		//******************************************************************
		public static string Address
		{
			get {return Persister.GetSettingString("ContactDetails", "Address", "");}
			set {Persister.StoreSettingString("ContactDetails", "Address", value);}
		}
		//******************************************************************
		public static string City
		{
			get {return Persister.GetSettingString("ContactDetails", "City", "");}
			set {Persister.StoreSettingString("ContactDetails", "City", value);}
		}
		//******************************************************************
		public static string County
		{
			get {return Persister.GetSettingString("ContactDetails", "County", "");}
			set {Persister.StoreSettingString("ContactDetails", "County", value);}
		}
		//******************************************************************
		public static string Postcode
		{
			get {return Persister.GetSettingString("ContactDetails", "Postcode", "");}
			set {Persister.StoreSettingString("ContactDetails", "Postcode", value);}
		}
		//******************************************************************
		public static string Country
		{
			get {return Persister.GetSettingString("ContactDetails", "Country", "");}
			set {Persister.StoreSettingString("ContactDetails", "Country", value);}
		}
		//******************************************************************
		public static string Email
		{
			get {return Persister.GetSettingString("ContactDetails", "Email", "");}
			set {Persister.StoreSettingString("ContactDetails", "Email", value);}
		}
		//******************************************************************
		public static string Telephone
		{
			get {return Persister.GetSettingString("ContactDetails", "Telephone", "");}
			set {Persister.StoreSettingString("ContactDetails", "Telephone", value);}
		}
		//******************************************************************
		public static string Mobile
		{
			get {return Persister.GetSettingString("ContactDetails", "Mobile", "");}
			set {Persister.StoreSettingString("ContactDetails", "Mobile", value);}
		}
		//******************************************************************
		public static string Fax
		{
			get {return Persister.GetSettingString("ContactDetails", "Fax", "");}
			set {Persister.StoreSettingString("ContactDetails", "Fax", value);}
		}
		//******************************************************************
		#endregion
	}

	/// <summary>
	/// Nesting options under the NestSettings section. The key usually matches the property name,
	/// but the four extended spacings use SheetSpacingLeft, SheetSpacingRight, SheetSpacingTop and
	/// SheetSpacingBottom, and GlobalCanMirror uses GlobalMirror. Renaming a property must not
	/// change its key string, or stored values are lost.
	/// </summary>
	public static class NestSettings
	{
		#region Properties
		//******************************************************************
		public static string CNSLogin 
		{
			// Falls back to the literal text None rather than an empty string, and so does
			// CNSAddress.
			get{return Persister.GetSettingString("NestSettings", "CNSLogin", "None");}
			set{Persister.StoreSettingString("NestSettings", "CNSLogin", value);}
		}
		//******************************************************************
		public static bool OnlyCNS 
		{
			get{return Persister.GetSettingBoolean("NestSettings", "OnlyCNS", false) ;}
			set{Persister.StoreSettingBoolean("NestSettings", "OnlyCNS", value);}
		}
		//******************************************************************
		public static string CNSAddress 
		{
			get{return Persister.GetSettingString("NestSettings", "CNSAddress", "None");}
			set{Persister.StoreSettingString("NestSettings", "CNSAddress", value);}
		}
		//******************************************************************
		public static bool FixedDuration 
		{
			get{return Persister.GetSettingBoolean("NestSettings", "FixedDuration", false);}
			set{Persister.StoreSettingBoolean("NestSettings", "FixedDuration", value);}
		}
		//******************************************************************
		public static int Duration 
		{
			// Integer fallback of 600 when nothing is stored; the setter stores any value without
			// a range check.
			get{return Persister.GetSettingInteger("NestSettings", "Duration", 600);}
			set{Persister.StoreSettingInteger("NestSettings", "Duration", value);}
		}
		//******************************************************************
		public static double MinSpacing 
		{
			get
			{
				// Stored as invariant-culture text rather than through the double API, so 5.5 is
				// written with a dot whatever the user's locale. Double.Parse throws
				// FormatException if the stored text is not a number.
				double spacing = Double.Parse(Persister.GetSettingString("NestSettings", "MinSpacing", "5.0"), CultureInfo.InvariantCulture);
				// Negative stored values read back as zero, for example "-2" gives 0.0. The stored
				// text itself is left unchanged.
				if(spacing < 0)
					spacing = 0.0;
				return spacing;
			}
			set
			{
				// The setter does not clamp, so a negative value is stored as given and is only
				// clamped on the next read.
				Persister.StoreSettingString("NestSettings", "MinSpacing", value.ToString(CultureInfo.InvariantCulture));
			}
		}

		//******************************************************************
		public static double SheetSpacing 
		{
			get
			{
				// Same invariant-text storage and zero clamp as MinSpacing, with its own 5.0
				// fallback.
				double spacing = Double.Parse(Persister.GetSettingString("NestSettings", "SheetSpacing", "5.0"), CultureInfo.InvariantCulture);
				if(spacing < 0)
					spacing = 0.0;
				return spacing;
			}
			set
			{
				Persister.StoreSettingString("NestSettings", "SheetSpacing", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		//******************************************************************
		public static bool EnableExtendedSheetSpacing
		{
			// Nothing in this class ties this flag to the four per-side spacings below; each one
			// is read and stored independently.
			get{return Persister.GetSettingBoolean("NestSettings", "EnableExtendedSheetSpacing", false);}
			set{Persister.StoreSettingBoolean("NestSettings", "EnableExtendedSheetSpacing", value);}
		}
		//******************************************************************
		public static double ExtendedSheetSpacingLeft
		{
			get
			{
				// Key is SheetSpacingLeft, not the property name; parsing, fallback and clamping
				// match MinSpacing.
				double spacing = Double.Parse(Persister.GetSettingString("NestSettings", "SheetSpacingLeft", "5.0"), CultureInfo.InvariantCulture);
				if(spacing < 0)
					spacing = 0.0;
				return spacing;
			}
			set
			{
				Persister.StoreSettingString("NestSettings", "SheetSpacingLeft", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		//******************************************************************
		public static double ExtendedSheetSpacingRight
		{
			get
			{
				// Key is SheetSpacingRight; same parse and clamp as the other spacings.
				double spacing = Double.Parse(Persister.GetSettingString("NestSettings", "SheetSpacingRight", "5.0"), CultureInfo.InvariantCulture);
				if(spacing < 0)
					spacing = 0.0;
				return spacing;
			}
			set
			{
				Persister.StoreSettingString("NestSettings", "SheetSpacingRight", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		//******************************************************************
		public static double ExtendedSheetSpacingTop
		{
			get
			{
				// Key is SheetSpacingTop; same parse and clamp as the other spacings.
				double spacing = Double.Parse(Persister.GetSettingString("NestSettings", "SheetSpacingTop", "5.0"), CultureInfo.InvariantCulture);
				if(spacing < 0)
					spacing = 0.0;
				return spacing;
			}
			set
			{
				Persister.StoreSettingString("NestSettings", "SheetSpacingTop", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		//******************************************************************
		public static double ExtendedSheetSpacingBottom
		{
			get
			{
				// Key is SheetSpacingBottom; same parse and clamp as the other spacings.
				double spacing = Double.Parse(Persister.GetSettingString("NestSettings", "SheetSpacingBottom", "5.0"), CultureInfo.InvariantCulture);
				if(spacing < 0)
					spacing = 0.0;
				return spacing;
			}
			set
			{
				Persister.StoreSettingString("NestSettings", "SheetSpacingBottom", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		//******************************************************************
		public static double SheetGap 
		{
			// Unlike the spacings, this value is not clamped: with nothing stored the getter
			// returns -1.0, so callers can get a negative gap.
			get {return Double.Parse(Persister.GetSettingString("NestSettings", "SheetGap", "-1.0"), CultureInfo.InvariantCulture);}
			set
			{
				Persister.StoreSettingString("NestSettings", "SheetGap", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		//******************************************************************
		public static double GlobalTiltAngle 
		{
			// Stored through the double API, not as invariant text like the spacings above.
			get {return Persister.GetSettingDouble("NestSettings", "GlobalTiltAngle", 0.0);}
			set
			{
				// The sign is dropped on write, so -15 is stored and read back as 15. A negative
				// value written by other means is still returned as is.
				double globalVal = Math.Abs(value);
				Persister.StoreSettingDouble("NestSettings", "GlobalTiltAngle", globalVal);
			}
		}
		//******************************************************************
		public static bool GlobalCanMirror
		{
			// Key is GlobalMirror, not the property name.
			get{return Persister.GetSettingBoolean("NestSettings", "GlobalMirror", false);}
			set{Persister.StoreSettingBoolean("NestSettings", "GlobalMirror", value);}
		}
		//******************************************************************
		public static int RepeatPreference
		{
			// Plain integer with no range check on read or write; the same holds for
			// FillerPartStrategy and MaximumDifferentSheetSizes.
			get{return Persister.GetSettingInteger("NestSettings", "RepeatPreference", 0);}
			set{Persister.StoreSettingInteger("NestSettings", "RepeatPreference", value);}
		}
		//******************************************************************
		public static bool FlexiblePriorities
		{
			get{return Persister.GetSettingBoolean("NestSettings", "FlexiblePriorities", false);}
			set{Persister.StoreSettingBoolean("NestSettings", "FlexiblePriorities", value);}
		}
		//******************************************************************
		public static string CommonLining
		{
			get{return Persister.GetSettingString("NestSettings", "CommonLining", "None");}
			set{Persister.StoreSettingString("NestSettings", "CommonLining", value);}
		}
        //******************************************************************
        public static bool HorizontalResultLayout
        {
            // The only boolean in NestSettings whose fallback is true.
            get { return Persister.GetSettingBoolean("NestSettings", "HorizontalResultLayout", true); }
            set { Persister.StoreSettingBoolean("NestSettings", "HorizontalResultLayout", value); }
        }
	    //******************************************************************
	    public static bool FreeNestingDirection
	    {
	        get { return Persister.GetSettingBoolean("NestSettings", "FreeNestingDirection", false); }
	        set { Persister.StoreSettingBoolean("NestSettings", "FreeNestingDirection", value); }
        }
		//******************************************************************
		public static int FillerPartStrategy
		{
			get{return Persister.GetSettingInteger("NestSettings", "FillerPartStrategy", 0);}
			set{Persister.StoreSettingInteger("NestSettings", "FillerPartStrategy", value);}
		}
        //******************************************************************
        public static int MaximumDifferentSheetSizes
        {
            get { return Persister.GetSettingInteger("NestSettings", "MaximumDifferentSheetSizes", 0); }
            set { Persister.StoreSettingInteger("NestSettings", "MaximumDifferentSheetSizes", value); }
        }
        //******************************************************************
        public static int ShearNestingMode
        {
            // Fallback is -1 rather than 0, so an unset key reads differently from an explicit 0;
            // ShearNestingSheetEdgeRepulse does the same.
            get { return Persister.GetSettingInteger("NestSettings", "ShearNestingMode", -1); }
            set { Persister.StoreSettingInteger("NestSettings", "ShearNestingMode", value); }
        }
        //******************************************************************
        public static int ShearNestingSheetEdgeRepulse
        {
            get { return Persister.GetSettingInteger("NestSettings", "ShearNestingSheetEdgeRepulse", -1); }
            set { Persister.StoreSettingInteger("NestSettings", "ShearNestingSheetEdgeRepulse", value); }
        }
        //******************************************************************
        public static double ShearNestingGap
        {
            get { return Persister.GetSettingDouble("NestSettings", "ShearNestingGap", 0.0); }
            set
            {
                // Stores the absolute value, as GlobalTiltAngle does, so -2.5 is kept as 2.5.
                double globalVal = Math.Abs(value);
                Persister.StoreSettingDouble("NestSettings", "ShearNestingGap", globalVal);
            }
        }
        //******************************************************************
        public static bool ShrinkSheetToNest
        {
            get { return Persister.GetSettingBoolean("NestSettings", "ShrinkSheetToNest", false); }
            set { Persister.StoreSettingBoolean("NestSettings", "ShrinkSheetToNest", value); }
        }
        #endregion
    }

	/// <summary>
	/// Multi-roll options under the MultipleRolls section: an on/off flag, a roll count and one Y
	/// value per roll for up to five rolls.
	/// </summary>
	public static class MultipleRolls
	{
		/// <summary>
		/// Builds a new list on each call, reading each roll from Persister. RollsNum is read once,
		/// so every check below sees the same count. Roll1Y is always added, and each further roll
		/// is added until the count is reached, with five as the cap.
		/// </summary>
		public static System.Collections.Generic.List<double> RollYOrigins
		{ 
			get 
			{ 
				System.Collections.Generic.List<double> l = new System.Collections.Generic.List<double>();
				int i = RollsNum;
				l.Add(Roll1Y);
				// RollsNum 3 gives [Roll1Y, Roll2Y, Roll3Y]. Any count outside 1 to 4, such as 0,
				// -1 or 7, falls through to all five entries.
				if(i == 1) return l;
				l.Add(Roll2Y);
				if(i == 2) return l;
				l.Add(Roll3Y);
				if(i == 3) return l;
				l.Add(Roll4Y);
				if(i == 4) return l;
				l.Add(Roll5Y);
				return l;
			} 
		}

		#region Properties
		//******************************************************************
		public static bool UseMultiRoll
		{
			get{return Persister.GetSettingBoolean("MultipleRolls", "UseMultiRoll", false);}
			set{Persister.StoreSettingBoolean("MultipleRolls", "UseMultiRoll", value);}
		}
		//******************************************************************
		public static int RollsNum
		{
			// Fallback 1, so RollYOrigins holds a single entry when nothing is stored.
			get{return Persister.GetSettingInteger("MultipleRolls", "RollsNum", 1);}
			set{Persister.StoreSettingInteger("MultipleRolls", "RollsNum", value);}
		}
		//******************************************************************
		public static double Roll1Y 
		{
			get 
			{
				// Each roll Y falls back to 0.0, so unset rolls all share the origin of Roll1Y.
				return Persister.GetSettingDouble("MultipleRolls", "Roll1Y", 0.0);
			}
			set 
			{
				Persister.StoreSettingDouble("MultipleRolls", "Roll1Y", value);
			}
		}
		//******************************************************************
		public static double Roll2Y 
		{
			get 
			{
				return Persister.GetSettingDouble("MultipleRolls", "Roll2Y", 0.0);
			}
			set 
			{
				Persister.StoreSettingDouble("MultipleRolls", "Roll2Y", value);
			}
		}
		//******************************************************************
		public static double Roll3Y 
		{
			get 
			{
				return Persister.GetSettingDouble("MultipleRolls", "Roll3Y", 0.0);
			}
			set 
			{
				Persister.StoreSettingDouble("MultipleRolls", "Roll3Y", value);
			}
		}
		//******************************************************************
		public static double Roll4Y 
		{
			get 
			{
				return Persister.GetSettingDouble("MultipleRolls", "Roll4Y", 0.0);
			}
			set 
			{
				Persister.StoreSettingDouble("MultipleRolls", "Roll4Y", value);
			}
		}
		//******************************************************************
		public static double Roll5Y 
		{
			get 
			{
				return Persister.GetSettingDouble("MultipleRolls", "Roll5Y", 0.0);
			}
			set 
			{
				Persister.StoreSettingDouble("MultipleRolls", "Roll5Y", value);
			}
		}
		//******************************************************************
		#endregion
	}

	public static class ModifyParts
	{
		#region Members
		//******************************************************************
		#endregion
		//******************************************************************
		#region Properties
		//******************************************************************
		public static double Rot_Inc 
		{
			// Fallback 45.0; the setter stores any value, including zero or a negative one.
			get {return Persister.GetSettingDouble("ModifyParts", "Rot_Inc", 45.0);}
			set
			{
				Persister.StoreSettingDouble("ModifyParts", "Rot_Inc", value);
			}
		}
		//******************************************************************
		#endregion
	}

	public static class DXFTolerance
	{
		#region Members
		//******************************************************************
		#endregion
		//******************************************************************
		#region Properties
		//******************************************************************
		public static double Tolerance
		{
			// Fallback 0.1; the setter stores any value without a check for zero or negative
			// input.
			get{return Persister.GetSettingDouble("DXFTolerance", "Tolerance", 0.1);}
			set
			{
				Persister.StoreSettingDouble("DXFTolerance", "Tolerance", value);
			}
		}
		//******************************************************************
		public static bool AutoOn
		{
			// Defaults to true when nothing is stored.
			get{return Persister.GetSettingBoolean("DXFTolerance", "AutoOn", true);}
			set{Persister.StoreSettingBoolean("DXFTolerance", "AutoOn", value);}
		}
		//******************************************************************
		#endregion
	}

	/// <summary>
	/// Slot flags, tool strings and config strings are separate keys linked only by their number.
	/// Nothing here keeps UseSlotN, ToolN and ConfigN in step, and every fallback is false or
	/// empty.
	/// </summary>
	public static class ToolSettings
	{
		#region Members
		//******************************************************************
		#endregion
		//******************************************************************
		#region Properties
		//******************************************************************
		public static bool UseGlobalTools
		{
			get{return Persister.GetSettingBoolean("ToolSettings", "UseGlobalTools", false);}
			set{Persister.StoreSettingBoolean("ToolSettings", "UseGlobalTools", value);}
		}
		//******************************************************************
		public static bool UseSlot1
		{
			get{return Persister.GetSettingBoolean("ToolSettings", "UseSlot1", false);}
			set{Persister.StoreSettingBoolean("ToolSettings", "UseSlot1", value);}
		}
		//******************************************************************
		public static bool UseSlot2
		{
			get{return Persister.GetSettingBoolean("ToolSettings", "UseSlot2", false);}
			set{Persister.StoreSettingBoolean("ToolSettings", "UseSlot2", value);}
		}
		//******************************************************************
		public static bool UseSlot3
		{
			get{return Persister.GetSettingBoolean("ToolSettings", "UseSlot3", false);}
			set{Persister.StoreSettingBoolean("ToolSettings", "UseSlot3", value);}
		}
		//******************************************************************
		public static bool UseSlot4
		{
			get{return Persister.GetSettingBoolean("ToolSettings", "UseSlot4", false);}
			set{Persister.StoreSettingBoolean("ToolSettings", "UseSlot4", value);}
		}
		//******************************************************************
		public static string Tool1
		{
			get{return Persister.GetSettingString("ToolSettings", "Tool1", "" );}
			set{Persister.StoreSettingString("ToolSettings", "Tool1", value);}
		}
		//******************************************************************
		public static string Tool2
		{
			get{return Persister.GetSettingString("ToolSettings", "Tool2", "" );}
			set{Persister.StoreSettingString("ToolSettings", "Tool2", value);}
		}
		//******************************************************************
		public static string Tool3
		{
			get{return Persister.GetSettingString("ToolSettings", "Tool3", "" );}
			set{Persister.StoreSettingString("ToolSettings", "Tool3", value);}
		}
		//******************************************************************
		public static string Tool4
		{
			get{return Persister.GetSettingString("ToolSettings", "Tool4", "" );}
			set{Persister.StoreSettingString("ToolSettings", "Tool4", value);}
		}
		//******************************************************************
		public static string Config1
		{
			get{return Persister.GetSettingString("ToolSettings", "Config1", "");}
			set{Persister.StoreSettingString("ToolSettings", "Config1", value);}
		}
		//******************************************************************
		public static string Config2
		{
			get{return Persister.GetSettingString("ToolSettings", "Config2", "");}
			set{Persister.StoreSettingString("ToolSettings", "Config2", value);}
		}
		//******************************************************************
		public static string Config3
		{
			get{return Persister.GetSettingString("ToolSettings", "Config3", "");}
			set{Persister.StoreSettingString("ToolSettings", "Config3", value);}
		}
		//******************************************************************
		public static string Config4
		{
			get{return Persister.GetSettingString("ToolSettings", "Config4", "");}
			set{Persister.StoreSettingString("ToolSettings", "Config4", value);}
		}
		#endregion
	}

	public static class TextToPenSettings
	{
		#region Members
		//******************************************************************
		#endregion
		//******************************************************************
		#region Properties
		//******************************************************************
		public static bool ConvertLabelsToGeometryOnExport
		{
			// Defaults to false when nothing is stored.
			get {return Persister.GetSettingBoolean("TextToPenSettings", "ConvertLabelsToGeometryOnExport", false);}
			set{Persister.StoreSettingBoolean("TextToPenSettings", "ConvertLabelsToGeometryOnExport", value);}
		}
		//******************************************************************
		public static double CharWidth
		{
			get
			{
				// The getter writes the value it just read back through the setter, so every read
				// also stores. A missing key reads as 5.0 and is then saved as 5.0.
				double charWidth = Persister.GetSettingDouble("TextToPenSettings", "CharWidth", 5.0);
				CharWidth = charWidth;
				return charWidth;
			}
			set{Persister.StoreSettingDouble("TextToPenSettings", "CharWidth", value);}
		}
		//******************************************************************
		public static double CharHeight
		{
			get
			{
				// Same read-then-store pattern as CharWidth: a missing key reads as 5.0 and is
				// then saved as 5.0.
				double charHeight = Persister.GetSettingDouble("TextToPenSettings", "CharHeight", 5.0);
				CharHeight = charHeight;
				return charHeight;
			}
			set{Persister.StoreSettingDouble("TextToPenSettings", "CharHeight", value);}
		}
		//******************************************************************
		#endregion
	}

	/// <summary>
	/// The name argument is the section, so each device name gets its own IP and Port keys. Both
	/// are kept as strings with an empty fallback.
	/// </summary>
	public static class EthernetSettings
	{
		public static string GetIPAddress(string name)
		{
			return (string) Persister.GetSettingString(name,"IP","");
		}

		public static void StoreIPAddress(string name, string value)
		{
			Persister.StoreSettingString(name, "IP",value);
		}

		public static string GetPort(string name)
		{
			return (string)Persister.GetSettingString(name,"Port","");
		}

		public static void StorePort(string name, string value)
		{
			Persister.StoreSettingString(name, "Port",value);
		}
	}
	
	/// <summary>
	/// Uses the same per-name section scheme. Port is the same key that EthernetSettings uses, so a
	/// name used for both shares one port value. All values, including baud and data bits, are
	/// strings that callers must parse.
	/// </summary>
	public static class SerialSettings
	{
		public static string GetPort(string name)
		{
			return (string) Persister.GetSettingString(name,"Port","");
		}

		public static void StorePort(string name, string value)
		{
			Persister.StoreSettingString(name, "Port",value);
		}

		public static string GetBaud(string name)
		{
			// The fallbacks of this and the getters below describe a 19200 baud link with 8 data
			// bits, no parity, 1 stop bit and hardware handshake.
			return (string) Persister.GetSettingString(name, "Baud","19200");
		}

		public static void StoreBaud(string name, string value)
		{
			Persister.StoreSettingString(name, "Baud",value);
		}

		public static string GetDataBits(string name)
		{
			return (string) Persister.GetSettingString(name, "DataBits","8");
		}

		public static void StoreDataBits(string name, string value)
		{
			Persister.StoreSettingString(name, "DataBits",value);
		}

		public static string GetParity(string name)
		{
			return (string) Persister.GetSettingString(name, "Parity","None");
		}

		public static void StoreParity(string name, string value)
		{
			Persister.StoreSettingString(name, "Parity",value);
		}

		public static string GetStopBits(string name)
		{
			return (string) Persister.GetSettingString(name, "StopBits","1");
		}

		public static void StoreStopBits(string name, string value)
		{
			Persister.StoreSettingString(name, "StopBits",value);
		}

		public static string GetHandshake(string name)
		{
			return (string) Persister.GetSettingString(name, "Handshake","Hardware");
		}

		public static void StoreHandshake(string name, string value)
		{
			Persister.StoreSettingString(name, "Handshake",value);
		}
	}
	
	/// <summary>
	/// Registration strings under the RegInfo section, each keyed by its property name with an
	/// empty fallback.
	/// </summary>
	public static class RegInfo
	{
		public static string Serial
		{
			get{return (string) Persister.GetSettingString("RegInfo","Serial","");}
			set{Persister.StoreSettingString("RegInfo", "Serial", value);}
		}
		public static string Hash
		{
			get{return (string) Persister.GetSettingString("RegInfo","Hash","");}
			set{Persister.StoreSettingString("RegInfo", "Hash", value);}
		}
		public static string Name
		{
			get{return (string) Persister.GetSettingString("RegInfo","Name","");}
			set{Persister.StoreSettingString("RegInfo", "Name", value);}
		}
		public static string Company
		{
			get{return (string) Persister.GetSettingString("RegInfo","Company","");}
			set{Persister.StoreSettingString("RegInfo", "Company", value);}
		}
		public static string Email
		{
			get{return (string) Persister.GetSettingString("RegInfo","Email","");}
			set{Persister.StoreSettingString("RegInfo", "Email", value);}
		}

		public static string Telephone
		{
			get{return (string) Persister.GetSettingString("RegInfo","Telephone","");}
			set{Persister.StoreSettingString("RegInfo", "Telephone", value);}
		}
		public static string LastRunOS
		{
			get{return (string) Persister.GetSettingString("RegInfo","LastRunOS","");}
			set{Persister.StoreSettingString("RegInfo", "LastRunOS", value);}
		}
	}

	/// <summary>
	/// Report options under the ReportSettings section. ShowPartLabels and ShowFilePath default to
	/// true, NestInColour to false, and PartLabelType to the text None.
	/// </summary>
	public static class ReportSettings
	{
		#region Properties
		//******************************************************************
		public static bool ShowPartLabels
		{
			get{return Persister.GetSettingBoolean("ReportSettings", "ShowPartLabels", true);}
			set{Persister.StoreSettingBoolean("ReportSettings", "ShowPartLabels", value);}
		}
		//******************************************************************
		public static string PartLabelType 
		{
			get{return Persister.GetSettingString("ReportSettings", "PartLabelType", "None");}
			set{Persister.StoreSettingString("ReportSettings", "PartLabelType", value);}
		}
		//******************************************************************
		public static bool ShowFilePath
		{
			get{return Persister.GetSettingBoolean("ReportSettings", "ShowFilePath", true);}
			set{Persister.StoreSettingBoolean("ReportSettings", "ShowFilePath", value);}
		}
		//******************************************************************
		public static bool NestInColour
		{
			get{return Persister.GetSettingBoolean("ReportSettings", "NestInColour", false);}
			set{Persister.StoreSettingBoolean("ReportSettings", "NestInColour", value);}
		}
		#endregion
	}

	/// <summary>
	/// Comparison inputs under the NestComparisonSettings section. Neither getters nor setters
	/// check ranges.
	/// </summary>
	public static class NestComparisonSettings
	{
		#region Properties
		public static double MaterialCost 
		{
			// Falls back to -1.0, so a negative cost is what callers get when nothing is stored.
			get{return Persister.GetSettingDouble("NestComparisonSettings", "MaterialCost", -1.0);}
			set{Persister.StoreSettingDouble("NestComparisonSettings", "MaterialCost", value);}
		}
		public static int MaterialCostType
		{
			get{return Persister.GetSettingInteger("NestComparisonSettings", "MaterialCostType", 0);}
			set{Persister.StoreSettingInteger("NestComparisonSettings", "MaterialCostType", value);}
		}
		public static int JobVolume
		{
			// Fallback 10 when unset; both Type properties fall back to 0.
			get{return Persister.GetSettingInteger("NestComparisonSettings", "JobVolume", 10);}
			set{Persister.StoreSettingInteger("NestComparisonSettings", "JobVolume", value);}
		}
		public static int JobVolumeType 
		{
			get{return Persister.GetSettingInteger("NestComparisonSettings", "JobVolumeType", 0);}
			set{Persister.StoreSettingInteger("NestComparisonSettings", "JobVolumeType", value);}
		}
		#endregion
	}
}
