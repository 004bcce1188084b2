/*
 * Declares callbacks for unplaced-part selection and layer addition, and two enums, one of them a
 * rotation setting with display descriptions.
 */
using System.Collections.Generic;
using System.ComponentModel;



namespace App.Grid
{
    internal delegate void UnplacedSelectedHandler(List<int> unplacedPartIDs);

    internal delegate void LayersAddedHandler(bool bAdded);

    internal enum TextOrientationKind
    {
        Idle = 0,
        Active = 1,
        Done = 2,
        /// <summary>
        /// Alias of Done, so both names share the value 2.
        /// </summary>
        Rotate = Done
    }

    /// <summary>
    /// The fixed settings use their angle in degrees as the value, while Any is 15 and Free is -1,
    /// so code that reads the number must treat these two apart.
    /// </summary>
    public enum AngleSetting
    {
        [Description("0")]
        Rotate0 = 0,
        [Description("180")]
        Rotate180 = 180,
        [Description("90")]
        Rotate90 = 90,
        [Description("Any")]
        RotateAny = 15,
        [Description("Free")]
        RotateFree = -1
    }

}
