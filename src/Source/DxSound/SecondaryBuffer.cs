/*
 * Builds a sound buffer on a Device's sound object from a BufferDescription. The size and wave
 * format are copied into a native descriptor, and each enabled option adds one flag bit. Dispose
 * releases the buffer once, and Notify reads its pointer through DsBuffer.
 */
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

		private unsafe void InitSecondaryBuffer(BufferDescription desc, Device parent)
		{
			WAVEFORMATEX format = desc.Format.ToWaveFormatEx();
			DSBUFFERDESC dsbd = default(DSBUFFERDESC);
			dsbd.dwBufferBytes = (uint)desc.BufferBytes;
			// format is a local, so the descriptor must be consumed by CreateSoundBuffer before
			// this method returns.
			dsbd.lpwfxFormat = &format;
			// The flags are ORed together; for example, ControlPan plus ControlVolume gives 0x40 |
			// 0x80 = 0xC0.
			if (desc.ControlPan)
			{
				dsbd.dwFlags |= 0x40u;
			}
			if (desc.ControlVolume)
			{
				dsbd.dwFlags |= 0x80u;
			}
			if (desc.ControlPositionNotify)
			{
				dsbd.dwFlags |= 0x100u;
			}
			if (desc.GlobalFocus)
			{
				dsbd.dwFlags |= 0x8000u;
			}
			if (desc.CanGetCurrentPosition)
			{
				dsbd.dwFlags |= 0x10000u;
			}
			IDirectSound8* pDSound = (IDirectSound8*)parent.DSound.ToPointer();
			m_pDsBuffer = pDSound->CreateSoundBuffer(&dsbd);
		}

		public unsafe IntPtr DsBuffer => new IntPtr(m_pDsBuffer);

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose(bool disposing)
		{
			if (m_pDsBuffer != null)
			{
				m_pDsBuffer->Release();
			}
			m_pDsBuffer = null;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
