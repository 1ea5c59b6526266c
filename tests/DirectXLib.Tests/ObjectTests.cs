/*
 * Checks the Direct3D, DirectInput and DirectSound object wrappers by reading their unmanaged
 * structures directly. The tests inspect byte layouts and reference counts, and confirm that
 * Dispose releases once and clears the held pointer.
 */
using System;
using DxLibDirect3D;
using DxLibDirect3D9;
using DxSound;
using Xunit;

public class ObjectTests
{
	[Fact]
	public unsafe void Materials()
	{
		using var material = new DxMaterial();
		material.SetDiffuseColor(1, 0.1f, 0.2f, 0.3f);
		material.SetAmbientColor(0.9f, 0.4f, 0.5f, 0.6f);
		material.SetSpecularColor(0.8f, 0.7f, 0.75f, 0.85f);
		float* m = (float*)material.PtrOutMaterial;
		// The Set*Color methods take alpha first but store RGBA, so each alpha argument lands in
		// the fourth slot of its color.
		Assert.Equal(new[] { 0.1f, 0.2f, 0.3f, 1, 0.4f, 0.5f, 0.6f, 0.9f, 0.7f, 0.75f, 0.85f, 0.8f }, new Span<float>(m, 12).ToArray());
	}

	[Fact]
	public unsafe void Lights()
	{
		using var light = new DxLight { Range = 50, Falloff = 1, Attenuation0 = 0.5f, Attenuation1 = 0.25f, Attenuation2 = 0.125f, Theta = 0.3f, Phi = 0.6f };
		light.SetType(LightType.Spot);
		byte* l = (byte*)light.PtrOutLight;
		Assert.Equal(2, *(int*)l);
		// Range and the six values after it start 76 bytes in, after the type int, three RGBA
		// colors, position and direction; spot lights have type 2.
		Assert.Equal(new[] { 50, 1, 0.5f, 0.25f, 0.125f, 0.3f, 0.6f }, new Span<float>(l + 76, 7).ToArray());
	}

	[Fact]
	public unsafe void Direct3DObjects()
	{
		new DxDirect3D9().Dispose();
		using (var device = new DxDevice { nWidth = 640, nHeight = 480 })
		{
			Assert.Equal((640, 480, false), (device.nWidth, device.nHeight, device.bInit));
		}
		var surface = new IDirect3DSurface9 { RefCount = 2 };
		// Points the wrapper at a local surface whose count starts at 2; Dispose is called twice
		// but must release only once, leaving 1.
		var dxSurface = new DxSurface(IntPtr.Zero) { PtrOutTexture = (IntPtr)(&surface) };
		dxSurface.Dispose();
		dxSurface.Dispose();
		Assert.Equal(1u, surface.RefCount);
		new DxTexture().Dispose();
		new DxFont().Dispose();
		new DxLine().Dispose();
		new DxSprite().Dispose();
		new DxVertexBuffer().Dispose();
		new DxIndexBuffer().Dispose();
	}

	[Fact]
	public void EmptyMeshAnswersOutOfRange()
	{
		using var mesh = new DxMesh();
		Assert.Equal((0, 0), (mesh.nMaterialNum, mesh.nTextureNum));
		// Both an index past the end and a negative index give a zero pointer or an empty string
		// instead of throwing.
		Assert.Equal(IntPtr.Zero, mesh.GetMaterialPtr(0));
		Assert.Equal(IntPtr.Zero, mesh.GetMaterialPtr(-1));
		Assert.Equal("", mesh.GetTextureNameString(0));
		Assert.Equal("", mesh.GetTextureNameString(-1));
	}

	[Fact]
	public unsafe void Input()
	{
		var guid = Guid.NewGuid();
		var device = new DxInput.Device(guid);
		var pDevice = (IDirectInputDevice8W*)device.DiDevice;
		Assert.Equal(guid, pDevice->Guid);
		Assert.NotNull(device.Properties);
		// The extra reference keeps the object alive through Dispose; the later Release then
		// returning 0 shows that Dispose released exactly once.
		pDevice->RefCount++;
		device.Dispose();
		Assert.Equal(IntPtr.Zero, device.DiDevice);
		Assert.Equal(0u, pDevice->Release());
		using var directInputOnly = new DxInput.Device();
		Assert.Equal(IntPtr.Zero, directInputOnly.DiDevice);
	}

	/// <summary>
	/// 2 channels of 16 bits make a 4-byte block; 44100 * 4 = 176400 bytes per second.
	/// </summary>
	static WaveFormat Pcm() => new WaveFormat { FormatTag = WaveFormatTag.Pcm, Channels = 2, SamplesPerSecond = 44100, BitsPerSample = 16, BlockAlign = 4, AverageBytesPerSecond = 176400 };

	static void AssertPcm(WAVEFORMATEX format) =>
		Assert.Equal((1, 2, 44100u, 176400u, 4, 16), (format.wFormatTag, format.nChannels, format.nSamplesPerSec, format.nAvgBytesPerSec, format.nBlockAlign, format.wBitsPerSample));

	[Fact]
	public unsafe void SoundPlayback()
	{
		using var device = new DxSound.Device();
		var desc = new BufferDescription(Pcm()) { BufferBytes = 4096, ControlVolume = true, ControlPositionNotify = true, CanGetCurrentPosition = true };
		var buffer = new SecondaryBuffer(desc, device);
		var pBuffer = (IDirectSoundBuffer*)buffer.DsBuffer;
		// The flags word is expected to carry the bits for the three options set on desc.
		Assert.Equal((4096u, 0x10180u), (pBuffer->BufferBytes, pBuffer->Flags));
		AssertPcm(pBuffer->Format);
		// The notifier is created and disposed while the buffer is still alive.
		using (new Notify(buffer)) { }
		buffer.Dispose();
		Assert.Equal(IntPtr.Zero, buffer.DsBuffer);
	}

	[Fact]
	public unsafe void SoundCapture()
	{
		using var capture = new Capture();
		var buffer = new CaptureBuffer(new CaptureBufferDescription(Pcm()) { BufferBytes = 8192 }, capture);
		var pBuffer = (IDirectSoundCaptureBuffer*)buffer.DsCapBuffer;
		Assert.Equal(8192u, pBuffer->BufferBytes);
		AssertPcm(pBuffer->Format);
		using (new Notify(buffer)) { }
		buffer.Dispose();
		Assert.Equal(IntPtr.Zero, buffer.DsCapBuffer);
	}
}
