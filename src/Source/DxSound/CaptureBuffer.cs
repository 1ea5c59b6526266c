/*
 * Creates a capture buffer on a Capture's capture object, using the size and wave format from a
 * CaptureBufferDescription. The interface pointer it gets back is exposed through DsCapBuffer for
 * Notify and other callers. Dispose releases it once.
 */
using System;

namespace DxSound
{
	public partial class CaptureBuffer : IDisposable
	{
		private unsafe IDirectSoundCaptureBuffer* m_pDsCapBuffer;

		public CaptureBuffer(CaptureBufferDescription desc, Capture parent)
		{
			InitCaptureBuffer(desc, parent);
		}

		private unsafe void InitCaptureBuffer(CaptureBufferDescription desc, Capture parent)
		{
			WAVEFORMATEX format = desc.Format.ToWaveFormatEx();
			DSCBUFFERDESC dscbd = default(DSCBUFFERDESC);
			dscbd.dwBufferBytes = (uint)desc.BufferBytes;
			// format is a local, so its address is valid only while this method runs;
			// CreateCaptureBuffer must read the description before InitCaptureBuffer returns.
			dscbd.lpwfxFormat = &format;
			IDirectSoundCapture* pDsCapture = (IDirectSoundCapture*)parent.DsCapture.ToPointer();
			m_pDsCapBuffer = pDsCapture->CreateCaptureBuffer(&dscbd);
		}

		public unsafe IntPtr DsCapBuffer => new IntPtr(m_pDsCapBuffer);

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose(bool disposing)
		{
			if (m_pDsCapBuffer != null)
			{
				m_pDsCapBuffer->Release();
			}
			m_pDsCapBuffer = null;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
