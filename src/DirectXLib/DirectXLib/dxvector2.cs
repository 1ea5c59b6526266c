/*
 * Holds a 2D vector as two floats in unmanaged memory so its address can be passed to native D3DX
 * routines, while X and Y read and write it from managed code. Either constructor allocates the
 * 8-byte block, PtrOutVector exposes its address, and disposal frees it once through either the
 * explicit or the finalizer path.
 */
using System;
using System.Runtime.InteropServices;
using DxLibDirect3D;
using DxLibDirect3D9;


namespace DxLibDirect3D
{
    /// <summary>
    /// Represent a 2D vector
    /// </summary>
    /// 
    public class DxVector2 : IDisposable
    {
        unsafe D3DXVECTOR2* m_pVetor2;
        IntPtr m_pOutVector;
		
        ~DxVector2()
        {
            Dispose(false);
        }
        
        public unsafe DxVector2( float fx, float fy )
        {
            // Allocates 8 bytes, one float each for X and Y; if the allocation yields null the
            // values are skipped and the accessors later fall back to 0.
            m_pVetor2 = (D3DXVECTOR2*)Module1.@new(8u);
            if( m_pVetor2 != null )
            {
                *((float*)m_pVetor2 ) = fx;
                *((float*)m_pVetor2 + 1) = fy;
            }
			// The exposed address is captured once here and is not reset by Dispose, so callers
			// must stop using it after disposal.
			m_pOutVector = (IntPtr)m_pVetor2;
        }
		
		public unsafe DxVector2( )
        {
            // Leaves both components unset, so X and Y must be assigned before the vector is read.
            m_pVetor2 = (D3DXVECTOR2*)Module1.@new(8u);
			m_pOutVector = (IntPtr)m_pVetor2;
        }

        /// <summary>
        /// Frees the block and nulls the pointer, so a second call does nothing and the accessors
        /// then return 0.
        /// </summary>
        unsafe void _Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            if ( m_pVetor2 != null)
                Module1.delete(m_pVetor2);
            m_pVetor2 = null;
        }

        unsafe void Dispose__finalizer([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            if (m_pVetor2 != null)
                Module1.delete(m_pVetor2);
            m_pVetor2 = null;
        }

       /// <summary>
       /// Allows reads of the underlying vector object, if necessary.
       /// </summary>
       public IntPtr PtrOutVector
       {
           get { return this.m_pOutVector; }
       }

        unsafe public float X
        {
            get 
			{ 
                D3DXVECTOR2* pVector = m_pVetor2;
                // After disposal or a failed allocation, reads return 0 and writes are silently
                // ignored.
                if (pVector == null)
                    return 0;

                return *((float*)pVector); 
            }
            set 
            { 
                D3DXVECTOR2* pVector = m_pVetor2;
                if (pVector == null)
                    return;

                *((float*)pVector) = value; 
            }
        }
        unsafe public float Y
        {
            get 
			{ 
                D3DXVECTOR2* pVector = m_pVetor2;
                if (pVector == null)
                    return 0;

                // Y is the second float, 4 bytes after X.
                return *((float*)((byte*)pVector+4)); 
            }
            set 
			{ 
                D3DXVECTOR2* pVector = m_pVetor2;
                if (pVector == null)
                    return ;

                *((float*)((byte*)pVector + 4)) = value; 
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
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
            GC.SuppressFinalize(this);
        }
    }

}
