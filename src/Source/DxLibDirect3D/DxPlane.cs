using System;

namespace DxLibDirect3D
{
	public class DxPlane : IDisposable
	{
		IntPtr pOutPlane;

		unsafe D3DXPLANE* m_pPlane;

		public unsafe DxPlane()
		{
			m_pPlane = (D3DXPLANE*)Module1.@new(16u);
			pOutPlane = new IntPtr(m_pPlane);
		}

		unsafe ~DxPlane()
		{
			if (m_pPlane != null)
			{
				Module1.delete(m_pPlane);
			}
			m_pPlane = null;
		}

		private unsafe void freemem()
		{
			if (m_pPlane != null)
			{
				Module1.delete(m_pPlane);
			}
			m_pPlane = null;
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_pPlane != null)
				{
					Module1.delete(m_pPlane);
				}
				m_pPlane = null;
				return;
			}
			freemem();
		}

		public unsafe void Set(DxVector3 V1, DxVector3 V2, DxVector3 V3)
		{
			float num = V2.X - V1.X;
			float num2 = V2.Y - V1.Y;
			float num3 = V2.Z - V1.Z;
			float num4 = V3.X - V1.X;
			float num5 = V3.Y - V1.Y;
			float num6 = V3.Z - V1.Z;
			float num7 = num6 * num2 - num5 * num3;
			float num8 = num4 * num3 - num6 * num;
			float num9 = num5 * num - num4 * num2;
			float num10 = (float)(1.0 / (float)Math.Sqrt((double)num7 * num7 + (double)num8 * num8 + (double)num9 * num9));
			float num11 = num10 * num7;
			float num12 = num10 * num8;
			float num13 = num10 * num9;
			float num14 = V1.Y * num12 + V1.X * num11 + V1.Z * num13;
			D3DXPLANE* ptr = m_pPlane;
			*(float*)ptr = num11;
			*(float*)((byte*)ptr + 4) = num12;
			*(float*)((byte*)m_pPlane + 8) = num13;
			D3DXPLANE* ptr2 = m_pPlane;
			*(float*)((byte*)ptr2 + 12) = -num14;
		}

		public unsafe void IntersectLine(IntPtr vstart, IntPtr vend, IntPtr intersectPointOut)
		{
			D3DXVECTOR3* pV = (D3DXVECTOR3*)vstart.ToPointer();
			D3DXVECTOR3* pV2 = (D3DXVECTOR3*)vend.ToPointer();
			D3DXVECTOR3* ptr = (D3DXVECTOR3*)intersectPointOut.ToPointer();
			if (Module1.D3DXPlaneIntersectLine(ptr, m_pPlane, pV, pV2) == null)
			{
				*(float*)ptr = 0f;
				*(float*)((byte*)ptr + 4) = 0f;
				*(float*)((byte*)ptr + 8) = 0f;
			}
		}

		public IntPtr PtrOutPlane => pOutPlane;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
