using System;
using System.Runtime.InteropServices;

using DxLibDirect3D9;

namespace DxLibDirect3D
{
    /// <summary>
    /// Managed wrapper around a Direct3D 9 device.
    /// </summary>
    public partial class DxDevice : IDisposable
    {
        unsafe IDirect3D9* m_pD3D;
        unsafe IDirect3DDevice9* m_pd3dDevice;
        IntPtr m_pOutDevice;
        int m_nDeviceWidth;
        int m_nDeviceHeight;
        int m_bDeviceLost;

        /// <summary>
        /// Allows reads of the underlying device object, if necessary.
        /// </summary>
        public IntPtr PtrOutDevice
        {
            get { return this.m_pOutDevice; }
        }

       /// <summary>
       /// The width of the device.
       /// </summary>
        public int nWidth
        {
            get { return this.m_nDeviceWidth; }
            set { this.m_nDeviceWidth = value; }
        }
        /// <summary>
        /// The height of the device.
        /// </summary>
        public int nHeight
        {
            get { return this.m_nDeviceHeight; }
            set { this.m_nDeviceHeight = value; }
        }

        /// <summary>
        /// Let you know whether the device has been initialized.
        /// </summary>
        unsafe public bool bInit
        {
            get 
            {
                return (this.m_pD3D !=null && m_pd3dDevice != null ) ? true : false;
            }
        }
        
        unsafe void CleanUpDirect3D()
        {
            if (m_pd3dDevice != null)
                m_pd3dDevice->Release();
            m_pd3dDevice = null;
            if (m_pD3D != null)
                m_pD3D->Release();
            m_pD3D = null;
        }

        void FinalizeDirect3D()
        {
            CleanUpDirect3D();
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            if (bDisposing)
            {
                CleanUpDirect3D();
            }
            else
            {
                FinalizeDirect3D();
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
