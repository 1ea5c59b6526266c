using System;

using DxLibDirect3D9;

namespace DxLibDirect3D
{
    /// <summary>
    /// Managed wrapper around a D3DX font.
    /// </summary>
    public partial class DxFont : IDisposable
    {
        unsafe IDirect3DDevice9* m_pd3dDevice;
        unsafe ID3DXFont* m_pFont;
        IntPtr m_pOutFont;

        /// <summary>
        /// Allows reads of the underlying interface object, if necessary.
        /// </summary>
        public IntPtr PtrOutFont
        {
            get { return this.m_pOutFont; }
        }

        /// <summary>
        /// Let you know whether the font has been initialized.
        /// </summary>
        unsafe public bool bInit
        {
            get
            {
                return (m_pd3dDevice != null && m_pFont != null) ? true : false;
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose(bool bDisposing)
        {
            if (m_pFont != null)
                m_pFont->Release();
            m_pFont = null;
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
