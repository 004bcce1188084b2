// Stand-in for Telerik WinControls (Telerik.WinControls, Telerik.WinControls.Themes): themes, the theme manager and
// element shapes. The stand-in draws every control in the system style, so these only carry their names.
namespace Telerik.WinControls
{
	public class RadThemeManager : System.ComponentModel.Component
	{
	}

	public class ElementShape
	{
	}

	public class QAShape : ElementShape
	{
	}

	public class DiamondShape : ElementShape
	{
	}

	public class HeartShape : ElementShape
	{
	}

	public class OfficeShape : ElementShape
	{
	}

	public class MediaShape : ElementShape
	{
	}

	public class DonutShape : ElementShape
	{
	}

	public class TabIEShape : ElementShape
	{
	}

	public class TabOffice12Shape : ElementShape
	{
	}

	public class TrackBarDThumbShape : ElementShape
	{
	}
}

namespace Telerik.WinControls.Themes
{
	public class RadThemeComponent : System.ComponentModel.Component
	{
		internal RadThemeComponent(string themeName)
		{
			this.ThemeName = themeName;
		}

		public string ThemeName { get; private set; }
	}

	public class Office2010BlueTheme : RadThemeComponent
	{
		public Office2010BlueTheme() : base("Office2010Blue")
		{
		}
	}

	public class Office2010BlackTheme : RadThemeComponent
	{
		public Office2010BlackTheme() : base("Office2010Black")
		{
		}
	}

	public class Office2010SilverTheme : RadThemeComponent
	{
		public Office2010SilverTheme() : base("Office2010Silver")
		{
		}
	}

	public class Office2013LightTheme : RadThemeComponent
	{
		public Office2013LightTheme() : base("Office2013Light")
		{
		}
	}

	public class Windows7Theme : RadThemeComponent
	{
		public Windows7Theme() : base("Windows7")
		{
		}
	}

	public class Windows8Theme : RadThemeComponent
	{
		public Windows8Theme() : base("Windows8")
		{
		}
	}

	public class VisualStudio2012LightTheme : RadThemeComponent
	{
		public VisualStudio2012LightTheme() : base("VisualStudio2012Light")
		{
		}
	}

	public class DesertTheme : RadThemeComponent
	{
		public DesertTheme() : base("Desert")
		{
		}
	}
}

// Namespaces that the program imports without using a type from them. A namespace exists in an assembly only
// through a type, so each has one that nothing uses.
namespace Telerik.WinControls.Data
{
	internal static class NamespaceMarker
	{
	}
}

namespace Telerik.WinControls.Tests
{
	internal static class NamespaceMarker
	{
	}
}

namespace Telerik.WinControls.RenderingContexts
{
	internal static class NamespaceMarker
	{
	}
}

namespace Telerik.WinControls.UI.Localization
{
	internal static class NamespaceMarker
	{
	}
}
