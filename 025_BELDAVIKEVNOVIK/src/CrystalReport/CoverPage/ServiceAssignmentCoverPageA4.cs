/*
 * Typed wrapper for the embedded A4 cover-page Crystal Reports definition. ResourceName and
 * FullResourceName are constants that tell the ReportClass base which manifest resource to load,
 * and assignments to them are ignored. Nine section accessors return ReportDefinition.Sections at
 * fixed indexes 0 through 8, and these must match the section order saved in the .rpt file.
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

    public class ServiceAssignmentCoverPageA4 : ReportClass
    {
        public ServiceAssignmentCoverPageA4()
        {
        }

        /// <summary>
        /// Plain file name; assignments are discarded.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return "ServiceAssignmentCoverPageA4.rpt";
            }
            set
            {
                // do nothing
            }
        }

        /// <summary>
        /// Always true regardless of assignment.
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
        /// Returned verbatim, so it has to equal, character for character, the manifest name under
        /// which the .rpt is embedded.
        /// </summary>
        public override string FullResourceName
        {
            get
            {
                return "DSMServiceAssignments.CyrstalReport.CoverPage.ServiceAssignmentCoverPageA4.rpt";
            }
            set
            {
                // do nothing
            }
        }

        #region Section accessors

        /// <summary>
        /// Not shown in the property grid or serialized by the designer, since the value is read
        /// from the loaded definition.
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
        public Section Section2
        {
            get
            {
                return ReportDefinition.Sections[1];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3
        {
            get
            {
                return ReportDefinition.Sections[2];
            }
        }

        /// <summary>
        /// Detail sections occupy indexes 3 to 6.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection1
        {
            get
            {
                return ReportDefinition.Sections[3];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection8
        {
            get
            {
                return ReportDefinition.Sections[4];
            }
        }

        /// <summary>
        /// This is index 5 despite the 12 in its name; DetailSection8 sits at 4 and DetailSection3
        /// at 6, so the position alone decides the section.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection12
        {
            get
            {
                return ReportDefinition.Sections[5];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection3
        {
            get
            {
                return ReportDefinition.Sections[6];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section4
        {
            get
            {
                return ReportDefinition.Sections[7];
            }
        }

        /// <summary>
        /// Index 8 is the highest used here, so the definition needs at least nine sections.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5
        {
            get
            {
                return ReportDefinition.Sections[8];
            }
        }
        #endregion
    }
}
