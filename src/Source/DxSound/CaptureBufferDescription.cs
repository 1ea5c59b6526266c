/*
 * Describes a capture buffer by its byte size and a wave format. The constructor copies the format
 * field by field, so later edits to the caller's WaveFormat do not change this description.
 */
namespace DxSound
{
	public class CaptureBufferDescription
	{
		public readonly WaveFormat Format = new WaveFormat();

		public int BufferBytes;

		public CaptureBufferDescription(WaveFormat wf)
		{
			Format.FormatTag = wf.FormatTag;
			Format.SamplesPerSecond = wf.SamplesPerSecond;
			Format.BitsPerSample = wf.BitsPerSample;
			Format.Channels = wf.Channels;
			Format.BlockAlign = wf.BlockAlign;
			Format.AverageBytesPerSecond = wf.AverageBytesPerSecond;
		}

		public CaptureBufferDescription()
		{
		}
	}
}
