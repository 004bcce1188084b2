/*
 * Declares offcut and scrap-assignment enums plus two callback delegates; System.ComponentModel
 * supplies the Description attribute labelling offcut options.
 */
using System.ComponentModel;

namespace AtlasManaged
{
    /// <summary>
    /// Description attributes give display labels; None has no attribute.
    /// </summary>
    public enum OffcutPreference
    {
        [Description("Straight Line")]
        StraightLine,
        [Description("Covering Bounding Rect.")]
        CoveringBoundingRectangle,
        None,
        MaximisingArea
    }

    /// <summary>
    /// AreaProportion is first and implicitly zero, so a default-initialised value means
    /// AreaProportion.
    /// </summary>
    public enum ScrapAssignmentScheme
    {
        AreaProportion,
        AreaProportionWithNonRectPenalty,
        FillSingleSheet
    }

    public delegate void OnShapeClicked(ManagedGeometry clicked);

    public delegate void OnCadSceneSelectRange();
}
