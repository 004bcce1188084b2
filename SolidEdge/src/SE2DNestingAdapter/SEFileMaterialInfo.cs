/*
 * Holds a file's name and material strings, each starting empty rather than null.
 */
namespace SE2DNestingAdapter
{
	public class SEFileMaterialInfo
	{
		public string m_FileName = "";
		public string m_Material = "";
		public string m_MaterialThickness = "";
		public string m_Title = "";
		public string m_DocNumber = "";
	}	
}
