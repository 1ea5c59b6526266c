/*
 * Holds a device pointer and a sprite interface, and bInit is true only while both are non-null.
 * Dispose, with either argument, releases the sprite and nulls it; the device pointer is never
 * released here.
 */
using System;

namespace DxLibDirect3D
{
	public partial class DxSprite : IDisposable
	{
		unsafe IDirect3DDevice9* m_pd3dDevice;

		unsafe ID3DXSprite* m_pSprite;

		IntPtr pOutSprite;

		public IntPtr PtrOutSprite => pOutSprite;

		public unsafe bool bInit
		{
			get
			{
				if (m_pd3dDevice != null && m_pSprite != null)
				{
					return true;
				}
				return false;
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose(bool disposing)
		{
			if (m_pSprite != null)
			{
				m_pSprite->Release();
			}
			m_pSprite = null;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
