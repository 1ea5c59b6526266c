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
				byte offset = (byte)(16 - ((long)pBuffer & 15));
				pBuffer += offset;
				*(pBuffer - 1) = offset;
			}
			m_pMatrix = (_D3DXMATRIXA16*)pBuffer;
			pOutMatrix = new IntPtr(m_pMatrix);
		}

		unsafe ~DxMatrix()
		{
			if (m_pMatrix != null)
			{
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
			Module1.D3DXMatrixTranslation((D3DXMATRIX*)m_pMatrix, x, y, z);
			return new IntPtr(m_pMatrix);
		}

		public unsafe IntPtr Scaling(float x, float y, float z)
		{
			Module1.D3DXMatrixScaling((D3DXMATRIX*)m_pMatrix, x, y, z);
			return new IntPtr(m_pMatrix);
		}

		public unsafe IntPtr Multiply(IntPtr pM1, IntPtr pM2)
		{
			_D3DXMATRIXA16* pM3 = (_D3DXMATRIXA16*)pM1.ToPointer();
			_D3DXMATRIXA16* pM4 = (_D3DXMATRIXA16*)pM2.ToPointer();
			Module1.D3DXMatrixMultiply((D3DXMATRIX*)m_pMatrix, (D3DXMATRIX*)pM3, (D3DXMATRIX*)pM4);
			return new IntPtr(m_pMatrix);
		}

		public unsafe IntPtr LookAtLH(IntPtr pEye, IntPtr pLookat, IntPtr pUpVec)
		{
			D3DXVECTOR3* pEye2 = (D3DXVECTOR3*)pEye.ToPointer();
			D3DXVECTOR3* pLookatPt = (D3DXVECTOR3*)pLookat.ToPointer();
			D3DXVECTOR3* pUp = (D3DXVECTOR3*)pUpVec.ToPointer();
			Module1.D3DXMatrixLookAtLH((D3DXMATRIX*)m_pMatrix, pEye2, pLookatPt, pUp);
			return new IntPtr(m_pMatrix);
		}

		public unsafe IntPtr OrthoLH(float Width, float Height, float zNearPlane, float zFarPlane)
		{
			Module1.D3DXMatrixOrthoLH((D3DXMATRIX*)m_pMatrix, Width, Height, zNearPlane, zFarPlane);
			return new IntPtr(m_pMatrix);
		}

		public unsafe IntPtr PerspectivLH(float FieldOfviewY, float Aspect, float zNearPlane, float zFarPlane)
		{
			Module1.D3DXMatrixPerspectiveFovLH((D3DXMATRIX*)m_pMatrix, FieldOfviewY, Aspect, zNearPlane, zFarPlane);
			return new IntPtr(m_pMatrix);
		}

		public unsafe void RotationQuaternion(IntPtr pQut)
		{
			D3DXQUATERNION* pQ = (D3DXQUATERNION*)pQut.ToPointer();
			Module1.D3DXMatrixRotationQuaternion((D3DXMATRIX*)m_pMatrix, pQ);
		}

		public unsafe void CopyMatrix(IntPtr pMatSrc)
		{
			_D3DXMATRIXA16* ptr = (_D3DXMATRIXA16*)pMatSrc.ToPointer();
			_D3DXMATRIXA16* ptr2 = m_pMatrix;
			float num = ((float*)ptr)[0];
			*(float*)ptr2 = num;
			float num2 = ((float*)ptr)[1];
			*(float*)((byte*)ptr2 + 4) = num2;
			float num3 = ((float*)ptr)[2];
			*(float*)((byte*)ptr2 + 8) = num3;
			float num4 = ((float*)ptr)[3];
			*(float*)((byte*)ptr2 + 12) = num4;
			float num5 = ((float*)ptr)[4];
			*(float*)((byte*)ptr2 + 16) = num5;
			float num6 = ((float*)ptr)[5];
			*(float*)((byte*)ptr2 + 20) = num6;
			float num7 = ((float*)ptr)[6];
			*(float*)((byte*)ptr2 + 24) = num7;
			float num8 = ((float*)ptr)[7];
			*(float*)((byte*)ptr2 + 28) = num8;
			float num9 = ((float*)ptr)[8];
			*(float*)((byte*)ptr2 + 32) = num9;
			float num10 = ((float*)ptr)[9];
			*(float*)((byte*)ptr2 + 36) = num10;
			float num11 = ((float*)ptr)[10];
			*(float*)((byte*)ptr2 + 40) = num11;
			float num12 = ((float*)ptr)[11];
			*(float*)((byte*)ptr2 + 44) = num12;
			float num13 = ((float*)ptr)[12];
			*(float*)((byte*)ptr2 + 48) = num13;
			float num14 = ((float*)ptr)[13];
			*(float*)((byte*)ptr2 + 52) = num14;
			float num15 = ((float*)ptr)[14];
			*(float*)((byte*)ptr2 + 56) = num15;
			float num16 = ((float*)ptr)[15];
			*(float*)((byte*)ptr2 + 60) = num16;
		}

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

		public IntPtr PtrOutMatrix => pOutMatrix;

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
