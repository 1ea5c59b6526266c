using System;

namespace DxSound
{
	public partial class Device : IDisposable
	{
		unsafe IDirectSound8* m_pDSound;

		public unsafe IntPtr DSound => new IntPtr(m_pDSound);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
