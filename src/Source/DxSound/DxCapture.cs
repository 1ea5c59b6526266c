/*
 * Creates a capture device object at construction and exposes its pointer through DsCapture, which
 * CaptureBuffer uses to create buffers. Dispose releases it once and nulls the field.
 */
using System;

namespace DxSound
{
	public partial class Capture : IDisposable
	{
		private unsafe IDirectSoundCapture* m_pDsCapture;

		public Capture()
		{
			InitCapture();
		}

		private unsafe void InitCapture()
		{
			m_pDsCapture = Module1.DirectSoundCaptureCreate8();
		}

		public unsafe IntPtr DsCapture => new IntPtr(m_pDsCapture);

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose(bool disposing)
		{
			if (m_pDsCapture != null)
			{
				m_pDsCapture->Release();
			}
			m_pDsCapture = null;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
