/*
 * Builds a token value from four dot-separated parts: the Base64 of the subject, the issue ticks,
 * the expiration ticks, and the algorithm's output over the first three. Reading, validating,
 * extending and revoking all parse a value back through TryRead, which recomputes that output and
 * merges in any recorded extension. Validate layers revocation and the time checks on top of that.
 * Extensions and revocations live in two dictionaries keyed by the full token value, so they are
 * lost with the instance and are seen only by callers sharing it.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.ServiceModel;
using System.Text;
using PRIRONOR.TD.Contracts.Tokens.Faults;

namespace PRIRONOR.TD.Contracts.Tokens.Impl
{
    /// <summary>
    /// Issues and checks self-contained tokens: the value holds the subject, the issue and expiration times and
    /// the algorithm's hash over them, so a token whose value was changed fails the integrity check.
    /// Extensions and revocations are kept in memory by this (singleton) store.
    /// </summary>
    public class BaseValidationTokenStore : IValidationTokenStore
    {
        private const char Separator = '.';

        private readonly IValidationTokenAlgorithm _algorithm;
        private readonly IValidationTokenConfiguration _configuration;
        private readonly IValidationTokenFactory _tokenFactory;
        /// <summary>
        /// Keyed by the exact value, compared ordinally. An entry replaces the expiration encoded
        /// in the value, so extending never changes the value the client holds.
        /// </summary>
        private readonly ConcurrentDictionary<string, DateTimeOffset> _extendedExpirations = new ConcurrentDictionary<string, DateTimeOffset>(StringComparer.Ordinal);
        /// <summary>
        /// Only the key matters, since every stored flag is true. This class never removes entries.
        /// </summary>
        private readonly ConcurrentDictionary<string, bool> _revoked = new ConcurrentDictionary<string, bool>(StringComparer.Ordinal);

        public BaseValidationTokenStore(IValidationTokenAlgorithm algorithm, IValidationTokenConfiguration configuration, IValidationTokenFactory tokenFactory)
        {
            _algorithm = algorithm ?? throw new ArgumentNullException(nameof(algorithm));
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            _tokenFactory = tokenFactory ?? throw new ArgumentNullException(nameof(tokenFactory));
        }

        public IValidationToken IssueToken(string subject)
        {
            if (string.IsNullOrEmpty(subject))
                throw new ArgumentNullException(nameof(subject));

            // Ticks are UTC. With the default one-day period, a token issued at ticks T expires at
            // T + 864,000,000,000.
            var issued = DateTimeOffset.UtcNow;
            var expires = issued + _configuration.TokenExpirationPeriod;
            // Base64 uses only letters, digits, +, / and =, and the tick counts are plain digits,
            // so none of the first three parts contains a dot. TryRead's split therefore finds
            // four parts as long as the algorithm's output has no dot.
            var body = string.Join(Separator.ToString(),
                Convert.ToBase64String(Encoding.UTF8.GetBytes(subject)),
                issued.UtcTicks.ToString(CultureInfo.InvariantCulture),
                expires.UtcTicks.ToString(CultureInfo.InvariantCulture));
            return _tokenFactory.CreateToken(body + Separator + _algorithm.Compute(body));
        }

        /// <summary>
        /// Throws for empty or malformed values but not for revoked or expired ones. It returns the
        /// possibly extended expiration.
        /// </summary>
        public DateTime CheckTokenValidTime(IValidationToken token) =>
            GetTokenData(token).ExpirationTimeUtc.UtcDateTime;

        public IValidationTokenData GetTokenData(IValidationToken token)
        {
            TokenData data;
            var result = TryRead(token, out data);
            // Besides Valid, TryRead can only give Empty or Invalid. Revoked and expired tokens
            // therefore still yield their data here.
            if (result == TokenValidationResult.Empty || result == TokenValidationResult.Invalid)
                throw InvalidToken(result);
            return data;
        }

        public DateTime ExtendToken(IValidationToken token)
        {
            // Revoked and expired tokens are refused, so a token can be extended only while its
            // current, possibly already extended, expiration lies in the future.
            var result = Validate(token);
            if (result != TokenValidationResult.Valid && result != TokenValidationResult.Expiring)
                throw InvalidToken(result);

            var data = GetTokenData(token);
            var now = DateTimeOffset.UtcNow;
            // Tokens can be extended only within the extension period after they were issued.
            if (now >= data.IssuedAtUtc + _configuration.TokenExtensionPeriod)
                throw InvalidToken(TokenValidationResult.Expired);

            // With the defaults, a token issued on day 0 can be extended until just before day 7.
            // Each extension sets the expiry to now plus one day, so the latest possible expiry is
            // just under day 8.
            var expires = now + _configuration.TokenExpirationPeriod;
            // Overwrites any earlier extension. The value is not reissued, so the client keeps
            // sending the same token.
            _extendedExpirations[token.Value] = expires;
            return expires.UtcDateTime;
        }

        public void RevokeToken(IValidationToken token)
        {
            // Called only for its check: empty or malformed tokens throw instead of being
            // recorded. Already revoked or expired tokens are recorded again without error.
            GetTokenData(token);
            _revoked[token.Value] = true;
        }

        public TokenValidationResult Validate(IValidationToken token)
        {
            TokenData data;
            var result = TryRead(token, out data);
            if (result != TokenValidationResult.Valid)
                return result;

            // Revocation is checked before expiry, so a revoked token reports Revoked even after
            // it has expired.
            if (_revoked.ContainsKey(token.Value))
                return TokenValidationResult.Revoked;

            var now = DateTimeOffset.UtcNow;
            if (now >= data.ExpirationTimeUtc)
                return TokenValidationResult.Expired;
            // With the defaults, a token with 30 minutes left is Expiring. One with exactly one
            // hour left is Expiring too, because the comparison includes equality.
            if (data.ExpirationTimeUtc - now <= _configuration.TokenExpirationThreshold)
                return TokenValidationResult.Expiring;
            return TokenValidationResult.Valid;
        }

        private TokenValidationResult TryRead(IValidationToken token, out TokenData data)
        {
            data = null;
            if (token == null || string.IsNullOrEmpty(token.Value))
                return TokenValidationResult.Empty;

            // A value with extra or missing dots gives a part count other than 4 and is rejected
            // before the algorithm runs.
            var parts = token.Value.Split(Separator);
            if (parts.Length != 4)
                return TokenValidationResult.Invalid;

            var body = string.Join(Separator.ToString(), parts[0], parts[1], parts[2]);
            // The fourth part must equal the algorithm's output recomputed over the first three,
            // compared ordinally.
            if (!string.Equals(_algorithm.Compute(body), parts[3], StringComparison.Ordinal))
                return TokenValidationResult.Invalid;

            long issuedTicks, expiresTicks;
            string subject;
            try
            {
                subject = Encoding.UTF8.GetString(Convert.FromBase64String(parts[0]));
            }
            catch (FormatException)
            {
                return TokenValidationResult.Invalid;
            }
            // NumberStyles.None admits only digits, so signs, spaces and group separators fail to
            // parse. The upper bounds keep the DateTimeOffset constructors below from throwing for
            // ticks past the maximum.
            if (!long.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out issuedTicks)
                || !long.TryParse(parts[2], NumberStyles.None, CultureInfo.InvariantCulture, out expiresTicks)
                || issuedTicks > DateTimeOffset.MaxValue.UtcTicks || expiresTicks > DateTimeOffset.MaxValue.UtcTicks)
                return TokenValidationResult.Invalid;

            DateTimeOffset expires;
            // An extension recorded for this exact value takes precedence over the expiration
            // encoded in it.
            if (!_extendedExpirations.TryGetValue(token.Value, out expires))
                expires = new DateTimeOffset(expiresTicks, TimeSpan.Zero);

            data = new TokenData(subject, new DateTimeOffset(issuedTicks, TimeSpan.Zero), expires);
            return TokenValidationResult.Valid;
        }

        /// <summary>
        /// The fault detail and the fault reason both name the result, for example "The validation
        /// token is not accepted: Expired."
        /// </summary>
        private static FaultException<InvalidTokenFault> InvalidToken(TokenValidationResult result) =>
            new FaultException<InvalidTokenFault>(
                new InvalidTokenFault { ValidationResult = result, Message = $"The validation token is not accepted: {result}." },
                $"The validation token is not accepted: {result}.");

        private sealed class TokenData : IValidationTokenData
        {
            public TokenData(string subject, DateTimeOffset issuedAtUtc, DateTimeOffset expirationTimeUtc)
            {
                Subject = subject;
                IssuedAtUtc = issuedAtUtc;
                ExpirationTimeUtc = expirationTimeUtc;
            }

            public string Subject { get; }

            public DateTimeOffset IssuedAtUtc { get; }

            public DateTimeOffset ExpirationTimeUtc { get; }
        }
    }
}
