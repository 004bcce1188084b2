/*
 * Holds two layered geometries, an original and a new one, read-only after construction.
 */
namespace AngleChoices
{
    internal sealed class GeometryPair
    {
        #region Variables and Properties

        AtlasManaged.LayeredGeometry original;
        public AtlasManaged.LayeredGeometry Original => original;
        AtlasManaged.LayeredGeometry newLayeredGeometry;
        public AtlasManaged.LayeredGeometry NewLG => newLayeredGeometry;

        #endregion

        #region Constructors

        /// <summary>
        /// Stores both references as passed, without cloning.
        /// </summary>
        public GeometryPair(AtlasManaged.LayeredGeometry _original, AtlasManaged.LayeredGeometry _new)
        {
            original = _original;
            newLayeredGeometry = _new;
        }

        #endregion
    }
}
