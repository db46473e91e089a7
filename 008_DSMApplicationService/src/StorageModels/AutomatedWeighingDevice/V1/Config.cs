using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.ValueMap;
using PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using System.CodeDom.Compiler;
using PRIRONOR.VersionedXml;

namespace DSMApplication.Service.StorageModels.AutomatedWeighingDevice.V1
{
    [Serializable]
    [GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [DebuggerStepThroughAttribute]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.vendor.example/pe/AutomatedWeighingConfig/V1")]
    [XmlRootAttribute(Namespace = "http://www.vendor.example/pe/AutomatedWeighingConfig/V1", IsNullable = false)]
    public class Config
    {
        private Conveyor[] conveyorField;
        private decimal beltSpeedField;
        private decimal laneWidthField;
        private bool IsBidirectionalField;

        [XmlElementAttribute("Conveyor")]
        public Conveyor[] Conveyor
        {
            get
            {
                return this.conveyorField;
            }
            set
            {
                this.conveyorField = value;
            }
        }

        [XmlAttributeAttribute()]
        public decimal BeltSpeed
        {
            get
            {
                return this.beltSpeedField;
            }
            set
            {
                this.beltSpeedField = value;
            }
        }

        [XmlAttributeAttribute()]
        public decimal LaneWidth
        {
            get
            {
                return this.laneWidthField;
            }
            set
            {
                this.laneWidthField = value;
            }
        }

        [XmlAttributeAttribute()]
        public bool IsBidirectional
        {
            get
            {
                return this.IsBidirectionalField;
            }
            set
            {
                this.IsBidirectionalField = value;
            }
        }
    }

    [Serializable]
    [GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [DebuggerStepThroughAttribute]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.vendor.example/pe/AutomatedWeighingConfig/V1")]
    [XmlRootAttribute(Namespace = "http://www.vendor.example/pe/AutomatedWeighingConfig/V1", IsNullable = false)]
    public class Lane
    {
        private Conveyor[] conveyorField;
        private int numberField;
        private decimal beltSpeedField;
        private decimal scaleWidthField;

        [XmlElementAttribute("Conveyor")]
        public Conveyor[] Conveyor
        {
            get
            {
                return this.conveyorField;
            }
            set
            {
                this.conveyorField = value;
            }
        }

        [XmlAttributeAttribute()]
        public int number
        {
            get
            {
                return this.numberField;
            }
            set
            {
                this.numberField = value;
            }
        }

        [XmlAttributeAttribute()]
        public decimal BeltSpeed
        {
            get
            {
                return this.beltSpeedField;
            }
            set
            {
                this.beltSpeedField = value;
            }
        }

        [XmlAttributeAttribute()]
        public decimal ScaleWidth
        {
            get
            {
                return this.scaleWidthField;
            }
            set
            {
                this.scaleWidthField = value;
            }
        }
    }

    [Serializable]
    [GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [DebuggerStepThroughAttribute]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.vendor.example/pe/AutomatedWeighingConfig/V1")]
    [XmlRootAttribute(Namespace = "http://www.vendor.example/pe/AutomatedWeighingConfig/V1", IsNullable = false)]
    public class Conveyor
    {
        private Range[] rangeField;
        private int numberField;
        private InstrumentType instrumentTypeField;
        private bool sumScaleField;
        private decimal lengthField;

        [XmlElementAttribute("Range")]
        public Range[] Range
        {
            get
            {
                return this.rangeField;
            }
            set
            {
                this.rangeField = value;
            }
        }

        [XmlAttributeAttribute()]
        public int number
        {
            get
            {
                return this.numberField;
            }
            set
            {
                this.numberField = value;
            }
        }

        [XmlAttributeAttribute()]
        public InstrumentType instrumentType
        {
            get
            {
                return this.instrumentTypeField;
            }
            set
            {
                this.instrumentTypeField = value;
            }
        }

        [XmlAttributeAttribute()]
        public bool sumScale
        {
            get
            {
                return this.sumScaleField;
            }
            set
            {
                this.sumScaleField = value;
            }
        }

        [XmlAttributeAttribute()]
        public decimal length
        {
            get
            {
                return this.lengthField;
            }
            set
            {
                this.lengthField = value;
            }
        }
    }

    [Serializable]
    [GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [DebuggerStepThroughAttribute]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.vendor.example/pe/AutomatedWeighingConfig/V1")]
    [XmlRootAttribute(Namespace = "http://www.vendor.example/pe/AutomatedWeighingConfig/V1", IsNullable = false)]
    public class Range
    {
        private decimal capacityField;
        private decimal dField;
        private decimal eField;
        private bool eFieldSpecified;
        private decimal highResDField;
        private bool highResDFieldSpecified;

        [XmlAttributeAttribute()]
        public decimal capacity
        {
            get
            {
                return this.capacityField;
            }
            set
            {
                this.capacityField = value;
            }
        }

        [XmlAttributeAttribute()]
        public decimal d
        {
            get
            {
                return this.dField;
            }
            set
            {
                this.dField = value;
            }
        }

        [XmlAttributeAttribute()]
        public decimal e
        {
            get
            {
                return this.eField;
            }
            set
            {
                this.eField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool eSpecified
        {
            get
            {
                return this.eFieldSpecified;
            }
            set
            {
                this.eFieldSpecified = value;
            }
        }

        [XmlAttributeAttribute()]
        public decimal highResD
        {
            get
            {
                return this.highResDField;
            }
            set
            {
                this.highResDField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool highResDSpecified
        {
            get
            {
                return this.highResDFieldSpecified;
            }
            set
            {
                this.highResDFieldSpecified = value;
            }
        }
    }
}
