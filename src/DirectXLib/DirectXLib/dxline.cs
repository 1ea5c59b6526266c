using System;

using DxLibDirect3D9;

namespace DxLibDirect3D
{
    /// <summary>
    /// Managed wrapper around a D3DX line.
    /// </summary>
    public partial class DxLine : IDisposable
    {
        unsafe IDirect3DDevice9* m_pd3dDevice;
        unsafe ID3DXLine* m_pLine;
        IntPtr m_pOutLine;

        /// <summary>
        /// Allows reads of the underlying interface object, if necessary.
        /// </summary>
        public IntPtr PtrOutLine
        {
            get { return this.m_pOutLine; }
        }

        /// <summary>
        /// Let you know whether the line has been initialized.
        /// </summary>
        unsafe public bool bInit
        {
            get
            {
                return (m_pd3dDevice != null && m_pLine != null) ? true : false;
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose(bool bDisposing)
        {
            if (m_pLine != null)
                m_pLine->Release();
            m_pLine = null;
        }

        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }
    }
}
