/*
 * Edition, CNC and shear type enumerations; CNC and shear hold only None.
 */
namespace GlobalStatic
{
	public enum EditionType
	{
		LITE,
		STANDARD,
		PRO
	}

	public enum CNCType
	{
		None
	}

	public enum ShearType
	{
		None
	}
}
