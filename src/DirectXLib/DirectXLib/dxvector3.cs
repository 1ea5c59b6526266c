/*
 * Holds a 3D vector as three floats in unmanaged memory and layers D3DX operations on top: dot
 * products over raw addresses, plus normalize, interpolate, transform and unproject calls that
 * write their result into this object's own block. Inputs arrive as IntPtr addresses, normally the
 * PtrOutVector of another wrapper or a matrix or viewport pointer, so the caller must keep those
 * objects alive and undisposed for the call. X, Y and Z read the block at byte offsets 0, 4 and 8,
 * and disposal frees it once through either path.
 */
using System;
using System.Runtime.InteropServices;

using DxLibDirect3D;
using DxLibDirect3D9;

namespace DxLibDirect3D
{
    /// <summary>
    /// Represent a 3D vector
    /// </summary>
    /// 
    public class DxVector3 : IDisposable
    {
        unsafe D3DXVECTOR3* m_pVetor3;
        IntPtr m_pOutVector;

        public unsafe DxVector3(float fx, float fy, float fz)
        {
            // Allocates 12 bytes, one float per component; on a null result the values are skipped
            // and the accessors fall back to 0.
            m_pVetor3 = (D3DXVECTOR3*)Module1.@new(12u);
            if (m_pVetor3 != null)
            {
                *((float*)m_pVetor3) = fx;
                *((float*)m_pVetor3 + 1) = fy;
                *((float*)m_pVetor3 + 2) = fz;
            }
            m_pOutVector = (IntPtr)m_pVetor3;
        }

        public unsafe DxVector3()
        {
            // Leaves all three components unset, so they must be written before being read or used
            // as an input.
            m_pVetor3 = (D3DXVECTOR3*)Module1.@new(12u);
            m_pOutVector = (IntPtr)m_pVetor3;
        }

        unsafe void _Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            if (m_pVetor3 != null)
                Module1.delete(m_pVetor3);
            m_pVetor3 = null;
        }

