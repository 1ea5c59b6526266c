namespace DxSound
{
	public class CaptureBufferDescription
	{
		public readonly WaveFormat Format = new WaveFormat();

		public int BufferBytes;

		public CaptureBufferDescription(WaveFormat wf)
		{
			WaveFormat format = Format;
			format.FormatTag = wf.FormatTag;
			format.SamplesPerSecond = wf.SamplesPerSecond;
			format.BitsPerSample = wf.BitsPerSample;
			format.Channels = wf.Channels;
			format.BlockAlign = wf.BlockAlign;
			format.AverageBytesPerSecond = wf.AverageBytesPerSecond;
		}

		public CaptureBufferDescription()
		{
		}
	}
}
