namespace SAP.SecureStore
{
    /// <summary>
    /// An error of a <see cref="DataVault"/> operation, with its kind.
    /// </summary>
    public interface IDataVaultException
    {
        DataVaultExceptionType Type { get; }
    }

    /// <summary>
    /// Kinds of <see cref="DataVault"/> errors.
    /// </summary>
    public enum DataVaultExceptionType
    {
        Unknown = 0,
        InvalidArg,
        VaultAlreadyExists,
        VaultDoesNotExist,
        Locked,
        InvalidPassword,
        PasswordRequired,
        PasswordUnderMinLength,
        PasswordRequiresDigit,
        PasswordRequiresUpper,
        PasswordRequiresLower,
        PasswordRequiresSpecial,
        PasswordUnderMinUnique,
        KeyIsNull,
        KeyDoesNotExist,
        IoReadError,
        IoWriteError,
        InputStreamNotOpen,
        OutputStreamNotOpen
    }
}
