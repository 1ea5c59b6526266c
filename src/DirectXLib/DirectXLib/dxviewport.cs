using System.Runtime.InteropServices;
using DxLibDirect3D9;

namespace DxLibDirect3D
{
    /// <summary>
    /// Represent the dimensions of the render target surface within a window.
    /// </summary>
    /// 
    public class DxViewport : System.IDisposable
    {
        unsafe _D3DVIEWPORT9*	m_pViewport;
        System.IntPtr m_pOutViewport;

        public unsafe DxViewport()
        {
            // 24 bytes is a D3DVIEWPORT9. It holds four 32-bit fields X, Y, Width and Height at
            // offsets 0 to 12, then MinZ at 16 and MaxZ at 20.
            m_pViewport = (_D3DVIEWPORT9*)Module1.@new(24u);
            m_pOutViewport = (System.IntPtr)m_pViewport;
        }

        ~DxViewport()
        {
            this.Dispose(false);
        }

        unsafe void _Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            if (m_pViewport != null)
                Module1.delete(m_pViewport);
            m_pViewport = null;
        }
        
        unsafe void Dispose__finalizer([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            if (m_pViewport != null)
                Module1.delete(m_pViewport);
            m_pViewport = null;
        }

        /// <summary>
        /// Allows reads of the underlying viewport object, if necessary.
        /// </summary>
        public System.IntPtr PtrOutViewport
       {
           // This address is captured at construction and can be passed wherever a native viewport
           // pointer is expected, such as DxVector3.Unproject. It must not be used after Dispose.
           get { return this.m_pOutViewport; }
       }

        /// <summary>
        /// These accessors dereference the block directly, so they must not be used after Dispose.
        /// The native fields are unsigned, so values above int.MaxValue read back negative.
        /// </summary>
        unsafe public int X
        {
            get { return *((int *)m_pViewport); }
            set { *((int*)m_pViewport) = value; }
        }
        unsafe public int Y
        {
            get { return *((int*)((byte*)m_pViewport + 4)); }
            set { *((int*)((byte*)m_pViewport + 4)) = value; }
        }
        unsafe public int Width
        {
            get { return *((int*)((byte*)m_pViewport + 8)); }
            set { *((int*)((byte*)m_pViewport + 8)) = value; }
        }
        unsafe public int Height
        {
            get { return *((int*)((byte*)m_pViewport + 12)); }
            set { *((int*)((byte*)m_pViewport + 12)) = value; }
        }
        /// <summary>
        /// Direct3D 9 expects MinZ and MaxZ within 0.0 to 1.0.
        /// </summary>
        unsafe public float MinZ
        {
            get { return *((float*)((byte*)m_pViewport + 16)); }
            set { *((float*)((byte*)m_pViewport + 16)) = value; }
        }
        unsafe public float MaxZ
        {
            get { return *((float*)((byte*)m_pViewport + 20)); }
            set { *((float*)((byte*)m_pViewport + 20)) = value; }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            // Both paths free the block and null the pointer, so a second Dispose frees nothing.
            if (bDisposing)
            {
                _Dispose(bDisposing);
            }
            else
            {
                Dispose__finalizer(bDisposing);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            System.GC.SuppressFinalize(this);
        }
    }

}
