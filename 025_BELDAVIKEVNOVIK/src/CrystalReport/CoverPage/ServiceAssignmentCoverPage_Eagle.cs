/*
 * Typed wrapper for the embedded Eagle cover-page Crystal Reports definition. Constant
 * ResourceName and FullResourceName overrides tell the ReportClass base which manifest resource to
 * load, and their setters drop any value. Seventeen section accessors map to
 * ReportDefinition.Sections indexes 0 through 16. In order, these are one section, four
 * report-header sections, two sections, eight detail sections and two closing sections. The
 * indexes must follow the section order stored in the .rpt, so a reordering there changes what
 * each accessor returns without any error.
 */
namespace BELDAVIK.EVNOVIK.CrystalReport.CoverPage
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Xml.Serialization;
    using System.ComponentModel.Design.Serialization;

    public class ServiceAssignmentCoverPage_Eagle : ReportClass
    {
        public ServiceAssignmentCoverPage_Eagle()
        {
        }
        
        /// <summary>
        /// Bare file name; assignments are ignored.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return "ServiceAssignmentCoverPage_Eagle.rpt";
            }
            set
            {
                // do nothing
            }
        }

        /// <summary>
        /// Always reports true, whatever is assigned.
        /// </summary>
        public override bool NewGenerator
        {
            get
            {
                return true;
            }
            set
            {
                // do nothing
            }
        }

        /// <summary>
        /// Returned as is, so the .rpt must be embedded under exactly this manifest name.
        /// </summary>
        public override string FullResourceName
        {
            get
            {
                return "DSM.EVNOVIK.CrystalReport.CoverPage.ServiceAssignmentCoverPage_Eagle.rpt";
            }
            set
            {
                // do nothing
            }
        }
        
        #region Section accessors

        /// <summary>
        /// Like every accessor here, this is hidden from the property grid and from designer
        /// serialization, since the section is read from the loaded definition.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section1
        {
            get
            {
                return ReportDefinition.Sections[0];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection4
        {
            get
            {
                return ReportDefinition.Sections[1];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection2
        {
            get
            {
                return ReportDefinition.Sections[2];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection1
        {
            get
            {
                return ReportDefinition.Sections[3];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection3
        {
            get
            {
                return ReportDefinition.Sections[4];
            }
        }
        
        /// <summary>
        /// Section2 and Section3 sit at indexes 5 and 6, between the report headers and the detail
        /// sections.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2
        {
            get
            {
                return ReportDefinition.Sections[5];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3
        {
            get
            {
                return ReportDefinition.Sections[6];
            }
        }
        
        /// <summary>
        /// Detail sections fill indexes 7 to 14, in the name order 6, 5, 4, 1, 8, 2, 12, 3.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection6
        {
            get
            {
                return ReportDefinition.Sections[7];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection5
        {
            get
            {
                return ReportDefinition.Sections[8];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection4
        {
            get
            {
                return ReportDefinition.Sections[9];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection1
        {
            get
            {
                return ReportDefinition.Sections[10];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection8
        {
            get
            {
                return ReportDefinition.Sections[11];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection2
        {
            get
            {
                return ReportDefinition.Sections[12];
            }
        }
        
        /// <summary>
        /// DetailSection12 at index 13 comes after DetailSection2 at 12, following the stored order
        /// rather than name order.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection12
        {
            get
            {
                return ReportDefinition.Sections[13];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection3
        {
            get
            {
                return ReportDefinition.Sections[14];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section4
        {
            get
            {
                return ReportDefinition.Sections[15];
            }
        }
        
        /// <summary>
        /// Index 16 is the last used, so the definition needs at least 17 sections for every
        /// accessor to resolve.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5
        {
            get
            {
                return ReportDefinition.Sections[16];
            }
        }
        #endregion
    }
}
