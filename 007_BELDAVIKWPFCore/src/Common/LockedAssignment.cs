using System;

namespace BELDAVIK.WPF.Core.Common
{
    /// <summary>
    /// The assignment the technician has open (locked) in the assignment wizard. The sync marks it
    /// deleted when the server deleted it; DeletionOccured then tells the open wizard, with the
    /// assignment identifier.
    /// </summary>
    public static class LockedAssignment
    {
        private static bool _isAssignmentDeleted;

        public static event EventHandler<string> DeletionOccured;

        public static string CSAAssignmentId { get; set; }

        public static string CSAServiceOrderId { get; set; }

        public static bool IsAssignmentDeleted
        {
            get { return _isAssignmentDeleted; }
            set
            {
                _isAssignmentDeleted = value;
                if (value)
                {
                    DeletionOccured?.Invoke(null, CSAAssignmentId);
                }
            }
        }

        public static void ClearLockedAssignmentValues()
        {
            CSAAssignmentId = null;
            CSAServiceOrderId = null;
            _isAssignmentDeleted = false;
        }
    }
}
