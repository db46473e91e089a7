using System;
using System.Diagnostics.CodeAnalysis;

namespace BELDAVIK.WPF.Core.FormValidation
{
    /// <summary>
    /// Used to validate BoundDateControl's.  This could also be used to
    /// validate other date controls.
    /// </summary>
    public class DateValidator : BaseValidator
    {
        private string _format = "";
        private DateTime _minDate = DateTime.MinValue;
        private DateTime _maxDate = DateTime.MaxValue;
        private bool _allowPriorDate;

        public DateValidator()
        {}

        /// <summary>
        /// Validates the date
        /// </summary>
        /// <param name="controlText"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override bool PerformValidation(string controlText)
        {
            try
            {
                // Expects exactly three parts separated by "/". A one-digit first or second part
                // gets a leading zero, so with Format "dd/MM/yyyy" the text "5/3/2015" is checked
                // as "05/03/2015".
                string[] timeParts = controlText.Split(new[] { "/" }, StringSplitOptions.None);
                if (timeParts.Length != 3)
                    return false;
                timeParts[0] = timeParts[0].Length == 2 ? timeParts[0] : timeParts[0].Insert(0, "0");
                timeParts[1] = timeParts[1].Length == 2 ? timeParts[1] : timeParts[1].Insert(0, "0");
                controlText = timeParts[0] + "/" + timeParts[1] + "/" + timeParts[2];

                // A null provider means the current culture's conventions apply. Only
                // FormatException is caught here.
                DateTime dt = DateTime.ParseExact(controlText, Format, null);
                // Bounds are inclusive and compare the full date and time.
                if (dt < _minDate || dt > _maxDate)
                    return false;
                if (!AllowPriorDate)
                {
                    // Today is rejected as well, so only dates from tomorrow on pass.
                    if (dt.Date <= DateTime.Now.Date)
                        return false;
                }
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The format to use when validating the date
        /// string specified.
        /// </summary>
        public string Format
        {
            get { return _format; }
            set { _format = value; }
        }

        /// <summary>
        /// The minimum date in the format specified by Format
        /// </summary>
        public string MinimumDate
        {
            get
            {
                // Falls back to the short date pattern when Format cannot format the date.
                try
                {
                    return (_minDate.ToString(_format));
                }
                catch (FormatException)
                {
                    return (_minDate.ToShortDateString());
                }
            }
            // Parsed with the Format in effect at that moment, so Format must be set first. Text
            // that does not parse is ignored and the previous bound stays.
            set
            {
                try
                {
                    _minDate = DateTime.ParseExact(value, _format, null);
                }
                catch (FormatException)
                {}
            }
        }

        /// <summary>
        /// The maximum date in the format specified by Format
        /// </summary>
        public string MaximumDate
        {
            get
            {
                try
                {
                    return (_maxDate.ToString(_format));
                }
                catch (FormatException)
                {
                    return (_maxDate.ToShortDateString());
                }
            }
            // Follows the same rules as MinimumDate.
            set
            {
                try
                {
                    _maxDate = DateTime.ParseExact(value, _format, null);
                }
                catch (FormatException)
                {}
            }
        }

        /// <summary>
        /// Whether or not to allow the user to choose a previous date
        /// </summary>
        public bool AllowPriorDate
        {
            get { return (_allowPriorDate); }
            set { _allowPriorDate = value; }
        }
    }
}
