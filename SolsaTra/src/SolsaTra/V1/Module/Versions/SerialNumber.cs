/*
 * Stores a serial number as three immutable long parts: year, week and incremental number. It is
 * compared and hashed on all three parts and printed in a fixed padded layout. Empty is the
 * default value.
 */
using System;

namespace SolsaTra.V1.Module.Versions
{
    /// <summary>Serial number that consists of a year, week and an incremental number</summary>
    [Serializable]
    public struct SerialNumber: IEquatable<SerialNumber>
    {
        private readonly long _incrementalNumber;
        private readonly long _week;
        private readonly long _year;

        public static SerialNumber Empty
        {
            get { return new SerialNumber(); }
        }

        public long IncrementalNumber
        {
            get { return _incrementalNumber; }
        }

        public long Week
        {
            get { return _week; }
        }

        public long Year
        {
            get { return _year; }
        }

        /// <summary>
        /// Arguments come in year, week, number order. No ranges are checked, so a week of 60 or a
        /// negative year is stored as given.
        /// </summary>
        public SerialNumber(long year, long week, long incrementalNumber)
        {
            _year = year;
            _incrementalNumber = incrementalNumber;
            _week = week;
        }

        public override string ToString()
        {
            // Year and week are padded to two digits and the number to four. For example, year 9,
            // week 5, number 42 prints "0905 0042". Padding never truncates, so year 2019 prints
            // as "201905 0042".
            return string.Format("{0:00}{1:00} {2:0000}", Year, Week, IncrementalNumber);
        }

        public override bool Equals(Object obj)
        {
            if (Object.ReferenceEquals(null, obj))
            {
                return false;
            }
            if (obj.GetType() != typeof (SerialNumber))
            {
                return false;
            }
            return Equals((SerialNumber) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Folds the three parts in one after another with the 397 multiplier, so each part
                // is weighted by its position rather than all three being simply XORed.
                var hashCode = _incrementalNumber.GetHashCode();
                hashCode = (hashCode*397) ^ _week.GetHashCode();
                hashCode = (hashCode*397) ^ _year.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(SerialNumber left, SerialNumber right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(SerialNumber left, SerialNumber right)
        {
            return !left.Equals(right);
        }

        public bool Equals(SerialNumber other)
        {
            return other._incrementalNumber == _incrementalNumber && other._week == _week && other._year == _year;
        }
    }
}
