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

		public unsafe IntPtr DsCapBuffer => new IntPtr(m_pDsCapBuffer);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
