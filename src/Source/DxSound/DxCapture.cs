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

		public unsafe IntPtr DsCapture => new IntPtr(m_pDsCapture);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
