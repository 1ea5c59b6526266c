/*
 * Pairs the device pointer given at construction with a surface interface set through
 * PtrOutTexture. Dispose releases whichever surface was set last and nulls it.
 */
using System;

namespace DxLibDirect3D
{
	public partial class DxSurface : IDisposable
	{
		IntPtr m_pOutTexture;

		unsafe IDirect3DDevice9* m_pd3dDevice;

		unsafe IDirect3DSurface9* m_pSurface;

		public unsafe DxSurface(IntPtr pd3dDevice)
		{
			m_pd3dDevice = (IDirect3DDevice9*)pd3dDevice.ToPointer();
		}

		public unsafe IntPtr PtrOutTexture
		{
			get
			{
				return m_pOutTexture;
			}
			set
			{
				m_pOutTexture = value;
				// This object takes over the pointer: Dispose later calls Release on it, so the
				// value assigned must carry a reference this object may give up.
				m_pSurface = (IDirect3DSurface9*)value.ToPointer();
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose(bool disposing)
		{
			if (m_pSurface != null)
			{
				m_pSurface->Release();
			}
			m_pSurface = null;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
