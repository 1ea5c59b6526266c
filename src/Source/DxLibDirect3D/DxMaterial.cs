/*
 * Allocates a 68-byte native material block and exposes its address as an IntPtr for native calls.
 * The setters write float colour components at fixed byte offsets: diffuse at 0–12, ambient at
 * 16–28 and specular at 32–44. Dispose and the finalizer both free the block and null the pointer,
 * so whichever runs second skips the delete.
 */
using System;

namespace DxLibDirect3D
{
	public class DxMaterial : IDisposable
	{
		unsafe _D3DMATERIAL9* m_pMaterial;

		IntPtr m_pOutMaterial;

		public unsafe DxMaterial()
		{
			// The 68-byte size is the whole material struct; PtrOutMaterial is captured once here
			// and keeps this address.
			m_pMaterial = (_D3DMATERIAL9*)Module1.@new(68u);
			m_pOutMaterial = new IntPtr(m_pMaterial);
		}

		unsafe ~DxMaterial()
		{
			if (m_pMaterial != null)
			{
				Module1.delete(m_pMaterial);
			}
			m_pMaterial = null;
		}

		private unsafe void freemem()
		{
			if (m_pMaterial != null)
			{
				Module1.delete(m_pMaterial);
			}
			m_pMaterial = null;
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_pMaterial != null)
				{
					Module1.delete(m_pMaterial);
				}
				m_pMaterial = null;
				return;
			}
			freemem();
		}

		/// <summary>
		/// Arguments arrive A first but are stored R, G, B, A in memory: R at 16, G at 20, B at 24
		/// and A at 28.
		/// </summary>
		public unsafe void SetAmbientColor(float A, float R, float G, float B)
		{
			*(float*)((byte*)m_pMaterial + 28) = A;
			*(float*)((byte*)m_pMaterial + 16) = R;
			*(float*)((byte*)m_pMaterial + 20) = G;
			*(float*)((byte*)m_pMaterial + 24) = B;
		}

		public unsafe void SetDiffuseColor(float A, float R, float G, float B)
		{
			*(float*)((byte*)m_pMaterial + 12) = A;
			*(float*)m_pMaterial = R;
			*(float*)((byte*)m_pMaterial + 4) = G;
			*(float*)((byte*)m_pMaterial + 8) = B;
		}

		public unsafe void SetSpecularColor(float A, float R, float G, float B)
		{
			*(float*)((byte*)m_pMaterial + 44) = A;
			*(float*)((byte*)m_pMaterial + 32) = R;
			*(float*)((byte*)m_pMaterial + 36) = G;
			*(float*)((byte*)m_pMaterial + 40) = B;
		}

		public IntPtr PtrOutMaterial => m_pOutMaterial;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
