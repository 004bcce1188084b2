/*
 * Holds the details of one nest, an identifier, a quantity and a sheet size as plain strings plus
 * the LayeredSheet itself, storing and returning each value with no checks or conversion.
 */
using AtlasManaged;

namespace ControlsAdvanced
{
    public sealed class NestInfo
    {
        private string nestId;

        private string nestQuantity;

        private string sheetSize;

        /// <summary>
        /// Stays null until Nest is assigned.
        /// </summary>
        private LayeredSheet nest;

        public string NestID
        {
            get
            {
                return this.nestId;
            }
            set
            {
                this.nestId = value;
            }
        }

        /// <summary>
        /// Kept as text rather than a number, so any string is stored unchanged, including null or
        /// an empty one.
        /// </summary>
        public string NestQuantity
        {
            get
            {
                return this.nestQuantity;
            }
            set
            {
                this.nestQuantity = value;
            }
        }

        public string SheetSize
        {
            get
            {
                return this.sheetSize;
            }
            set
            {
                this.sheetSize = value;
            }
        }

        public LayeredSheet Nest
        {
            get
            {
                return this.nest;
            }
            set
            {
                this.nest = value;
            }
        }
    }
}
