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
