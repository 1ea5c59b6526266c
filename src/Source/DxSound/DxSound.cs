using System;

namespace DxSound
{
	public partial class Device : IDisposable
	{
		unsafe IDirectSound8* m_pDSound;

		public unsafe Device()
		{
			m_pDSound = Module1.DirectSoundCreate8();
		}

		public unsafe IntPtr DSound => new IntPtr(m_pDSound);

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose(bool disposing)
		{
			IDirectSound8* ptr = m_pDSound;
			if (ptr != null)
			{
				ptr->Release();
			}
			m_pDSound = null;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