        unsafe void Dispose__finalizer([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            if (m_pVetor3 != null)
                Module1.delete(m_pVetor3);
            m_pVetor3 = null;
        }

        //------------------------------------------------------------------------------
        // Dx Specific Methords .
        //------------------------------------------------------------------------------
        unsafe static public float stDot(IntPtr pVectorLeft, IntPtr pVectorRight)
        {
            // Reads both inputs as three consecutive floats and never touches an instance, so it
            // works on any two vector addresses.
            float* pLeft = (float*)pVectorLeft.ToPointer();
            float* pRight = (float*)pVectorRight.ToPointer();
            // Products are summed in double and rounded to float once, in the order y, x, z; for
            // (1,2,3) and (4,5,6) this gives 10 + 4 + 18 = 32.
            return (float)((double)pRight[1] * (double)pLeft[1]
                    + (double)pRight[0] * (double)pLeft[0]
                    + (double)pRight[2] * (double)pLeft[2]);
        }

        /// <summary>
        /// Gives the same result as stDot and ignores this instance's own vector.
        /// </summary>
        unsafe  public float Dot(IntPtr pVectorLeft, IntPtr pVectorRight)
        {
            float* pLeft = (float*)pVectorLeft.ToPointer();
            float* pRight = (float*)pVectorRight.ToPointer();
            return (float)((double)pRight[1] * (double)pLeft[1]
                    + (double)pRight[0] * (double)pLeft[0]
                    + (double)pRight[2] * (double)pLeft[2]);
        }

        unsafe public void Normalize(IntPtr pVector)
        {
            // The unit-length form of the vector at pVector is written into this object, leaving
            // the source unchanged unless it is this object's own address.
            Module1.D3DXVec3Normalize(m_pVetor3, (D3DXVECTOR3*)pVector.ToPointer());
        }

        unsafe public void Lerp(IntPtr pStartVector, IntPtr pEndVector, float t)
        {
            float* v1 = (float*)pStartVector.ToPointer(), v2 = (float*)pEndVector.ToPointer(), v = (float*)m_pVetor3;
            // Each component is start + (end - start) * t; with start.x = 0, end.x = 8 and t =
            // 0.25 the result is 2. t is not clamped, so values outside 0 to 1 extrapolate past
            // either end.
            v[0] = (float)(((double)v2[0] - (double)v1[0]) * t + v1[0]);
            v[1] = (float)(((double)v2[1] - (double)v1[1]) * t + v1[1]);
            v[2] = (float)(((double)v2[2] - (double)v1[2]) * t + v1[2]);
        }

        /// <summary>
        /// D3DXVec3TransformCoord treats the source as a point with w = 1 and divides by the
        /// resulting w, so the matrix's translation applies.
        /// </summary>
        unsafe public void TransformCoordinate(IntPtr pSrcVector, IntPtr pMatrix)
        {
            //   D3DXVECTOR3 *D3DXVec3TransformCoord(D3DXVECTOR3 *pOut, CONST D3DXVECTOR3 *pV, CONST D3DXMATRIX *pM);
            Module1.D3DXVec3TransformCoord(m_pVetor3, (D3DXVECTOR3*)pSrcVector.ToPointer(), (D3DXMATRIX*)pMatrix.ToPointer());
        }

        /// <summary>
        /// D3DXVec3TransformNormal uses w = 0, so the matrix's translation has no effect on the
        /// result stored here.
        /// </summary>
        unsafe public void TransformNormal(IntPtr pSrcVector, IntPtr pMatrix)
        {
            //    D3DXVECTOR3 *D3DXVec3TransformNormal(D3DXVECTOR3 *pOut, CONST D3DXVECTOR3 *pV, CONST D3DXMATRIX *pM);
            Module1.D3DXVec3TransformNormal(m_pVetor3, (D3DXVECTOR3*)pSrcVector.ToPointer(), (D3DXMATRIX*)pMatrix.ToPointer());
        }

        unsafe public void Unproject(IntPtr viewport, IntPtr pmatProj, IntPtr pmatView, IntPtr pmatWorld)
        {
            D3DXMATRIX* pWorld = (D3DXMATRIX*)pmatWorld.ToPointer();
            D3DXMATRIX* pView = (D3DXMATRIX*)pmatView.ToPointer();
            D3DXMATRIX* pProj = (D3DXMATRIX*)pmatProj.ToPointer();
            // The stored vector is both input and output: its X and Y are taken as screen
            // coordinates within the viewport and Z as depth, and the call replaces them with the
            // matching point in object space.
            D3DXVECTOR3* pVector = m_pVetor3;
            _D3DVIEWPORT9* pViewport = (_D3DVIEWPORT9*)viewport.ToPointer();

            //   D3DXVECTOR3 *pVector, CONST D3DVIEWPORT9 *pViewport, CONST D3DXMATRIX *pProj, 
            //                   CONST D3DXMATRIX *pView, CONST D3DXMATRIX *pWorld);
            Module1.D3DXVec3Unproject(pVector, pVector, pViewport, pProj, pView, pWorld);
        }
        //=============================================================================
        // Dx Specific Methords .
        //=============================================================================

        ~DxVector3()
        {
            // Reached only when Dispose was never called, since Dispose suppresses finalization.
            Dispose(false);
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
                D3DXVECTOR3* pVector = m_pVetor3;
                // After disposal or a failed allocation, reads return 0 and writes are ignored; Y
                // and Z follow the same rule at offsets 4 and 8.
                if (pVector == null)
                    return 0;

                return *((float*)pVector);
            }
            set
            {
                D3DXVECTOR3* pVector = m_pVetor3;
                if (pVector == null)
                    return;

                *((float*)pVector) = value;
            }
        }

        unsafe public float Y
        {
            get
            {
                D3DXVECTOR3* pVector = m_pVetor3;
                if (pVector == null)
                    return 0;

                return *((float*)((byte*)pVector + 4));
            }
            set
            {
                D3DXVECTOR3* pVector = m_pVetor3;
                if (pVector == null)
                    return;

                *((float*)((byte*)pVector + 4)) = value;
            }
        }

        unsafe public float Z
        {
            get
            {
                D3DXVECTOR3* pVector = m_pVetor3;
                if (pVector == null)
                    return 0;

                return *((float*)((byte*)pVector + 8));
            }
            set
            {
                D3DXVECTOR3* pVector = m_pVetor3;
                if (pVector == null)
                    return;

                *((float*)((byte*)pVector + 8)) = value;
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            // Both branches free the block and null the pointer, so calling Dispose again or
            // finalizing afterwards does nothing.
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
