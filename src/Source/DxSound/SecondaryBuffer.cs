using System;

namespace DxSound
{
	public partial class SecondaryBuffer : IDisposable
	{
		unsafe IDirectSoundBuffer* m_pDsBuffer;

		public SecondaryBuffer(BufferDescription desc, Device parent)
		{
			InitSecondaryBuffer(desc, parent);
		}

		public unsafe IntPtr DsBuffer => new IntPtr(m_pDsBuffer);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
