/*
 * Creates a sound object at construction and hands its pointer to SecondaryBuffer through DSound.
 * Dispose releases it once and nulls the field.
 */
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
			if (m_pDSound != null)
			{
				m_pDSound->Release();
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
