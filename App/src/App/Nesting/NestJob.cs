/*
 * Holds one nesting job's header text, two counts and a list of per-sheet reports, so they can be
 * filled in and read back as one object. Every property except NestInfo is a plain get/set pair
 * with no validation or conversion. NestInfo exposes a list created with the object, which callers
 * fill in place.
 */
using System.Collections.Generic;

namespace App.Nesting
{
    sealed class NestJob
    {
        /// <summary>
        /// The text fields have no initializer, so each reads as null until its property is set.
        /// </summary>
        string quoteRef;
        string extRef;
        string customer;
        string material;
        string thickness;
        string notes;
        /// <summary>
        /// The counts are stored as callers set them; nothing here ties totalSheets to the number
        /// of entries in nestInfo or rejects negative values.
        /// </summary>
        int totalSheets;
        int nestedPartCount;
        /// <summary>
        /// The list is created eagerly and never reassigned, so NestInfo never returns null and
        /// starts empty.
        /// </summary>
        List<App.Geometry.References.NestSheetReport> nestInfo = new List<App.Geometry.References.NestSheetReport>();
        public string QuoteRef
        {
            get
            {
                return this.quoteRef;
            }
            set
            {
                this.quoteRef = value;
            }
        }
        public string ExtRef
        {
            get
            {
                return this.extRef;
            }
            set
            {
                this.extRef = value;
            }
        }
        public string Customer
        {
            get
            {
                return this.customer;
            }
            set
            {
                this.customer = value;
            }
        }
        public string Material
        {
            get
            {
                return this.material;
            }
            set
            {
                this.material = value;
            }
        }
        public string Thickness
        {
            get
            {
                return this.thickness;
            }
            set
            {
                this.thickness = value;
            }
        }
        public string Notes
        {
            get
            {
                return this.notes;
            }
            set
            {
                this.notes = value;
            }
        }
        public int TotalSheets
        {
            get
            {
                return this.totalSheets;
            }
            set
            {
                this.totalSheets = value;
            }
        }
        public int NestedPartCount
        {
            get
            {
                return this.nestedPartCount;
            }
            set
            {
                this.nestedPartCount = value;
            }
        }
        /// <summary>
        /// With no setter, callers cannot swap the list. They add or remove reports on the returned
        /// instance, and every holder of that reference sees the change.
        /// </summary>
        public List<App.Geometry.References.NestSheetReport> NestInfo
        {
            get
            {
                return this.nestInfo;
            }
        }
    }
}
