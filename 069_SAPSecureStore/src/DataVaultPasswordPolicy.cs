using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.ComponentModel;

namespace SAP.SecureStore
{
    /// <summary>
    /// Defines the password requirements of the datavault.
    /// </summary>
    [DataContract]
    public sealed class DataVaultPasswordPolicy : INotifyPropertyChanged
    {
        internal static string PasswordPolicyEnabled = "PasswordPolicyEnabled";
        internal static string PasswordPolicyDefaultPasswordAllowed = "PasswordPolicyDefaultPasswordAllowed";
        internal static string PasswordPolicyMinLength = "PasswordPolicyMinLength";
        internal static string PasswordPolicyDigitRequired = "PasswordPolicyDigitRequired";
        internal static string PasswordPolicyUpperRequired = "PasswordPolicyUpperRequired";
        internal static string PasswordPolicyLowerRequired = "PasswordPolicyLowerRequired";
        internal static string PasswordPolicySpecialRequired = "PasswordPolicySpecialRequired";
        internal static string PasswordPolicyExpiresInNDays = "PasswordPolicyExpiresInNDays";
        internal static string PasswordPolicyMinUniqueChars = "PasswordPolicyMinUniqueChars";
        internal static string PasswordPolicyLockTimeout = "PasswordPolicyLockTimeout";
        internal static string PasswordPolicyRetryLimit = "PasswordPolicyRetryLimit";

        private void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, and invoking it would throw
            // NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Constructs a new instance with default password policy settings.
        /// </summary>
        public DataVaultPasswordPolicy()
        {
            // These defaults apply only to new instances. DataContractSerializer does not run
            // constructors, so a member missing from deserialized bytes stays at zero or false
            // (RetryLimit 0, IsEnabled false, MinLength 0) instead of these values.
            IsDefaultPasswordAllowed = true;
            MinLength = 8;
            HasDigits = false;
            HasUppercaseLetter = false;
            HasLowercaseLetters = false;
            HasSpecialLetters = false;
            MinUniqueChars = 0;
            // The largest uint, 4294967295, so by default the retry count is effectively
            // unbounded.
            RetryLimit = uint.MaxValue;
            LockTimeout = 0;
            ExpirationDays = 0;
            IsEnabled = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Determines whether the password must have digits.
        /// </summary>
        [DataMember]
        public bool HasDigits { get; set; }
        /// <summary>
        /// Determines whether the password must have lower case letters.
        /// </summary>
        [DataMember]
        public bool HasLowercaseLetters { get; set; }
        /// <summary>
        /// Determines whether the password must have special letters.
        /// </summary>
        [DataMember]
        public bool HasSpecialLetters { get; set; }
        /// <summary>
        /// Determines whether the password must have uppper case letters.
        /// </summary>
        [DataMember]
        public bool HasUppercaseLetter { get; set; }

        /// <summary>
        /// Determines whether the default password is allowed to be used.
        /// </summary>
        private bool isDefaultPasswordAllowed;
        /// <summary>
        /// The contract member is the property, so deserialization goes through the setter below
        /// and raises its notification.
        /// </summary>
        [DataMember]
        public bool IsDefaultPasswordAllowed
        {
            get { return isDefaultPasswordAllowed; }
            set
            {
                isDefaultPasswordAllowed = value;
                // Only this property raises PropertyChanged. Changes to the other properties are
                // not announced to listeners.
                NotifyPropertyChanged("IsDefaultPasswordAllowed");
            }
        }
        /// <summary>
        /// Determines whether the password policy is enabled
        /// </summary>
        [DataMember]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Specifies the number of days that it takes for the password to expire.
        /// </summary>
        [DataMember]
        public uint ExpirationDays { get; set; }

        /// <summary>
        /// Secifies how long in seconds that the data vault is locked when the retry limit is reached.
        /// </summary>
        [DataMember]
        public uint LockTimeout { get; set; }

        /// <summary>
        /// Specifies the minimum number of characters that the password must have.
        /// </summary>
        [DataMember]
        public uint MinLength { get; set; }

        /// <summary>
        /// Specifies the minimum number of unique letters that the password must have.
        /// </summary>
        [DataMember]
        public uint MinUniqueChars { get; set; }

        /// <summary>
        /// Specifies the number of retries that the user may attempt when specifying a password.
        /// </summary>
        [DataMember]
        public uint RetryLimit { get; set; }

        internal byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                DataContractSerializer dcs = new DataContractSerializer(typeof(DataVaultPasswordPolicy));
                // Writes DataContract XML holding every DataMember property. The event is not a
                // member, so handlers are never written.
                dcs.WriteObject(stream, this);
                stream.Seek(0, SeekOrigin.Begin);
                return stream.ToArray();
            }
        }

        internal static DataVaultPasswordPolicy Deserialize(byte[] serializedPolicy)
        {
            var dcs = new DataContractSerializer(typeof(DataVaultPasswordPolicy));
            using (var stream = new MemoryStream(serializedPolicy))
            {
                // Throws SerializationException when the bytes are not a valid contract for this
                // type. A null array makes the MemoryStream constructor throw
                // ArgumentNullException.
                return (DataVaultPasswordPolicy)dcs.ReadObject(stream);
            }
        }
    }
}
