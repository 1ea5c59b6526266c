using System;

using DxLibDirect3D9;

namespace DxLibDirect3D
{
    public class POSITIONEDTEXTURED
    { 
        public float X, Y, Z;
        public float Tu, Tv;
    }

    public class POSITIONEDTEXTUREDNORMALED
    {
        public float x, y, z; 
        public float nx, ny, nz;
        public float Tu, Tv;
    }

    public class POSITIONEDCOLORED
    {
        public float X, Y, Z;
        public uint color;
    }

    public class MYINDEX
    {
        public ushort _0,_1,_2;
    }

    public partial class DxVertexBuffer : IDisposable
    {
        unsafe IDirect3DDevice9* m_pd3dDevice;
        unsafe IDirect3DVertexBuffer9* m_pVertexBuffer;
        IntPtr m_pOutVertexBuffer;

        uint m_dwD3DFVF; //  D3DFVF_CUSTOMVERTEX
        int m_nVetexTypeSize;
        int m_nBufferSize;


        public IntPtr PtrOutVertexBuffer
        {
            get { return this.m_pOutVertexBuffer; }
        }
        public uint DwD3DFVF
        {
            get { return this.m_dwD3DFVF; }
        }
        public int nVetexTypeSize
        {
            get { return this.m_nVetexTypeSize; }
        }
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose(bool bDisposing)
        {
            if (m_pVertexBuffer != null)
                m_pVertexBuffer->Release();
            m_pVertexBuffer = null;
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

    public partial class DxIndexBuffer : IDisposable
    {
        unsafe IDirect3DDevice9* m_pd3dDevice;
        unsafe IDirect3DIndexBuffer9* m_pIndexBuffer;
        int m_nBufferSize;
        IntPtr m_pOutIndexBuffer;
        int m_nIndexTypeSize;

       /// <summary>
       /// Allows reads of the underlying index buffer object, if necessary.
       /// </summary>
       public IntPtr PtrOutIndexBuffer
       {
           get { return this.m_pOutIndexBuffer; }
       }
        public int nIndexTypeSize
        {
            get { return m_nIndexTypeSize; }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose(bool bDisposing)
        {
            if (m_pIndexBuffer != null)
                m_pIndexBuffer->Release();
            m_pIndexBuffer = null;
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
