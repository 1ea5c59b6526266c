using System;

namespace DxSound
{
	public class Notify : IDisposable
	{
		private unsafe IDirectSoundBuffer* m_pDsBuffer;

		private unsafe IDirectSoundCaptureBuffer* m_pDsCapBuffer;

		public unsafe Notify(CaptureBuffer cb)
		{
			IntPtr intPtr = cb.DsCapBuffer;
			m_pDsCapBuffer = (IDirectSoundCaptureBuffer*)intPtr.ToPointer();
		}

		public unsafe Notify(SecondaryBuffer sb)
		{
			IntPtr intPtr = sb.DsBuffer;
			m_pDsBuffer = (IDirectSoundBuffer*)intPtr.ToPointer();
		}

		private void freemem()
		{
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if (!disposing)
			{
				freemem();
			}
		}

		private unsafe void InitNotify(CaptureBuffer cb)
		{
			IntPtr intPtr = cb.DsCapBuffer;
			m_pDsCapBuffer = (IDirectSoundCaptureBuffer*)intPtr.ToPointer();
		}

		private unsafe void InitNotify(SecondaryBuffer sb)
		{
			IntPtr intPtr = sb.DsBuffer;
			m_pDsBuffer = (IDirectSoundBuffer*)intPtr.ToPointer();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
