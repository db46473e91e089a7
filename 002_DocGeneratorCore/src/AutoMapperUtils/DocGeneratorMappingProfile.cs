/*
 * Sets up the AutoMapper maps in three directions. Template classes become view models, and view
 * models become saved data and report output. Device and customer data also go to the print
 * preview's types. A null template collection is mapped from an empty array, so view models
 * receive empty collections. Control maps are chained with Include and IncludeBase, so a control
 * typed as Label is mapped by its runtime type. Members resolved after mapping, such as Value,
 * AffectsOn, MainListVM and CurrentItem, are ignored here. DocGeneratorMapping loads the profile
 * into the static Mapper once, under a lock.
 */
using System;
using System.Linq;
using AutoMapper;
using DocGenerator.Core.Model;
using DocGenerator.Core.ViewModels.DocGeneratorControls;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;
using DocGenerator.Core.ViewModels.Factory;
using DocGenerator.Core.ViewModels.Factory.Dev.Base;
using DocGenerator.Core.ViewModels.Templates;

namespace DocGenerator.Core.AutoMapperUtils
{
    /// <summary>
    /// The maps the DocGenerator uses: the template's pages, sections, subsections and controls
    /// into their view models, and the view models back into the saved data and the report data.
    /// </summary>
    public class DocGeneratorMappingProfile : Profile
    {
        public DocGeneratorMappingProfile()
        {
            // Template -> view models.
            CreateMap<ReportPage, DocGeneratorPageViewModel>()
                .ForMember(d => d.AllowPrintPreview, o => o.MapFrom(s => s.PrintPreview))
                .ForMember(d => d.AllowLockContent, o => o.MapFrom(s => s.ContentLock))
                .ForMember(d => d.SectionsViewModel, o => o.MapFrom(s => s.Sections ?? new ReportPageSection[0]));
            // As with pages, a section or subsection without children gets an empty collection
            // instead of null.
            CreateMap<ReportPageSection, DocGeneratorSectionViewModel>()
                .ForMember(d => d.DocSubSectionViewModel, o => o.MapFrom(s => s.SubSections ?? new ReportSubSection[0]));
            // The empty default is a Label array because Items holds labels and every control
            // derived from them.
            CreateMap<ReportSubSection, DocGeneratorSubSectionViewModel>()
                .ForMember(d => d.ControlViewModel, o => o.MapFrom(s => s.Items ?? new Label[0]));

            CreateMap<ControlDefaultValue, DefaultValue>()
                .ForMember(d => d.DependentValues, o => o.MapFrom(s => s.Dependent ?? new ControlDefaultValueDependent[0]));
            // Passed has no template counterpart, so it keeps the value the DependentValue itself
            // starts with.
            CreateMap<ControlDefaultValueDependent, DependentValue>()
                .ForMember(d => d.ControlField, o => o.MapFrom(s => s.Control))
                .ForMember(d => d.Passed, o => o.Ignore());
            // Only the affected control's name is taken; the AffectsOn object and the owning list
            // (MainListVM) are left unmapped, since neither exists in the template. The template's
            // member is the escaped keyword @checked.
            CreateMap<ListOption, DocGeneratorListOptionViewModel>()
                .ForMember(d => d.DependentValues, o => o.MapFrom(s => s.Dependent ?? new ControlDefaultValueDependent[0]))
                .ForMember(d => d.AffectsOnName, o => o.MapFrom(s => s.AffectsOn))
                .ForMember(d => d.AffectsOn, o => o.Ignore())
                .ForMember(d => d.Checked, o => o.MapFrom(s => s.@checked))
                .ForMember(d => d.MainListVM, o => o.Ignore());

            // Table holds text, and only "true" in any case counts: "TRUE" gives true, while "yes"
            // or null gives false. The Include lines let mapping to the base view model choose the
            // derived map from the source's runtime type.
            CreateMap<Label, DocGeneratorControlViewModel>()
                .ForMember(d => d.Table, o => o.MapFrom(s => string.Equals(s.Table, "true", StringComparison.OrdinalIgnoreCase)))
                .ForMember(d => d.VisibibleIfLessThen, o => o.MapFrom(s => s.VisibleifLessThan))
                .ForMember(d => d.IsSpecData, o => o.MapFrom(s => s.SpecData))
                .ForMember(d => d.DefaultValues, o => o.Ignore())
                .Include<Label, DocGeneratorLabelViewModel>()
                .Include<CalculateButton, DocGeneratorCalculateButton>()
                .Include<ComparableButton, DocGeneratorCompareButton>()
                .Include<ShowHideButton, DocGeneratorControlViewModel>()
                .As<DocGeneratorLabelViewModel>();
            // The As above sends a plain label to this map; the As here keeps the items going by
            // their runtime type, so the other controls still take their own maps.
            CreateMap<Label, DocGeneratorLabelViewModel>().As<DocGeneratorLabelViewModel>();
            // A show/hide button has no view model type of its own and maps to the base control
            // view model.
            CreateMap<ShowHideButton, DocGeneratorControlViewModel>();
            // IncludeBase makes every control take the Label map's members too (Table,
            // VisibibleIfLessThen, IsSpecData). DefaultValues, ignored for plain labels, is filled
            // here from the template's default values.
            CreateMap<Control, DocGeneratorControlViewModel>()
                .ForMember(d => d.AffectsOnName, o => o.MapFrom(s => s.affectsOn))
                .ForMember(d => d.AffectsOn, o => o.Ignore())
                .ForMember(d => d.DefaultValues, o => o.MapFrom(s => s.DefaultValue ?? new ControlDefaultValue[0]))
                .IncludeBase<Label, DocGeneratorControlViewModel>()
                .Include<Textbox, DocGeneratorTextBoxViewModel>()
                .Include<NumericControl, DocGeneratorNumericViewModel>()
                .Include<ComparableNumericControl, DocGeneratorComparableViewModel>()
                .Include<DateControl, DocGeneratorCalendarViewModel>()
                .Include<Photo, DocGeneratorPhotoCaptureViewModel>()
                .Include<Combobox, DocGeneratorComboboxListViewModel>()
                .Include<Checkbox, DocGeneratorCheckBoxViewModel>()
                .Include<Radiobutton, DocGeneratorRadioButtonViewModel>()
                .Include<Signature, DocGeneratorSignatureCaptureViewModel>()
                .Include<button, DocGeneratorServiceEventButtonViewModel>()
                .Include<HyperlinkControl, DocGeneratorLinkViewModel>()
                .Include<ImageControl, DocGeneratorControlViewModel>();
            // Images likewise stay base control view models.
            CreateMap<ImageControl, DocGeneratorControlViewModel>();
            // A length of zero or less means no limit: Minlength 5 gives 5, and 0 gives null.
            CreateMap<Textbox, DocGeneratorTextBoxViewModel>()
                .ForMember(d => d.Value, o => o.Ignore())
                .ForMember(d => d.DefaultValueString, o => o.MapFrom(s => s.Value))
                .ForMember(d => d.MinLength, o => o.MapFrom(s => s.Minlength > 0 ? (int?)s.Minlength : null))
                .ForMember(d => d.MaxLength, o => o.MapFrom(s => s.MaxLength > 0 ? (int?)s.MaxLength : null))
                .ForMember(d => d.MultiLine, o => o.MapFrom(s => s.IsMultiLine));
            // The value setters reach into the document, which the control joins only in
            // InitControl, so template values go to DefaultValueString.
            CreateMap<NumericControl, DocGeneratorNumericViewModel>()
                .ForMember(d => d.Value, o => o.Ignore())
                .ForMember(d => d.DefaultValueString, o => o.MapFrom(s => s.ValueString));
            // Same treatment as plain numeric fields: the template value goes to
            // DefaultValueString.
            CreateMap<ComparableNumericControl, DocGeneratorComparableViewModel>()
                .ForMember(d => d.Value, o => o.Ignore())
                .ForMember(d => d.DefaultValueString, o => o.MapFrom(s => s.ValueString));
            CreateMap<CalculateButton, DocGeneratorCalculateButton>();
            CreateMap<ComparableButton, DocGeneratorCompareButton>();
            // The calendar and photo values are not taken from the template either.
            CreateMap<DateControl, DocGeneratorCalendarViewModel>().ForMember(d => d.Value, o => o.Ignore());
            CreateMap<Photo, DocGeneratorPhotoCaptureViewModel>().ForMember(d => d.Value, o => o.Ignore());
            // Combobox options fill both Items and AllItems from the same source; the checkbox and
            // radio button maps fill only Items.
            CreateMap<Combobox, DocGeneratorComboboxListViewModel>()
                .ForMember(d => d.CurrentItem, o => o.Ignore())
                .ForMember(d => d.Items, o => o.MapFrom(s => s.Option ?? new ListOption[0]))
                .ForMember(d => d.AllItems, o => o.MapFrom(s => s.Option ?? new ListOption[0]));
            CreateMap<Checkbox, DocGeneratorCheckBoxViewModel>()
                .ForMember(d => d.CurrentItem, o => o.Ignore())
                .ForMember(d => d.Items, o => o.MapFrom(s => s.Option ?? new ListOption[0]));
            CreateMap<Radiobutton, DocGeneratorRadioButtonViewModel>()
                .ForMember(d => d.CurrentItem, o => o.Ignore())
                .ForMember(d => d.Items, o => o.MapFrom(s => s.Option ?? new ListOption[0]));
            CreateMap<Signature, DocGeneratorSignatureCaptureViewModel>();
            // The button's type travels as text in ButtonTypeString.
            CreateMap<button, DocGeneratorServiceEventButtonViewModel>()
                .ForMember(d => d.ButtonTypeString, o => o.MapFrom(s => s.ButtonType));
            CreateMap<HyperlinkControl, DocGeneratorLinkViewModel>()
                .ForMember(d => d.Value, o => o.Ignore())
                .ForMember(d => d.DefaultValueString, o => o.MapFrom(s => s.Value));
            // Video reuses the hyperlink map, so its template value also goes to
            // DefaultValueString.
            CreateMap<Video, DocGeneratorVideoControlViewModel>().IncludeBase<HyperlinkControl, DocGeneratorLinkViewModel>();

            // View models -> saved (resumable) data.
            CreateMap<DocGeneratorDocumentViewModel, DocumentData>()
                .ForMember(d => d.control, o => o.Ignore())
                .ForMember(d => d.Peripherals, o => o.Ignore());
            // The saved control keeps the value as text and its flags as bool.ToString(), i.e.
            // "True" or "False". The signature capture choices are not mapped.
            CreateMap<DocGeneratorControlViewModel, ReportControl>()
                .ForMember(d => d.Value, o => o.MapFrom(s => s.ValueString))
                .ForMember(d => d.Enabled, o => o.MapFrom(s => s.Enabled.ToString()))
                .ForMember(d => d.IsPrintable, o => o.MapFrom(s => s.IsPrintable.ToString()))
                .ForMember(d => d.isVisible, o => o.MapFrom(s => s.IsVisible.ToString()))
                .ForMember(d => d.IsLocked, o => o.MapFrom(s => s.IsLocked.ToString()))
                .ForMember(d => d.CaptureSignatureNow, o => o.Ignore())
                .ForMember(d => d.CaptureSignatureLater, o => o.Ignore());

            // View models -> report data.
            CreateMap<DocGeneratorDocumentViewModel, OutputDocument>()
                .ForMember(d => d.Page, o => o.Ignore())
                .ForMember(d => d.CreateDate, o => o.MapFrom(s => DateTime.Now));
            // Pages, sections and subsections map without their children (Sections, Subsections
            // and OutputControls are ignored), so the nested output is not built by these maps.
            CreateMap<DocGeneratorPageViewModel, OutputReportPage>().ForMember(d => d.Sections, o => o.Ignore());
            CreateMap<DocGeneratorSectionViewModel, OutputReportPageSection>().ForMember(d => d.Subsections, o => o.Ignore());
            CreateMap<DocGeneratorSubSectionViewModel, OutputReportSubsection>().ForMember(d => d.OutputControls, o => o.Ignore());
            // DataType and CurrentType are written as their enum names, e.g. DataType.Decimal
            // becomes "Decimal".
            CreateMap<DocGeneratorControlViewModel, OutputControl>()
                .ForMember(d => d.Value, o => o.MapFrom(s => s.ValueString))
                .ForMember(d => d.DataType, o => o.MapFrom(s => s.DataType.ToString()))
                .ForMember(d => d.ControlType, o => o.MapFrom(s => s.CurrentType.ToString()))
                .ForMember(d => d.row, o => o.Ignore())
                .ForMember(d => d.item, o => o.Ignore());

            // ARM device -> document device.
            CreateMap<Service.ArmService.Device, DocGeneratorDevice>()
                .ForMember(d => d.DeviceId, o => o.MapFrom(s => s.Id));

            // Document model -> service document data of the print preview.
            CreateMap<DocGeneratorCustomer, DSMServiceDocuments.Data.Customer>();
            // Customer and device map by matching member names.
            CreateMap<DocGeneratorDevice, DSMServiceDocuments.Data.Device>();
        }
    }

    /// <summary>
    /// Sets up AutoMapper's static mapper with the DocGenerator's maps, once.
    /// </summary>
    public static class DocGeneratorMapping
    {
        /// <summary>
        /// Guards the one-time setup against concurrent callers.
        /// </summary>
        private static readonly object Sync = new object();
        private static bool _initialized;

        /// <summary>
        /// May be called any number of times; only the first call configures the mapper.
        /// </summary>
        public static void EnsureInitialized()
        {
            lock (Sync)
            {
                if (_initialized)
                    return;
                // Mapper.Initialize replaces the static configuration. The flag is set only after
                // it returns, so if it throws, the next call tries again.
                Mapper.Initialize(cfg => cfg.AddProfile<DocGeneratorMappingProfile>());
                _initialized = true;
            }
        }
    }
}
