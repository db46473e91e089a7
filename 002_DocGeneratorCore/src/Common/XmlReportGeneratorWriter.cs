/*
 * Turns a document view model into XML strings: a resumable snapshot of named input controls, and
 * a report printout of printable pages. AutoMapper maps each view-model level to its output type,
 * and the writer then fills the child collections top-down: page, section, subsection, control.
 * Results are serialized with XmlSerializer and have no XML declaration. Two signature subsections
 * can merge into one combined control, and table-flagged controls become a grid whose headers come
 * from grid row 0. The static AutoMapper mappings for each type pair must exist before any call.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using DocGenerator.Core.AutoMapperUtils;
using DocGenerator.Core.ViewModels.Templates;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;
using DocGenerator.Core.ViewModels.Factory;
using DocGenerator.Core.ViewModels.Factory.Dev.Base;
using DocGenerator.Core.ViewModels.DocGeneratorControls;
using DocGenerator.Core.Model;
using AutoMapper;

namespace DocGenerator.Core.Common
{
    public static class XmlReportGeneratorWriter
    {
        /// <summary>
        /// Output Type values for a grid control; GenerateTableControl picks one by the
        /// subsection's PrintAsRangeTable flag.
        /// </summary>
        private static readonly string _rangeTable = "rangeTable";
        private static readonly string _table = "table";
        /// <summary>
        /// Subsection Type values that trigger the combined signature control; a subsection of the
        /// customer type is never emitted on its own.
        /// </summary>
        private static readonly string _customerSignatureIPac = "CustomerSignatureIPac";
        private static readonly string MTSignatureIPac = "MTSignatureIPac";

        /// <summary>
        /// Maps the document, stores lastPageIndex as text, and appends one ReportControl per named
        /// non-button, non-label control, so the saved XML can restore input values and the page
        /// position.
        /// </summary>
        public static string GenerateResumableXmlFile(DocGeneratorDocumentViewModel docVM, int lastPageIndex)
        {
            var doc = Mapper.Map<DocGeneratorDocumentViewModel, DocumentData>(docVM);
            doc.LastPageIndex = lastPageIndex.ToString();
            doc.control.AddRange(GenerateControlsData(docVM));
            return SerializeDocument(doc);
        }

        /// <summary>
        /// Serializes by the runtime type, not T, so members of a derived type are written too; the
        /// text is read from the StringWriter that backs the XmlWriter.
        /// </summary>
        private static string SerializeDocument<T>(T serializableObject) where T : class
        {
            var serialized = string.Empty;
            var serializer = new XmlSerializer(serializableObject.GetType());

            var settings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true
            };

            using (var stringWriter = new StringWriter())
            {
                var xmlWriter = XmlWriter.Create(stringWriter, settings);
                serializer.Serialize(xmlWriter, serializableObject);
                serialized = stringWriter.ToString();
            }

            return serialized;
        }

        /// <summary>
        /// Buttons, labels and unnamed controls carry no restorable input, so they are dropped; the
        /// query is lazy and runs when AddRange consumes it.
        /// </summary>
        private static IEnumerable<ReportControl> GenerateControlsData(DocGeneratorDocumentViewModel docVM)
        {
            return docVM.ControlsViewModel
                .Where(x => !(x is DocGenatorButtonViewModel) && !(x is DocGeneratorLabelViewModel) && !string.IsNullOrEmpty(x.Name))
                .Select(ctrl => Mapper.Map<DocGeneratorControlViewModel, ReportControl>(ctrl as DocGeneratorControlViewModel));
        }

        /// <summary>
        /// pageIndex -1 prints every printable page; otherwise only printable pages up to and
        /// including it, e.g. pageIndex 2 keeps PageIndex 0, 1 and 2. A null DocumentId gets a
        /// fixed default, and a blank CustomerContact becomes empty.
        /// </summary>
        public static string GenerateXmlFileForCrystalReport(DocGeneratorDocumentViewModel generatedDocument, int pageIndex = -1)
        {
            var outputDoc = Mapper.Map<DocGeneratorDocumentViewModel, OutputDocument>(generatedDocument);
            if (outputDoc.DocumentId == null)
                outputDoc.DocumentId = "0000-0000-0000";
            outputDoc.CustomerContact = !string.IsNullOrWhiteSpace(generatedDocument.CustomerContact) ? generatedDocument.CustomerContact : string.Empty;
            var pages = generatedDocument.DocPages.Where(p => p.IsPrintable && (pageIndex == -1 || !(p.PageIndex > pageIndex))).ToList();

            outputDoc.Page.AddRange(pages.Select(GeneratePageData));
            // The itemHeader wrapper tags are stripped after serialization, leaving their child
            // elements in place of the wrapper.
            return SerializeDocument(outputDoc).Replace("<itemHeader>", string.Empty).Replace("</itemHeader>", string.Empty);
        }

        private static OutputReportPage GeneratePageData(DocGeneratorPageViewModel pageVM)
        {
            var outputPage = Mapper.Map<DocGeneratorPageViewModel, OutputReportPage>(pageVM);
            // A section is kept only if it is printable and has a printable subsection holding at
            // least one printable control, so empty sections never reach the report.
            var pageSections = pageVM.SectionsViewModel
                .Where(s => s.IsPrintable && s.DocSubSectionViewModel.Any(sub => sub.IsPrintable && sub.ControlViewModel.Any(c => c.IsPrintable))).ToList();
            outputPage.Sections.AddRange(pageSections.Select(GenerateSectionData));
            return outputPage;
        }

        private static OutputReportPageSection GenerateSectionData(DocGeneratorSectionViewModel secVM)
        {
            var sec = Mapper.Map<DocGeneratorSectionViewModel, OutputReportPageSection>(secVM);
            // The same printable-with-printable-control rule as at page level, applied to
            // subsections; each survivor is appended to sec by GenerateSubSectionData.
            secVM.DocSubSectionViewModel.Where(x => x.IsPrintable && x.ControlViewModel.Count(y => y.IsPrintable) > 0).ToList().ForEach(subSecVM => { GenerateSubSectionData(subSecVM, secVM, sec); });
            return sec;
        }

        /// <summary>
        /// Returns the ValueString of the first control whose Label matches exactly, or null when
        /// none does; subSec itself must not be null.
        /// </summary>
        private static string GetSubSecCtrlVal(DocGeneratorSubSectionViewModel subSec, string label)
        {
            return subSec.ControlViewModel.FirstOrDefault(x => x.Label == label)?.ValueString;
        }

        private static void GenerateSubSectionData(DocGeneratorSubSectionViewModel subsecVM, DocGeneratorSectionViewModel secVM, OutputReportPageSection sec)
        {
            var subSection = Mapper.Map<DocGeneratorSubSectionViewModel, OutputReportSubsection>(subsecVM);
            // True only when the label equals the name and the subsection is flagged as having an
            // empty or unprinted label.
            subSection.IsEmptyLabel = (subsecVM.IsEmptyLabel || subsecVM.LabelShouldNotBePrinted) && subsecVM.Label == subsecVM.Name;

            // Customer signature values are printed only through the MT branch below; without an
            // MT sibling they do not appear at all.
            if (subsecVM.Type == _customerSignatureIPac)
                return;

            if (subsecVM.Type == MTSignatureIPac)
            {
                // With a customer sibling, the MT subsection becomes a single combined control and
                // skips table and ordinary control output; without one, it falls through to normal
                // handling.
                if (secVM.DocSubSectionViewModel.FirstOrDefault(x => x.Type == _customerSignatureIPac) != null)
                {
                    var control = new OutputControl
                    {
                        Type = "IPacSignature",
                        MTRepresantiveLabel = "TRANSLATE[FinalizeInstallationMTRepresentativeSubSection]",
                        CustomerRepresantiveLabel = "TRANSLATE[FinalizeInstallationCustomerApprovalSubSection]",
                        SignatureLabel = "TRANSLATE[MTRepresentativeSignature_PRINTOUT]",
                        NameLabel = "TRANSLATE[MTRepresentativeName_PRINTOUT]",
                        FunctionLabel = "TRANSLATE[MTRepresentativeFunction]",
                        DateLabel = "TRANSLATE[CustomerRepresentativeSignatureDate]",
                        MTSignature = GetSubSecCtrlVal(subsecVM, "TRANSLATE[MTRepresentativeSignature]"),
                        MTDate = GetSubSecCtrlVal(subsecVM, "TRANSLATE[MTRepresentativeSignatureDate]"),
                        MTName = GetSubSecCtrlVal(subsecVM, "TRANSLATE[MTRepresentativeName]"),
            MTFunction = GetSubSecCtrlVal(subsecVM, "TRANSLATE[MTRepresentativeFunction]")
                    };
                    // The search runs over all subsections, printable or not, and the check above
                    // guarantees a match.
                    var customerSubSecVM = secVM.DocSubSectionViewModel.FirstOrDefault(x => x.Type == _customerSignatureIPac);
                    control.CustomerSignature = GetSubSecCtrlVal(customerSubSecVM, "TRANSLATE[CustomerRepresentativeSignature]");
                    control.CustomerDate = GetSubSecCtrlVal(customerSubSecVM, "TRANSLATE[CustomerRepresentativeSignatureDate]");
                    control.CustomerName = GetSubSecCtrlVal(customerSubSecVM, "TRANSLATE[CustomerRepresentativeName]");
                    control.CustomerFunction = GetSubSecCtrlVal(customerSubSecVM, "TRANSLATE[CustomerRepresentativeFunction]");
                    subSection.OutputControls.Add(control);
                    sec.Subsections.Add(subSection);
                    return;
                }
            }
            // The grid is added before the ordinary controls, so it comes first in OutputControls.
            GenerateTableControl(subsecVM, subSection);
            // Controls are emitted by row, then column; table-flagged ones are skipped here
            // because GenerateTableControl has already placed them.
            subsecVM.ControlViewModel.Where(PrintableControlsWhereClause).OrderBy(x => x.GridRow).ThenBy(x => x.GridCol).ToList().ForEach(ctrlVM =>
            {
                if (!ctrlVM.Table)
                {
                    var ctrl = Mapper.Map<DocGeneratorControlViewModel, OutputControl>(ctrlVM);
                    // ShowLabel with a label uses the label, ShowLabel without one falls back to
                    // Name, and otherwise the label is empty.
                    ctrl.label = ctrlVM.ShowLabel && !string.IsNullOrEmpty(ctrlVM.Label) ? ctrlVM.Label : (ctrlVM.ShowLabel ? ctrlVM.Name : string.Empty);
                    ctrl.Bold = ctrlVM is DocGeneratorLabelViewModel && (ctrlVM as DocGeneratorLabelViewModel).Bold;
                    ctrl.Name = ctrlVM.Name ?? string.Empty;
                    ctrl.GridCol = ctrlVM.GridCol;
                    ctrl.GridRow = ctrlVM.GridRow;
                    // Zero marks a non-grid control; InitXmlAttributes takes ctrl by ref, so it
                    // can set type-specific attributes or replace the instance before it is added.
                    ctrl.GridColsCount = 0;
                    ctrlVM.InitXmlAttributes(ref ctrl);
                    subSection.OutputControls.Add(ctrl);
                }
            });
            sec.Subsections.Add(subSection);
        }

        /// <summary>
        /// A printable control is kept when it has a non-empty ValueString, or when PrintWhenEmpty
        /// asks for it regardless of value.
        /// </summary>
        private static bool PrintableControlsWhereClause(DocGeneratorControlViewModel c)
        {
            return (c.IsPrintable && ((!c.PrintWhenEmpty && !string.IsNullOrEmpty(c.ValueString)) || c.PrintWhenEmpty));
        }

        private static void GenerateTableControl(DocGeneratorSubSectionViewModel subsecVM, OutputReportSubsection subSec)
        {
            // Grid cells are filtered by printability and device count only, so cells with empty
            // values stay in the grid.
            var ctrlVMs = subsecVM.ControlViewModel.FindAll(x => x.Table).Where(ExtractControlViewModelCondition).OrderBy(x => x.GridRow).ThenBy(x => x.GridCol).ToList();
            if (ctrlVMs.Count > 0)
            {
                ControlRow row = null;

                // Columns run from 0 to the highest GridCol, e.g. cells in columns 0 and 2 give 3
                // columns, and column 1 is filled with empty items.
                int numberOfColumns = ctrlVMs.Max(x => x.GridCol) + 1;

                var type = subsecVM.PrintAsRangeTable ? _rangeTable : _table;

                var dataTable = new OutputControl
                {
                    Type = type,
                    GridColsCount = numberOfColumns
                };

                for (int z = 0; z <= ctrlVMs.Max(x => x.GridCol); z++)
                {
                    // Only row-0 cells become headers; a column without one gets no header entry.
                    var ctrlItemHeader = ctrlVMs.FirstOrDefault(x => x.GridRow == 0 && x.GridCol == z);
                    if (ctrlItemHeader != null)
                    {
                        var itemHeader = new OutputControlItemHeader()
                        {
                            ColumnNumber = z,
                            Name = ctrlItemHeader.Name,
                            Value = ctrlItemHeader.ShowLabel ? ctrlItemHeader.Label : string.Empty
                        };
                        dataTable.ItemHeaders.Add(itemHeader);

                    }
                }

                // Row i reads cells at the GridRow of the i-th distinct data row, in ascending
                // order. Row 0 holds the headers.
                var rows = ctrlVMs.Where(z => z.GridRow > 0).GroupBy(x => x.GridRow).Select(y => new { Row = y.Key, Values = y.Max(z => z.ValueString) }).ToList();

                for (int i = 0; i < rows.Count(); i++)
                {
                    row = new ControlRow();

                    // RowNumber is the 1-based position, not the GridRow: GridRows 3 and 7 become
                    // rows 1 and 2.
                    row.RowNumber = i + 1;
                    for (int j = 0; j < numberOfColumns; j++)
                    {
                        var item = new ControlRowItem();

                        // SingleOrDefault throws if two cells share the same row and column.
                        var ctrlVM = ctrlVMs.SingleOrDefault(x => x.GridRow == rows[i].Row && x.GridCol == j);
                        string value = string.Empty;
                        if (ctrlVM != null)
                            value = ctrlVM.ValueString;

                        if (ctrlVM is DocGeneratorComparableViewModel)
                            item.PassFail = ((DocGeneratorComparableViewModel)ctrlVM).ComparismentResult.ToString();

                        item.Value = value;
                        // A missing cell yields an empty value with null Name, DataType and
                        // ControlType.
                        item.Name = ctrlVM?.Name;
                        item.ColumnNumber = j;
                        item.DataType = ctrlVM?.DataType.ToString();
                        item.ControlType = ctrlVM?.CurrentType.ToString();

                        // IsoValue holds a culture-independent form; when the control's generic
                        // value type does not match its DataType, the cast gives null and no
                        // IsoValue is set.
                        switch (ctrlVM?.DataType)
                        {
                            case DataType.Decimal:
                                if ((ctrlVM as DocGeneratorControlViewModel<decimal?>)?.Value != null)
                                    item.IsoValue = XmlConvert.ToString((ctrlVM as DocGeneratorControlViewModel<decimal?>).Value.Value);
                                break;
                            // Marking the value Unspecified keeps its clock time unchanged and
                            // only adds a UTC suffix, so a calendar date does not shift.
                            case DataType.Date:
                                if ((ctrlVM as DocGeneratorControlViewModel<DateTime?>)?.Value != null)
                                    item.IsoValue =
                                        XmlConvert.ToString(DateTime.SpecifyKind((ctrlVM as DocGeneratorControlViewModel<DateTime?>).Value.Value, DateTimeKind.Unspecified),
                                            XmlDateTimeSerializationMode.Utc);
                                break;
                            // Marking the value Local makes the Utc mode convert it by the
                            // machine's offset from UTC.
                            case DataType.DateTime:
                                var controlViewModel = ctrlVM as DocGeneratorControlViewModel<DateTime?>;
                                if (controlViewModel != null)
                                {
                                    if (controlViewModel.Value != null)
                                        item.IsoValue = XmlConvert.ToString(DateTime.SpecifyKind(controlViewModel.Value.Value, DateTimeKind.Local),
                                            XmlDateTimeSerializationMode.Utc);
                                }
                                break;
                        }

                        row.item.Add(item);
                    }
                    dataTable.row.Add(row);
                }

                subSec.OutputControls.Add(dataTable);
            }
        }

        /// <summary>
        /// A Type containing the device prefix and a digit is parsed, after the prefix is removed,
        /// as a device number, else -1; the cell is kept while the document has at least that many
        /// peripheral devices. For example, the prefix followed by 3 with two devices is dropped.
        /// int.Parse throws if the remainder is not a plain integer.
        /// </summary>
        private static bool ExtractControlViewModelCondition(DocGeneratorControlViewModel y)
        {
            var type = (!string.IsNullOrEmpty(y.Type) && y.Type.Contains(DocGeneratorDevice.DevicePrefix) && y.Type.Any(c => char.IsDigit(c))) ? int.Parse(y.Type.Replace(DocGeneratorDevice.DevicePrefix, string.Empty)) : -1;

            return y.IsPrintable && !(y.DocVM.PeripherialDevices.Count < type);
        }
    }
}
