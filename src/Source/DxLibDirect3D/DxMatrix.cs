/*
 * Wraps a 16-byte-aligned native 4x4 float matrix that D3DX matrix functions fill in place. The
 * builder methods return the same address as PtrOutMatrix, so results can be fed straight into
 * Multiply or native calls. The constructor over-allocates and shifts the start to a 16-byte
 * boundary, storing the shift in the byte just before the matrix. Every free path reads that byte
 * back to recover the address the allocator returned. Element properties read and write row-major
 * floats at offset (row-1)*16 + (col-1)*4.
 */
using System;

namespace DxLibDirect3D
{
	public class DxMatrix : IDisposable
	{
		unsafe _D3DXMATRIXA16* m_pMatrix;
		IntPtr pOutMatrix;

		public unsafe DxMatrix()
		{
			byte* pBuffer = (byte*)Module1.@new(80u);
			if (pBuffer != null)
			{
				// The offset is 16 minus the address modulo 16, so it is always 1 to 16 and never
				// 0, which leaves room for the stored byte. For example, a buffer ending in 0x08
				// gives offset 8, and one ending in 0x00 gives offset 16. The 80 bytes cover the
				// 64-byte matrix plus the largest shift of 16.
				byte offset = (byte)(16 - ((long)pBuffer & 15));
				// The shift is written into the byte just before the aligned start so that the
				// free paths can undo it.
				pBuffer += offset;
				*(pBuffer - 1) = offset;
			}
			// A null allocation leaves m_pMatrix null, and the free paths then skip the delete.
			m_pMatrix = (_D3DXMATRIXA16*)pBuffer;
			pOutMatrix = new IntPtr(m_pMatrix);
		}

		unsafe ~DxMatrix()
		{
			if (m_pMatrix != null)
			{
				// Subtracting the stored shift gives back the exact pointer @new returned;
				// deleting the aligned pointer would not match the allocation.
				Module1.delete((byte*)m_pMatrix - *((byte*)m_pMatrix - 1));
			}
			m_pMatrix = null;
		}

