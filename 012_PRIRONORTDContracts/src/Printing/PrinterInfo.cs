/*
 * Carries one printer's name, state flags and supported resolutions and page sizes as a WCF data
 * contract, so the printing service can send it to clients. Only the name is required when
 * constructing one in code; every other member starts at its default and is filled in through its
 * setter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Printing {
    /// <summary>
    /// A printer with its state flags and capabilities, as the printing service reports it
    /// </summary>
    [DataContract]
    public class PrinterInfo {

        /// <summary>
        /// The null check runs only when code calls this constructor. The data contract serializer
        /// creates instances without running a constructor, so a received PrinterInfo can still
        /// carry a null Name, and the public setter can also clear it later.
        /// </summary>
        public PrinterInfo(string name) {
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        /// <summary>
        /// Printer name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// <c>true</c> for the system's default printer
        /// </summary>
        [DataMember]
        public bool IsDefault { get; set; }

        /// <summary>
        /// Each flag is its own data member, so any combination can be true at the same time. All
        /// of them stay false unless the reporting side sets them.
        /// </summary>
        [DataMember] public bool IsPendingDeletion { get; set; }
        [DataMember] public bool IsOffline { get; set; }
        [DataMember] public bool IsNotAvailable { get; set; }
        [DataMember] public bool HasPaperProblem { get; set; }
        [DataMember] public bool HasToner { get; set; }
        [DataMember] public bool IsBusy { get; set; }
        [DataMember] public bool IsDoorOpened { get; set; }
        [DataMember] public bool IsIOActive { get; set; }
        [DataMember] public bool IsInError { get; set; }
        [DataMember] public bool IsInitializing { get; set; }
        [DataMember] public bool IsOutOfMemory { get; set; }
        [DataMember] public bool IsOutOfPaper { get; set; }
        [DataMember] public bool IsOutputBinFull { get; set; }
        [DataMember] public bool IsPaperJammed { get; set; }
        [DataMember] public bool IsPaused { get; set; }
        [DataMember] public bool IsPowerSaveOn { get; set; }
        [DataMember] public bool IsPrinting { get; set; }
        [DataMember] public bool IsProcessing { get; set; }
        [DataMember] public bool IsQueued { get; set; }
        [DataMember] public bool IsServerUnknown { get; set; }
        [DataMember] public bool IsTonerLow { get; set; }
        [DataMember] public bool IsWaiting { get; set; }
        [DataMember] public bool IsWarmingUp { get; set; }
        [DataMember] public bool NeedUserIntervention { get; set; }
        [DataMember] public bool PagePunt { get; set; }

        /// <summary>
        /// Resolutions the printer supports
        /// </summary>
        [DataMember]
        public IEnumerable<PrinterResolutionCapability> ResolutionCapabilities { get; set; }

        /// <summary>
        /// Paper sizes the printer supports
        /// </summary>
        [DataMember]
        public IEnumerable<PrinterPageSize> PageSizes { get; set; }

        /// <summary>
        /// Only four of the flags appear here, and bools format as True/False. For example, a
        /// printer named P that is default and busy gives "P (default: True, offline: False, in
        /// error: False, busy: True)".
        /// </summary>
        public override string ToString() =>
            $"{Name} (default: {IsDefault}, offline: {IsOffline}, in error: {IsInError}, busy: {IsBusy})";
    }
}
