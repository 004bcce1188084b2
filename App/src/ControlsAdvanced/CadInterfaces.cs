/*
 * Declares callbacks for a modified scene and for partial-nest sheets, and a four-state selection
 * mode with Disabled as zero.
 */
namespace ControlsAdvanced
{
    public delegate void OnSceneModified();
    public delegate void OnUserSelectedPartialNest(System.Collections.Generic.List<AtlasManaged.LayeredSheet> sheets);

    public enum SelectionMode
    {
        Disabled = 0,
        Part = 1,
        RightOf = 2,
        LeftOf = 3
    }
}
