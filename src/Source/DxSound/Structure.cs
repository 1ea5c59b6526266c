/*
 * Managed counterparts of native wave and buffer settings. WaveFormat holds the format fields and
 * converts them to WAVEFORMATEX. BufferDescription carries its own copy of a format plus a size
 * and the option switches read by SecondaryBuffer. BufferPositionNotify pairs an event handle with
 * an offset.
 */
using System;

namespace DxSound
{
	public enum WaveFormatTag
	{
		Pcm = 1
	}

	public class WaveFormat
	{
		public int AverageBytesPerSecond;

		public short BitsPerSample;

		public short BlockAlign;

		public short Channels;

		public WaveFormatTag FormatTag;

		public int SamplesPerSecond;

		/// <summary>
		/// Each field is cast to unsigned without checks, so for example Channels -1 becomes 65535.
		/// BlockAlign and AverageBytesPerSecond pass through as given, not computed. For PCM at 2
		/// channels, 16 bits and 44100 Hz they must be 2×16/8 = 4 and 44100×4 = 176400.
		/// </summary>
		internal WAVEFORMATEX ToWaveFormatEx()
		{
			WAVEFORMATEX format = default(WAVEFORMATEX);
			format.wFormatTag = (ushort)FormatTag;
			format.nChannels = (ushort)Channels;
			format.nSamplesPerSec = (uint)SamplesPerSecond;
			format.nAvgBytesPerSec = (uint)AverageBytesPerSecond;
			format.nBlockAlign = (ushort)BlockAlign;
			format.wBitsPerSample = (ushort)BitsPerSample;
			return format;
		}
	}

	public class BufferPositionNotify
	{
		public IntPtr EventNotifyHandle;

		public int Offset;
	}

	public class BufferDescription
	{
		public readonly WaveFormat Format = new WaveFormat();

		public bool ControlVolume;

		public bool ControlPan;

		public bool ControlPositionNotify;

		public bool CanGetCurrentPosition;

		public bool GlobalFocus;

		public int BufferBytes;

		/// <summary>
		/// Copies each field so that later edits to wf do not reach this description.
		/// </summary>
		public BufferDescription(WaveFormat wf)
		{
			Format.FormatTag = wf.FormatTag;
			Format.SamplesPerSecond = wf.SamplesPerSecond;
			Format.BitsPerSample = wf.BitsPerSample;
			Format.Channels = wf.Channels;
			Format.BlockAlign = wf.BlockAlign;
			Format.AverageBytesPerSecond = wf.AverageBytesPerSecond;
		}
	}
}
