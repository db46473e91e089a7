/*
 * Maps navigation entries to WPF view types: each static member wraps one view class from the
 * feature namespaces in a ViewList whose ViewName holds that view's Type rather than a string.
 * Callers pick a member here instead of naming view types directly. The expression-bodied
 * properties build a fresh ViewList on every read, so a caller that changes the returned object
 * does not affect the next read.
 */
using BELDAVIK.EVNOVIK.Features.Services;
using BELDAVIK.EVNOVIK.Features.SpareParts;
using BELDAVIK.WPF.Navigation;
using BELDAVIK.EVNOVIK.Features.Devices;
using System.Windows;
using BELDAVIK.EVNOVIK.Features.AssignmentDetails;
using BELDAVIK.EVNOVIK.Features.AssignmentMatch;
using BELDAVIK.EVNOVIK.Features.SparePartsOrder;
using BELDAVIK.EVNOVIK.Features.IBaseSearch;
using BELDAVIK.EVNOVIK.Features.AssignmentCreation;
using BELDAVIK.EVNOVIK.Features.AutomaticLead;
using BELDAVIK.EVNOVIK.Features.ServicedDevices;
using BELDAVIK.EVNOVIK.Features.AssignmentWizard;
using BELDAVIK.EVNOVIK.Features.TechSurvey;

namespace BELDAVIK.EVNOVIK
{   
    public class EVNOVIKViewList
    {
        public static ViewList NewAssignment => new ViewList { ViewName = typeof(AssignmentCreationView) };

        public static ViewList AssignmentWizard => new ViewList { ViewName = typeof(AssignmentWizardView) };

        public static ViewList IBaseSearch => new ViewList { ViewName = typeof(IBaseSearchView) };

        public static ViewList SstSelection => new ViewList { ViewName = typeof(ServiceSelectionView) };

        public static ViewList SparePartsLookup => new ViewList { ViewName = typeof(SparePartsLookupView) };

        public static ViewList AddDevice => new ViewList { ViewName = typeof(AddDeviceView) };

        public static ViewList AssignmentDetails => new ViewList { ViewName = typeof(AssignmentDetailsView) };

        public static ViewList AssignmentMatch => new ViewList { ViewName = typeof(AssignmentMatchView) };

        public static ViewList SparePartsOrderForm => new ViewList { ViewName = typeof(SparePartOrderFormView) };

        public static ViewList SparePartsOrderPopup => new ViewList { ViewName = typeof(SparePartOrderFormPopup) };

        /// <summary>
        /// Unlike the other members, this is a field set once when the class is first used, so
        /// every caller gets the same ViewList instance and any change made to it is seen by later
        /// callers.
        /// </summary>
        public static ViewList SparePartsSerialNumbersPopup = new ViewList { ViewName = typeof(SparePartSerialNumbersPopup) };

        public static ViewList SparePartsLookPopup => new ViewList { ViewName = typeof(SparePartsLookPopup) };

        public static ViewList AutomaticLeadGeneration => new ViewList { ViewName = typeof(AutomaticLeadGenerationView) };

        /// <summary>
        /// The member name and the view type differ: this entry wraps AdditionalReasonsPopup.
        /// </summary>
        public static ViewList DeviceNoLongerPopup => new ViewList { ViewName = typeof(AdditionalReasonsPopup) };

        public static ViewList TechSurvey => new ViewList { ViewName = typeof(TechSurveyView) };
    
    }
}
