/*
 * Holds a string value with a maximum length and an optional ASCII-only mode, and each setting
 * raises PropertyChanged only when it actually changes. CleanUpValue applies both rules to a
 * candidate string, truncating first and then replacing characters above 127. It returns the
 * cleaned string and does not store it in Value.
 */
using System.Linq;

namespace lib.WpfExtensions.Core.Data
{
    public class StringUIData : UIData<string>, IStringUIData
    {
        /// <summary>
        /// Defaults to int.MaxValue, so no truncation happens unless a limit is set.
        /// </summary>
        private int _maxLength = int.MaxValue;
        private bool _allowOnlyAscii;
        /// <summary>
        /// Used in place of each non-ASCII character when AllowOnlyAscii is true.
        /// </summary>
        private char _nonAsciiReplacementCharacter = '?';

        [System.Reflection.Obfuscation(Exclude = true)]
        public int MaxLength
        {
            get
            {
                return _maxLength;
            }
            set
            {
                if (_maxLength != value)
                {
                    _maxLength = value;
                    OnPropertyChanged("MaxLength");
                }
            }
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        public bool AllowOnlyAscii
        {
            get
            {
                return _allowOnlyAscii;
            }
            set
            {
                if (_allowOnlyAscii != value)
                {
                    _allowOnlyAscii = value;
                    OnPropertyChanged("AllowOnlyAscii");
                }
            }
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        public char NonAsciiReplacementCharacter
        {
            get
            {
                return _nonAsciiReplacementCharacter;
            }
            set
            {
                if (_nonAsciiReplacementCharacter != value)
                {
                    _nonAsciiReplacementCharacter = value;
                    OnPropertyChanged("NonAsciiReplacementCharacter");
                }
            }
        }

        public string CleanUpValue(string value)
        {
            if (value == null)
                return null;

            // Replacement maps each char to exactly one char, so the result never grows past
            // MaxLength after truncation.
            string result = TrimToMaxLength(value);

            if (AllowOnlyAscii)
                result = ReplaceNonAsciiCharacters(result);

            return result;
        }

        private string TrimToMaxLength(string value)
        {
            // Truncate the value if it is too long.
            if (value.Length > MaxLength)
            {
                // Example: with MaxLength 3, "abcdef" becomes "abc".
                return value.Substring(0, MaxLength);
            }

            // No trimming required.
            return value;
        }

        private string ReplaceNonAsciiCharacters(string value)
        {
            // Works per UTF-16 char, so any char above 127 is replaced and a surrogate pair
            // becomes two replacement characters; for example, "café" with '?' becomes "caf?".
            var cleanChars = from ch in value
                             select ch > (char) 127 ? NonAsciiReplacementCharacter : ch;

            return new string(cleanChars.ToArray());
        }
    }
}
