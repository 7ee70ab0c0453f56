/*
 * Holds a block of routing monitor bits, addressed as byte offset plus bit offset, with a parallel
 * error flag for each bit. Both BitArrays have the same length, fixed at construction. Every
 * accessor maps its offsets through GetIndex, so bit b of byte n lives at index n * 8 + b, least
 * significant bit first. SetByte and GetByte split and join a byte through the same mapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SolsaTra.V1.Module.Routing
{
    /// <summary>
    /// Stores routing monitor data. Bit error state might be set.
    /// </summary>
    public class RoutingOnlineMonitorData
    {
        readonly BitArray _bits;
        readonly BitArray _bitErrorStates;

        public int TotalBitCount
        {
            get { return _bits.Length; }
        }

        public int TotalByteCount
        {
            // Counts whole bytes only: for 12 bits this gives 1, so bits 8 to 11 cannot be reached
            // through the byte-based accessors.
            get { return _bits.Length / 8; }
        }

        public RoutingOnlineMonitorData(int bitCount)
        {
            _bits = new BitArray(bitCount);
            _bitErrorStates = new BitArray(bitCount);
        }

        public RoutingOnlineMonitorData(ICollection<byte> bytes)
        {
            if (bytes != null)
            {
                // Each byte is expanded into eight bits in enumeration order; all error flags
                // start false.
                _bits = new BitArray(bytes.Count * 8);
                _bitErrorStates = new BitArray(bytes.Count * 8);
                int byteOffset = 0;
                foreach (byte b in bytes)
                {
                    SetByte(byteOffset, b);
                    byteOffset++;
                }
            }
            else
            {
                // A null collection gives an empty instance, in which any access throws.
                _bits = new BitArray(0);
                _bitErrorStates = new BitArray(0);
            }
        }

        /// <summary>
        /// True when any of the byte's eight error flags is set; throws for an out-of-range byte
        /// offset.
        /// </summary>
        public bool IsBitErrorStateSet(int byteOffset)
        {
            for (int i = 0; i < 8; i++)
            {
                if (GetBitErrorState(byteOffset, i))
                {
                    return true;
                }
            }
            return false;
        }

        private int GetIndex(int byteOffset, int bitOffset)
        {
            if (byteOffset >= TotalByteCount)
            {
                throw new ArgumentOutOfRangeException("byteOffset");
            }
            if (bitOffset >= 8)
            {
                throw new ArgumentOutOfRangeException("bitOffset");
            }
            // Example: byte 2, bit 3 maps to index 19.
            int index = byteOffset * 8 + bitOffset;
            if (index > _bits.Length)
            {
                throw new ArgumentOutOfRangeException("bitOffset");
            }
            return index;
        }

        private static bool GetBitValue(byte byteValue, int bitOffset)
        {
            // Shifts the wanted bit into position 0: for 0x06 and bit 1 the shift gives 0x03, so
            // the result is true.
            byteValue >>= (byte)bitOffset;
            return ((byteValue & 1) == 1);
        }

        public bool GetBit(int byteOffset, int bitOffset)
        {
            int index = GetIndex(byteOffset, bitOffset);
            return _bits.Get(index);
        }

        public byte GetByte(int byteOffset)
        {
            byte result = 0x00;
            for (int i = 0; i < 8; i++)
            {
                bool bit = GetBit(byteOffset, i);
                if (bit)
                {
                    // Rebuilds the byte least significant bit first, so it returns exactly what
                    // SetByte stored.
                    result |= ((byte)(1 << i));
                }
            }
            return result;
        }

        public bool GetBitErrorState(int byteOffset, int bitOffset)
        {
            int index = GetIndex(byteOffset, bitOffset);
            return _bitErrorStates.Get(index);
        }

        public void SetBit(int byteOffset, int bitOffset, bool value)
        {
            int index = GetIndex(byteOffset, bitOffset);
            _bits.Set(index, value);
        }

        public void SetByte(int byteOffset, byte value)
        {
            for (int i = 0; i < 8; i++)
            {
                bool bitValue = GetBitValue(value, i);
                SetBit(byteOffset, i, bitValue);
            }
        }

        public void SetBitErrorState(int byteOffset, int bitOffset, bool erroneous)
        {
            int index = GetIndex(byteOffset, bitOffset);
            _bitErrorStates.Set(index, erroneous);
        }

        public override string ToString()
        {
            return string.Format("{0} bits", TotalBitCount);
        }
    }
}
