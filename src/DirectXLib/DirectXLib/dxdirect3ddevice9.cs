using System;

using DxLibDirect3D;

namespace DxLibDirect3D9
{
    public partial class DxDirect3D9 : IDisposable
    {
        unsafe IDirect3D9* m_pD3D;

        unsafe public DxDirect3D9()
        {
            if( m_pD3D == null )
            { 
                m_pD3D = Module1.Direct3DCreate9( 32u );
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose(bool bDisposing)
        {
            if (m_pD3D != null)
                m_pD3D->Release();
            m_pD3D = null;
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
