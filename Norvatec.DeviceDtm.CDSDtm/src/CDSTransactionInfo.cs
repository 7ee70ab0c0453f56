/*
 * Adapts an ICommTransaction to BaseTransactionInfo by copying its request data into
 * FieldbusFrameRequest at construction, and keeps the transaction so it can be reached later
 * through CDSCommTransaction. Disposing drops that reference, after which CDSCommTransaction
 * returns null.
 */
using System;
using CyleNor;
using FDTCDSModuleWrapperInterface;

namespace Norvatec.DeviceDtm.CDSDtm
{
    class CDSTransactionInfo : BaseTransactionInfo, IDisposable
    {
        private bool m_Disposed;
        private ICommTransaction m_CDSCommTransaction;

        public CDSTransactionInfo(ICommTransaction cdscommtransaction)
        {
            string str = "";
            // The request is read once here, so later SetRequestData calls on the transaction are
            // not reflected in FieldbusFrameRequest.
            cdscommtransaction.GetRequestData(out str);
            FieldbusFrameRequest = str;
            m_CDSCommTransaction = cdscommtransaction;
        }

        #region IDisposable Members

        ~CDSTransactionInfo()
        {
            try
            {
                Dispose(false);
            }
            catch
            {
            }
        }

        public void Dispose()
        {
            if (!m_Disposed)
            {
                if (Dispose(true))
                {
                    GC.SuppressFinalize(this);
                }
                m_Disposed = true;
            }
        }

        private bool Dispose(bool disposing)
        {
            bool bReturn = false;

            if (disposing)
            {
                try
                {
                    bReturn = true;
                }
                catch
                {
                }
            }
            else
            {
                bReturn = true;
            }

            // Both the Dispose and finalizer paths release the transaction reference.
            if (bReturn)
            {
                m_CDSCommTransaction = null;
            }

            return bReturn;
        }

        #endregion

        public ICommTransaction CDSCommTransaction
        {
            get { return m_CDSCommTransaction; }
        }
    }
}
