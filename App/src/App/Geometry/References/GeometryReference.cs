/*
 * Holds a name, an integer id and a reference X/Y pair. All four are set once by the only
 * constructor and exposed through read-only properties.
 */
using System.Resources;

namespace App.Geometry.References
{
    public sealed class GeometryReference
    {
        public GeometryReference(string name, int geomId, double refX, double refY)
        {
            this.name = name;
            this.geomId = geomId;
            this.refX = refX;
            this.refY = refY;
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public int GeomID
        {
            get
            {
                return this.geomId;
            }
        }

        public double RefX
        {
            get
            {
                return this.refX;
            }
        }

        public double RefY
        {
            get
            {
                return this.refY;
            }
        }

        private string name = "";

        /// <summary>
        /// The constructor always overwrites these initializers, so no instance ever keeps -1 or
        /// -9.999999999E+09.
        /// </summary>
        private int geomId = -1;

        private double refX = -9.999999999E+09;

        private double refY = -9.999999999E+09;
    }
}
