/*
 * Holds one nullable flag, IsMillimetres, whose property passes values straight to and from its
 * backing field, so null is kept.
 */
using Import;
using System.Xml.Serialization;
namespace AngleSelection
{
    public sealed class UnitOptions
    {
        private bool? isMillimetres;

        public bool? IsMillimetres
        {
            get
            {
                return this.isMillimetres;
            }
            set
            {
                this.isMillimetres = value;
            }
        }
    }
}
