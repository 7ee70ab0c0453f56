using System;
using CWBaseDefinitions;

namespace CyleNor
{
	/// <summary>
	/// Binary data access manager
	/// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CWBinaryAccessMgr : ICWBinaryDataAccessMgr
    {
        /// <summary>
        /// Byte order of the device data. It is compared against the machine's order, and numeric
        /// values are reversed only when the two differ.
        /// </summary>
        private bool _bIsLittleEndian;

        /// <summary>
        /// Constructor
        /// </summary>
        public CWBinaryAccessMgr() { }

        /// <summary>
        /// Read binary data from binary object
        /// </summary>
        /// <param name="pDataObject">Binary object</param>
        /// <returns>Byte array of binary data</returns>
        public byte[] ReadBinaryData(ICWBinaryObject pDataObject)
        {
            // The array returned by the object is reversed in place, so that same array leaves
            // here in machine order.
            byte[] d = pDataObject.ReadBinaryData();
            // Only numeric objects are swapped. Other data such as strings keeps its byte order.
            if(pDataObject.IsNumeric && System.BitConverter.IsLittleEndian!=_bIsLittleEndian)
            {
                // byte order mismatch - reverse bytes
                BaseFunctions.ReverseByteArray(d);
            }
            return d;
        }
        /// <summary>
        /// Write binary data to binary object
        /// </summary>
        /// <param name="pDataObject">Binary object</param>
        /// <param name="ByteArray">Byte array of data</param>
        public void WriteBinaryData(ICWBinaryObject pDataObject, byte[] ByteArray)
        {
            // The caller's array is reversed in place before it is written, so after this call the
            // caller holds it in device order.
            if(pDataObject.IsNumeric && System.BitConverter.IsLittleEndian!=_bIsLittleEndian)
            {
                // byte order mismatch - reverse bytes
                BaseFunctions.ReverseByteArray(ByteArray);
            }
            pDataObject.WriteBinaryData(ByteArray);
        }
        /// <summary>
        /// Write binary data to binary object
        /// </summary>
        /// <param name="pDataObject">Binary object</param>
        /// <param name="ByteArray">Byte array of data</param>
        /// <param name="bSetAvailable">Data available after writing?</param>
        public void WriteBinaryData(ICWBinaryObject pDataObject, byte[] ByteArray, bool bSetAvailable)
        {
            if(pDataObject.IsNumeric && System.BitConverter.IsLittleEndian!=_bIsLittleEndian)
            {
                // byte order mismatch - reverse bytes
                BaseFunctions.ReverseByteArray(ByteArray);
            }
            pDataObject.WriteBinaryData(ByteArray, bSetAvailable);
        }
        /// <summary>
        /// Get/Set Endian byte order of binary data
        /// </summary>
        public bool IsLittleEndian
        {
            get { return _bIsLittleEndian; }
            set { _bIsLittleEndian = value; }
        }
    }
}
