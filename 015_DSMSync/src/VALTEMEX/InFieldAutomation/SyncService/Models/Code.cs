/*
 * Status codes for the in-field automation sync models, written by protobuf-net as their numbers.
 * Ok is zero, which is also the default of any Code field, so a status that was never set reads as
 * Ok.
 */
namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
    using ProtoBuf;

    /// <summary>
    /// Holds the same values as VALTEMEX.Device.SyncService.Models.Code but is a separate type, so
    /// moving between them needs an explicit cast.
    /// </summary>
    [ProtoContract()]
    public enum Code
    {
        [ProtoEnum(Name = @"OK")]
        Ok = 0,
        [ProtoEnum(Name = @"CANCELLED")]
        Cancelled = 1,
        [ProtoEnum(Name = @"UNKNOWN")]
        Unknown = 2,
        [ProtoEnum(Name = @"INVALID_ARGUMENT")]
        InvalidArgument = 3,
        [ProtoEnum(Name = @"DEADLINE_EXCEEDED")]
        DeadlineExceeded = 4,
        [ProtoEnum(Name = @"NOT_FOUND")]
        NotFound = 5,
        [ProtoEnum(Name = @"ALREADY_EXISTS")]
        AlreadyExists = 6,
        [ProtoEnum(Name = @"PERMISSION_DENIED")]
        PermissionDenied = 7,
        /// <summary>
        /// This member is 16, although it sits between 7 and 8, so DataLoss at 15 is not the
        /// largest value; a check such as value &lt;= 15 would reject Unauthenticated.
        /// </summary>
        [ProtoEnum(Name = @"UNAUTHENTICATED")]
        Unauthenticated = 16,
        [ProtoEnum(Name = @"RESOURCE_EXHAUSTED")]
        ResourceExhausted = 8,
        [ProtoEnum(Name = @"FAILED_PRECONDITION")]
        FailedPrecondition = 9,
        [ProtoEnum(Name = @"ABORTED")]
        Aborted = 10,
        [ProtoEnum(Name = @"OUT_OF_RANGE")]
        OutOfRange = 11,
        [ProtoEnum(Name = @"UNIMPLEMENTED")]
        Unimplemented = 12,
        [ProtoEnum(Name = @"INTERNAL")]
        Internal = 13,
        [ProtoEnum(Name = @"UNAVAILABLE")]
        Unavailable = 14,
        [ProtoEnum(Name = @"DATA_LOSS")]
        DataLoss = 15
    }
}
