/*
 * Holds a texture interface with its width and height. Dispose(true) goes through DestroyTexture
 * and the finalizer goes through Dispose(false), but both end in freemem. That method releases the
 * texture once and nulls it, so a repeated call does nothing.
 */
using System;

namespace DxLibDirect3D
{
	public partial class DxTexture : IDisposable
	{
		IntPtr m_pOutTexture;

		unsafe IDirect3DDevice9* m_pd3dDevice;

		unsafe IDirect3DTexture9* m_pTexture;

		int m_nTextureWidth;

		int m_nTextureHeight;

		~DxTexture()
		{
			Dispose(false);
		}

		private void DestroyTexture()
		{
			freemem();
		}

		private unsafe void freemem()
		{
			if (m_pTexture != null)
			{
				m_pTexture->Release();
			}
			m_pTexture = null;
		}

		public IntPtr PtrOutTexture => m_pOutTexture;

		public int nWidth => m_nTextureWidth;

		public int nHeight => m_nTextureHeight;

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DestroyTexture();
				return;
			}
			freemem();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
