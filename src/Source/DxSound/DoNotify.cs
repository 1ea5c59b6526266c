/*
 * Stores the buffer interface of either a CaptureBuffer or a SecondaryBuffer, depending on the
 * constructor used, and leaves the other pointer null. Neither pointer is released here because
 * the buffers keep ownership. A Notify must therefore not outlive its buffer, and Dispose has
 * nothing native to free.
 */
using System;

namespace DxSound
{
	public class Notify : IDisposable
	{
		private unsafe IDirectSoundBuffer* m_pDsBuffer;

		private unsafe IDirectSoundCaptureBuffer* m_pDsCapBuffer;

		public unsafe Notify(CaptureBuffer cb)
		{
			m_pDsCapBuffer = (IDirectSoundCaptureBuffer*)cb.DsCapBuffer.ToPointer();
		}

		public unsafe Notify(SecondaryBuffer sb)
		{
			m_pDsBuffer = (IDirectSoundBuffer*)sb.DsBuffer.ToPointer();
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
			m_pDsCapBuffer = (IDirectSoundCaptureBuffer*)cb.DsCapBuffer.ToPointer();
		}

		private unsafe void InitNotify(SecondaryBuffer sb)
		{
			m_pDsBuffer = (IDirectSoundBuffer*)sb.DsBuffer.ToPointer();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
