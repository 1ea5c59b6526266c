/*
 * Holds a 16-byte native quaternion that D3DX functions fill in place. Its address is exposed as
 * PtrOutQuaternion for passing to DxMatrix.RotationQuaternion or back into Slerp. Dispose or the
 * finalizer frees the memory once and nulls the pointer.
 */
using System;

namespace DxLibDirect3D
{
	public class DxQuaternion : IDisposable
	{
		unsafe D3DXQUATERNION* m_pQuaternion;

		IntPtr pOutQuaternion;

		public unsafe DxQuaternion()
		{
			m_pQuaternion = (D3DXQUATERNION*)Module1.@new(16u);
			pOutQuaternion = new IntPtr(m_pQuaternion);
		}

		unsafe ~DxQuaternion()
		{
			if (m_pQuaternion != null)
			{
				Module1.delete(m_pQuaternion);
			}
			m_pQuaternion = null;
		}

		private unsafe void freemem()
		{
			if (m_pQuaternion != null)
			{
				Module1.delete(m_pQuaternion);
			}
			m_pQuaternion = null;
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_pQuaternion != null)
				{
					Module1.delete(m_pQuaternion);
				}
				m_pQuaternion = null;
				return;
			}
			freemem();
		}

		/// <summary>
		/// D3DX derives the rotation from the matrix's upper 3x3 part and ignores translation.
		/// </summary>
		public unsafe void RotationMatrix(IntPtr pMatrix)
		{
			D3DXMATRIX* pM = (D3DXMATRIX*)pMatrix.ToPointer();
			Module1.D3DXQuaternionRotationMatrix(m_pQuaternion, pM);
		}

		/// <summary>
		/// t = 0 yields the start quaternion, t = 1 the end, and 0.5 the rotation halfway between
		/// them.
		/// </summary>
		public unsafe void Slerp(IntPtr pQutStart, IntPtr pQutEnd, float t)
		{
			D3DXQUATERNION* pStart = (D3DXQUATERNION*)pQutStart.ToPointer();
			D3DXQUATERNION* pEnd = (D3DXQUATERNION*)pQutEnd.ToPointer();
			Module1.D3DXQuaternionSlerp(m_pQuaternion, pStart, pEnd, t);
		}

		public IntPtr PtrOutQuaternion => pOutQuaternion;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
