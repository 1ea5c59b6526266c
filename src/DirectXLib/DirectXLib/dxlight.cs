/*
 * Wraps a native _D3DLIGHT9 block held in unmanaged memory and exposes its fields by reading and
 * writing floats at fixed byte offsets. The constructor allocates the block, SetType and the
 * properties edit it in place, PtrOutLight hands its address to native callers, and Dispose or the
 * finalizer frees it once.
 */
using System;
using System.Runtime.InteropServices;

using DxLibDirect3D;
using DxLibDirect3D9;

namespace DxLibDirect3D
{
    /// <summary>
    /// SetType stores these values as the raw integer of the light's first field, so they must keep
    /// matching the native light-type numbers.
    /// </summary>
    public enum LightType
    {
        Point = 1,
        Spot = 2,
        Directional = 3
    }

    /// <summary>
    /// Used to create a light source effect.
    /// </summary>
    /// 
    public class DxLight : IDisposable
    {
        unsafe _D3DLIGHT9* m_pLight;
        IntPtr m_pOutLight;

        public unsafe DxLight()
        {
            // Allocates 104 bytes for the native light; nothing here sets its fields, so each one
            // the caller relies on must be assigned before the light is used.
            m_pLight = (_D3DLIGHT9*)Module1.@new(104u);
            m_pOutLight = (IntPtr)m_pLight;
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~DxLight()
        {
            this.Dispose(false);
        }

        unsafe public void SetType(DxLibDirect3D.LightType type)
        {
            *((int*)m_pLight) = (int)type; // This is "Type", the first element.
        }

        /// <summary>
        /// Frees the block and nulls the pointer, so a repeated call does nothing.
        /// </summary>
        unsafe void Dispose__finalizer([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            if (m_pLight != null)
                Module1.delete(m_pLight);
            m_pLight = null;
        }

        /// <summary>
        /// Allows reads of the underlying interface object, if necessary.
        /// </summary>
        public IntPtr PtrOutLight
        {
            get { return this.m_pOutLight; }
        }

        /// <summary>
        /// Each property maps to one 4-byte float in the native block, Range at offset 76 and each
        /// following property 4 bytes further, up to Phi at 100; these accessors dereference
        /// m_pLight without a null check, so they are valid only before Dispose.
        /// </summary>
        unsafe public float Range
        {
            get { return *((float*)((byte*)m_pLight + 76)); }
            set { *((float*)((byte*)m_pLight + 76)) = value; }
        }
        unsafe public float Falloff
        {
            get { return *((float*)((byte*)m_pLight + 80)); }
            set { *((float*)((byte*)m_pLight + 80)) = value; }
        }
        unsafe public float Attenuation0
        {
            get { return *((float*)((byte*)m_pLight + 84)); }
            set { *((float*)((byte*)m_pLight + 84)) = value; }
        }
        unsafe public float Attenuation1
        {
            get { return *((float*)((byte*)m_pLight + 88)); }
            set { *((float*)((byte*)m_pLight + 88)) = value; }
        }
        unsafe public float Attenuation2
        {
            get { return *((float*)((byte*)m_pLight + 92)); }
            set { *((float*)((byte*)m_pLight + 92)) = value; }
        }
        unsafe public float Theta
        {
            get { return *((float*)((byte*)m_pLight + 96)); }
            set { *((float*)((byte*)m_pLight + 96)) = value; }
        }
        unsafe public float Phi
        {
            get { return *((float*)((byte*)m_pLight + 100)); }
            set { *((float*)((byte*)m_pLight + 100)) = value; }
        }
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            // Both branches free the same block; the explicit path does it inline while the
            // finalizer path delegates to Dispose__finalizer.
            if (bDisposing)
            {
                if (m_pLight != null)
                    Module1.delete(m_pLight);
                m_pLight = null;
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
