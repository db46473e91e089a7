/*
 * Strongly typed wrapper around the embedded Crystal Reports definition for the service assignment
 * summary. The overridden resource properties tell the ReportClass base which manifest resource to
 * load and ignore any assignment. The section accessors return ReportDefinition.Sections by fixed
 * position, covering indexes 0 through 10. Those positions must follow the section order inside
 * the .rpt file; if sections are added, removed or reordered there, an accessor returns a
 * different section or no valid one.
 */
namespace BELDAVIK.EVNOVIK.CrystalReport.CSA
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Xml.Serialization;
    using System.ComponentModel.Design.Serialization;

    public class ServiceAssignmentSummary : ReportClass
    {
        public ServiceAssignmentSummary()
        {
        }
        
        /// <summary>
        /// Constant file name of the report; assignments are discarded.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return "ServiceAssignmentSummary.rpt";
            }
            set
            {
                // do nothing
            }
        }

        /// <summary>
        /// Fixed at true; setting it has no effect.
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
        /// Must match the manifest resource name of the embedded .rpt exactly, since the value is
        /// returned as is and cannot be changed by assignment.
        /// </summary>
        public override string FullResourceName
        {
            get
            {
                return "DSM.EVNOVIK.CrystalReport.CSA.ServiceAssignmentSummary.rpt";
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
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection1
        {
            get
            {
                return ReportDefinition.Sections[3];
            }
        }

        /// <summary>
        /// Names do not follow index order: DetailSection8 is index 4 and DetailSection2 is index
        /// 6. The index, not the number in the name, decides which section comes back.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection8
        {
            get
            {
                return ReportDefinition.Sections[4];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection9
        {
            get
            {
                return ReportDefinition.Sections[5];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection2
        {
            get
            {
                return ReportDefinition.Sections[6];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection4
        {
            get
            {
                return ReportDefinition.Sections[7];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection3
        {
            get
            {
                return ReportDefinition.Sections[8];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section4
        {
            get
            {
                return ReportDefinition.Sections[9];
            }
        }
        
        /// <summary>
        /// Index 10 is the highest position used, so the definition needs at least 11 sections for
        /// every accessor to resolve.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5
        {
            get
            {
                return ReportDefinition.Sections[10];
            }
        }

        #endregion
    }
}
