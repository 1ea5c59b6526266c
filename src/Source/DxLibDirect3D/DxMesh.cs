using System;
using System.Collections.Generic;

namespace DxLibDirect3D
{
	public partial class DxMesh : IDisposable
	{
		IntPtr pOutMesh;

		unsafe ID3DXMesh* m_pMesh;

		unsafe _D3DMATERIAL9* m_pMeshMaterials;

		unsafe uint* m_dwNumMaterials;

		List<string> m_lstTexureNames;

		public unsafe DxMesh()
		{
			m_dwNumMaterials = (uint*)Module1.@new(4u);
			m_lstTexureNames = new List<string>();
		}

		~DxMesh()
		{
			Dispose(false);
		}

		private unsafe void freemem()
		{
			uint* ptr = m_dwNumMaterials;
			if (ptr != null)
			{
				Module1.delete(ptr);
			}
			m_dwNumMaterials = null;
			_D3DMATERIAL9* ptr2 = m_pMeshMaterials;
			if (ptr2 != null)
			{
				Module1.delete(ptr2);
			}
			m_pMeshMaterials = null;
			List<string> lstTexureNames = m_lstTexureNames;
			if (lstTexureNames != null)
			{
				lstTexureNames.Clear();
			}
		}

		private unsafe void DestroyMesh()
		{
			ID3DXMesh* ptr = m_pMesh;
			if (ptr != null)
			{
				ptr->Release();
			}
			m_pMesh = null;
			freemem();
		}

		public unsafe IntPtr GetMaterialPtr(int Num)
		{
			if ((uint)Num < *m_dwNumMaterials)
			{
				_D3DMATERIAL9* result = m_pMeshMaterials + Num;
				return new IntPtr(result);
			}
			return IntPtr.Zero;
		}

		public string GetTextureNameString(int Num)
		{
			string result = "";
			if (Num >= 0 && Num < m_lstTexureNames.Count)
			{
				return m_lstTexureNames[Num];
			}
			return result;
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DestroyMesh();
				return;
			}
			freemem();
		}

		public int nTextureNum => m_lstTexureNames.Count;

		public unsafe int nMaterialNum => *(int*)m_dwNumMaterials;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