		private unsafe void freemem()
		{
			if (m_pMatrix != null)
			{
				Module1.delete((byte*)m_pMatrix - *((byte*)m_pMatrix - 1));
			}
			m_pMatrix = null;
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_pMatrix != null)
				{
					Module1.delete((byte*)m_pMatrix - *((byte*)m_pMatrix - 1));
				}
				m_pMatrix = null;
				return;
			}
			freemem();
		}

		public unsafe IntPtr Translation(float x, float y, float z)
		{
			// Overwrites all 16 elements. The returned IntPtr points at the same buffer each time,
			// so a later call on this object changes what an earlier returned pointer reads.
			Module1.D3DXMatrixTranslation((D3DXMATRIX*)m_pMatrix, x, y, z);
			return new IntPtr(m_pMatrix);
		}

		public unsafe IntPtr Scaling(float x, float y, float z)
		{
			Module1.D3DXMatrixScaling((D3DXMATRIX*)m_pMatrix, x, y, z);
			return new IntPtr(m_pMatrix);
		}

		/// <summary>
		/// Stores pM1 × pM2 in this buffer. With D3DX row-vector matrices, the transform in pM1
		/// applies before the one in pM2, so swapping the arguments changes the result.
		/// </summary>
		public unsafe IntPtr Multiply(IntPtr pM1, IntPtr pM2)
		{
			D3DXMATRIX* pMatrix1 = (D3DXMATRIX*)pM1.ToPointer();
			D3DXMATRIX* pMatrix2 = (D3DXMATRIX*)pM2.ToPointer();
			Module1.D3DXMatrixMultiply((D3DXMATRIX*)m_pMatrix, pMatrix1, pMatrix2);
			return new IntPtr(m_pMatrix);
		}

		/// <summary>
		/// Each IntPtr must address three consecutive floats: the eye position, the target point
		/// and the up direction.
		/// </summary>
		public unsafe IntPtr LookAtLH(IntPtr pEye, IntPtr pLookat, IntPtr pUpVec)
		{
			D3DXVECTOR3* pEyePt = (D3DXVECTOR3*)pEye.ToPointer();
			D3DXVECTOR3* pLookatPt = (D3DXVECTOR3*)pLookat.ToPointer();
			D3DXVECTOR3* pUp = (D3DXVECTOR3*)pUpVec.ToPointer();
			Module1.D3DXMatrixLookAtLH((D3DXMATRIX*)m_pMatrix, pEyePt, pLookatPt, pUp);
			return new IntPtr(m_pMatrix);
		}

		public unsafe IntPtr OrthoLH(float Width, float Height, float zNearPlane, float zFarPlane)
		{
			Module1.D3DXMatrixOrthoLH((D3DXMATRIX*)m_pMatrix, Width, Height, zNearPlane, zFarPlane);
			return new IntPtr(m_pMatrix);
		}

		/// <summary>
		/// D3DX takes the vertical field of view in radians and the aspect as width divided by
		/// height.
		/// </summary>
		public unsafe IntPtr PerspectivLH(float FieldOfviewY, float Aspect, float zNearPlane, float zFarPlane)
		{
			Module1.D3DXMatrixPerspectiveFovLH((D3DXMATRIX*)m_pMatrix, FieldOfviewY, Aspect, zNearPlane, zFarPlane);
			return new IntPtr(m_pMatrix);
		}

		/// <summary>
		/// Unlike the builders above, this returns nothing; read the result through PtrOutMatrix.
		/// </summary>
		public unsafe void RotationQuaternion(IntPtr pQut)
		{
			D3DXQUATERNION* pQ = (D3DXQUATERNION*)pQut.ToPointer();
			Module1.D3DXMatrixRotationQuaternion((D3DXMATRIX*)m_pMatrix, pQ);
		}

		/// <summary>
		/// Copies 16 floats in order from pMatSrc, which needs no alignment but must hold at least
		/// 64 bytes.
		/// </summary>
		public unsafe void CopyMatrix(IntPtr pMatSrc)
		{
			float* pSrc = (float*)pMatSrc.ToPointer();
			*(float*)m_pMatrix = pSrc[0];
			*(float*)((byte*)m_pMatrix + 4) = pSrc[1];
			*(float*)((byte*)m_pMatrix + 8) = pSrc[2];
			*(float*)((byte*)m_pMatrix + 12) = pSrc[3];
			*(float*)((byte*)m_pMatrix + 16) = pSrc[4];
			*(float*)((byte*)m_pMatrix + 20) = pSrc[5];
			*(float*)((byte*)m_pMatrix + 24) = pSrc[6];
			*(float*)((byte*)m_pMatrix + 28) = pSrc[7];
			*(float*)((byte*)m_pMatrix + 32) = pSrc[8];
			*(float*)((byte*)m_pMatrix + 36) = pSrc[9];
			*(float*)((byte*)m_pMatrix + 40) = pSrc[10];
			*(float*)((byte*)m_pMatrix + 44) = pSrc[11];
			*(float*)((byte*)m_pMatrix + 48) = pSrc[12];
			*(float*)((byte*)m_pMatrix + 52) = pSrc[13];
			*(float*)((byte*)m_pMatrix + 56) = pSrc[14];
			*(float*)((byte*)m_pMatrix + 60) = pSrc[15];
		}

		/// <summary>
		/// D3DX takes the angle in radians; the whole matrix is replaced, not rotated further.
		/// </summary>
		public unsafe void RotationX(float fX)
		{
			Module1.D3DXMatrixRotationX((D3DXMATRIX*)m_pMatrix, fX);
		}

		public unsafe void RotationY(float fAngle)
		{
			Module1.D3DXMatrixRotationY((D3DXMATRIX*)m_pMatrix, fAngle);
		}

		public unsafe void RotationZ(float fAngle)
		{
			Module1.D3DXMatrixRotationZ((D3DXMATRIX*)m_pMatrix, fAngle);
		}

		public unsafe void RotationAxis(IntPtr pVec, float fAngle)
		{
			D3DXVECTOR3* pV = (D3DXVECTOR3*)pVec.ToPointer();
			Module1.D3DXMatrixRotationAxis((D3DXMATRIX*)m_pMatrix, pV, fAngle);
		}

		/// <summary>
		/// This is the aligned address, not the one returned by the allocator.
		/// </summary>
		public IntPtr PtrOutMatrix => pOutMatrix;

		/// <summary>
		/// Row 1, column 1 sits at offset 0; for example, M43 sits at (4-1)*16 + (3-1)*4 = 56.
		/// </summary>
		public unsafe float M11
		{
			get
			{
				return *(float*)m_pMatrix;
			}
			set
			{
				*(float*)m_pMatrix = value;
			}
		}

		public unsafe float M12
		{
			get
			{
				return *(float*)((byte*)m_pMatrix + 4);
			}
			set
			{
				*(float*)((byte*)m_pMatrix + 4) = value;
			}
		}

		public unsafe float M13
		{
			get
			{
				return *(float*)((byte*)m_pMatrix + 8);
			}
			set
			{
				*(float*)((byte*)m_pMatrix + 8) = value;
			}
		}

		public unsafe float M14
		{
			get
			{
				return *(float*)((byte*)m_pMatrix + 12);
			}
			set
			{
				*(float*)((byte*)m_pMatrix + 12) = value;
			}
		}

		public unsafe float M21
		{
			get
			{
				return *(float*)((byte*)m_pMatrix + 16);
			}
			set
			{
				*(float*)((byte*)m_pMatrix + 16) = value;
			}
		}

		public unsafe float M22
		{
			get
			{
				return *(float*)((byte*)m_pMatrix + 20);
			}
			set
			{
				*(float*)((byte*)m_pMatrix + 20) = value;
			}
		}

		public unsafe float M23
		{
			get
			{
				return *(float*)((byte*)m_pMatrix + 24);
			}
			set
			{
				*(float*)((byte*)m_pMatrix + 24) = value;
			}
		}

		public unsafe float M24
		{
			get
			{
				return *(float*)((byte*)m_pMatrix + 28);
			}
			set
			{
				*(float*)((byte*)m_pMatrix + 28) = value;
			}
		}

		public unsafe float M31
		{
			get
			{
				return *(float*)((byte*)m_pMatrix + 32);
			}
			set
			{
				*(float*)((byte*)m_pMatrix + 32) = value;
			}
		}

		public unsafe float M32
		{
			get
			{
				return *(float*)((byte*)m_pMatrix + 36);
			}
			set
			{
				*(float*)((byte*)m_pMatrix + 36) = value;
			}
		}

		public unsafe float M33
		{
			get
			{
				return *(float*)((byte*)m_pMatrix + 40);
			}
			set
			{
				*(float*)((byte*)m_pMatrix + 40) = value;
			}
		}

		public unsafe float M34
		{
			get
			{
				return *(float*)((byte*)m_pMatrix + 44);
			}
			set
			{
				*(float*)((byte*)m_pMatrix + 44) = value;
			}
		}

		/// <summary>
		/// In the D3DX layout, row 4 holds the translation, so Translation(x, y, z) leaves x, y and
		/// z in M41, M42 and M43.
		/// </summary>
		public unsafe float M41
		{
			get
			{
				return *(float*)((byte*)m_pMatrix + 48);
			}
			set
			{
				*(float*)((byte*)m_pMatrix + 48) = value;
			}
		}

		public unsafe float M42
		{
			get
			{
				return *(float*)((byte*)m_pMatrix + 52);
			}
			set
			{
				*(float*)((byte*)m_pMatrix + 52) = value;
			}
		}

		public unsafe float M43
		{
			get
			{
				return *(float*)((byte*)m_pMatrix + 56);
			}
			set
			{
				*(float*)((byte*)m_pMatrix + 56) = value;
			}
		}

		public unsafe float M44
		{
			get
			{
				return *(float*)((byte*)m_pMatrix + 60);
			}
			set
			{
				*(float*)((byte*)m_pMatrix + 60) = value;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
