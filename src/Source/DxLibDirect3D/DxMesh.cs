/*
 * Keeps a mesh interface, a native material array and a heap-allocated material count, plus a list
 * of texture names, and exposes index-checked lookups into them. Dispose(true) releases the mesh
 * and then frees the count, the materials and the names. The finalizer path runs only the freeing
 * part and leaves the mesh interface untouched.
 */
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
			if (m_dwNumMaterials != null)
			{
				Module1.delete(m_dwNumMaterials);
			}
			m_dwNumMaterials = null;
			if (m_pMeshMaterials != null)
			{
				Module1.delete(m_pMeshMaterials);
			}
			m_pMeshMaterials = null;
			if (m_lstTexureNames != null)
			{
				m_lstTexureNames.Clear();
			}
		}

		private unsafe void DestroyMesh()
		{
			if (m_pMesh != null)
			{
				m_pMesh->Release();
			}
			m_pMesh = null;
			freemem();
		}

		/// <summary>
		/// Casting Num to uint turns negatives into huge values, so one comparison rejects both -1
		/// (which becomes 4294967295) and Num &gt;= count. Out-of-range indices give IntPtr.Zero.
		/// </summary>
		public unsafe IntPtr GetMaterialPtr(int Num)
		{
			if ((uint)Num < *m_dwNumMaterials)
			{
				return new IntPtr(m_pMeshMaterials + Num);
			}
			return IntPtr.Zero;
		}

		/// <summary>
		/// Out-of-range indices give an empty string rather than throwing.
		/// </summary>
		public string GetTextureNameString(int Num)
		{
			if (Num >= 0 && Num < m_lstTexureNames.Count)
			{
				return m_lstTexureNames[Num];
			}
			return "";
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

		/// <summary>
		/// Reads the stored unsigned count as an int.
		/// </summary>
		public unsafe int nMaterialNum => *(int*)m_dwNumMaterials;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
