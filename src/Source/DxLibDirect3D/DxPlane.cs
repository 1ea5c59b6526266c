/*
 * Holds a native plane of four floats (a, b, c, d) in a 16-byte heap block. Set builds the plane
 * from three points, so that a·x + b·y + c·z + d is zero for every point on it. IntersectLine
 * hands the plane to D3DX and writes a zero vector when D3DX reports no intersection. Memory is
 * freed once by Dispose or by the finalizer.
 */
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
			float edge1X = V2.X - V1.X;
			float edge1Y = V2.Y - V1.Y;
			float edge1Z = V2.Z - V1.Z;
			float edge2X = V3.X - V1.X;
			float edge2Y = V3.Y - V1.Y;
			float edge2Z = V3.Z - V1.Z;
			// The normal is edge1 × edge2. For example, V1 = (0,0,0), V2 = (1,0,0) and V3 =
			// (0,1,0) give the normal (0,0,1), invLength 1 and the plane (0,0,1,0).
			float normalX = edge2Z * edge1Y - edge2Y * edge1Z;
			float normalY = edge2X * edge1Z - edge2Z * edge1X;
			float normalZ = edge2Y * edge1X - edge2X * edge1Y;
			// Collinear or coincident points give a zero-length normal, so invLength becomes
			// infinity and the stored components become infinite or NaN.
			float invLength = (float)(1.0 / (float)Math.Sqrt((double)normalX * normalX + (double)normalY * normalY + (double)normalZ * normalZ));
			float a = invLength * normalX;
			float b = invLength * normalY;
			float c = invLength * normalZ;
			// d is minus the normal's dot product with V1, which puts V1, and so all three points,
			// on the plane.
			float dot = V1.Y * b + V1.X * a + V1.Z * c;
			*(float*)m_pPlane = a;
			*(float*)((byte*)m_pPlane + 4) = b;
			*(float*)((byte*)m_pPlane + 8) = c;
			*(float*)((byte*)m_pPlane + 12) = -dot;
		}

		public unsafe void IntersectLine(IntPtr vstart, IntPtr vend, IntPtr intersectPointOut)
		{
			D3DXVECTOR3* pStart = (D3DXVECTOR3*)vstart.ToPointer();
			D3DXVECTOR3* pEnd = (D3DXVECTOR3*)vend.ToPointer();
			D3DXVECTOR3* pOut = (D3DXVECTOR3*)intersectPointOut.ToPointer();
			// D3DX returns null when the line through both points is parallel to the plane; the
			// output is then (0,0,0), the same value as a real hit at the origin.
			if (Module1.D3DXPlaneIntersectLine(pOut, m_pPlane, pStart, pEnd) == null)
			{
				*(float*)pOut = 0f;
				*(float*)((byte*)pOut + 4) = 0f;
				*(float*)((byte*)pOut + 8) = 0f;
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
