/*
 * Supplies ServiceAssignmentSummary report instances to the Crystal Reports caching layer through
 * ICachedReport. The report is marked cacheable, with the shared default timeout and no shared
 * database logon. Every property returns a constant and discards assignments, and each
 * CreateReport call builds a fresh report.
 */
namespace BELDAVIK.EVNOVIK.CrystalReport.CSA
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.ComponentModel;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;

    [ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedServiceAssignmentSummary : Component, ICachedReport
    {

        #region Constructor

        public CachedServiceAssignmentSummary()
        {
        }
   
        #endregion

        #region ICachedReport Members

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable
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
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo
        {
            get 
            {
                return false;
            }
            set 
            {
                // do nothing
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut
        {
            get 
            {
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set 
            {
                // do nothing
            }
        }

        public virtual ReportDocument CreateReport()
        {
            // A new report object is created on each call, and copying Site gives it the same site
            // as this component.
            ServiceAssignmentSummary rpt = new ServiceAssignmentSummary();
            rpt.Site = this.Site;
            return rpt;
        }

        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            // The default cache Key is generated
            return null;
        }

        #endregion
    }
}
