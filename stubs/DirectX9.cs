// Stand-in for the native DirectX 9 runtime (d3d9, d3dx9, dinput8, dsound) and the
// C++ runtime's new/delete, which have no build for this platform. The D3DX math is
// computed for real by System.Numerics, whose types share D3DX's memory layouts and
// row-vector convention. The COM objects are plain stand-ins: a reference count and
// Release(), with no device, window, input or sound hardware behind them.
using System;
using System.Numerics;
using System.Runtime.InteropServices;

public struct D3DXVECTOR2 { public float x, y; }
public struct D3DXVECTOR3 { public float x, y, z; }
public struct D3DXQUATERNION { public float x, y, z, w; }
public struct D3DXPLANE { public float a, b, c, d; }
[StructLayout(LayoutKind.Sequential, Size = 64)] public struct D3DXMATRIX { }
[StructLayout(LayoutKind.Sequential, Size = 64)] public struct _D3DXMATRIXA16 { }
public struct _D3DVIEWPORT9 { public uint X, Y, Width, Height; public float MinZ, MaxZ; }
[StructLayout(LayoutKind.Sequential, Size = 104)] public struct _D3DLIGHT9 { }
[StructLayout(LayoutKind.Sequential, Size = 68)] public struct _D3DMATERIAL9 { }

/// <summary>
/// Lacks the trailing cbSize field of the Windows WAVEFORMATEX, so it is smaller than the native
/// struct.
/// </summary>
public struct WAVEFORMATEX
{
    public ushort wFormatTag, nChannels;
    public uint nSamplesPerSec, nAvgBytesPerSec;
    public ushort nBlockAlign, wBitsPerSample;
}
public unsafe struct DSBUFFERDESC { public uint dwFlags, dwBufferBytes; public WAVEFORMATEX* lpwfxFormat; }
public unsafe struct DSCBUFFERDESC { public uint dwBufferBytes; public WAVEFORMATEX* lpwfxFormat; }

// Each COM stand-in holds its reference count first; the last Release() frees it.
public struct IDirect3D9 { public uint RefCount; public uint Release() => Module1.Release(ref RefCount); }
public struct IDirect3DDevice9 { public uint RefCount; public uint Release() => Module1.Release(ref RefCount); }
public struct IDirect3DVertexBuffer9 { public uint RefCount; public uint Release() => Module1.Release(ref RefCount); }
public struct IDirect3DIndexBuffer9 { public uint RefCount; public uint Release() => Module1.Release(ref RefCount); }
public struct IDirect3DTexture9 { public uint RefCount; public uint Release() => Module1.Release(ref RefCount); }
public struct IDirect3DSurface9 { public uint RefCount; public uint Release() => Module1.Release(ref RefCount); }
public struct ID3DXFont { public uint RefCount; public uint Release() => Module1.Release(ref RefCount); }
public struct ID3DXLine { public uint RefCount; public uint Release() => Module1.Release(ref RefCount); }
public struct ID3DXSprite { public uint RefCount; public uint Release() => Module1.Release(ref RefCount); }
public struct ID3DXMesh { public uint RefCount; public uint Release() => Module1.Release(ref RefCount); }
public struct IDirectInputDevice8W { public uint RefCount; public Guid Guid; public uint Release() => Module1.Release(ref RefCount); }
public struct IDirectSoundBuffer { public uint RefCount, Flags, BufferBytes; public WAVEFORMATEX Format; public uint Release() => Module1.Release(ref RefCount); }
public struct IDirectSoundCaptureBuffer { public uint RefCount, BufferBytes; public WAVEFORMATEX Format; public uint Release() => Module1.Release(ref RefCount); }

public unsafe struct IDirectInput8W
{
    public uint RefCount;
    public uint Release() => Module1.Release(ref RefCount);
    /// <summary>
    /// Accepts any GUID and returns a new device holding it, where DirectInput's CreateDevice
    /// returns an error for a GUID that names no registered device.
    /// </summary>
    public IDirectInputDevice8W* CreateDevice(Guid guid)
    {
        IDirectInputDevice8W* pDevice = Module1.Create<IDirectInputDevice8W>();
        pDevice->Guid = guid;
        return pDevice;
    }
}

public unsafe struct IDirectSound8
{
    public uint RefCount;
    public uint Release() => Module1.Release(ref RefCount);
    /// <summary>
    /// Copies the flags, size and format without checking them and always succeeds, where
    /// DirectSound validates the description; a null lpwfxFormat, which DirectSound requires for a
    /// primary buffer, is dereferenced here.
    /// </summary>
    public IDirectSoundBuffer* CreateSoundBuffer(DSBUFFERDESC* pDesc)
    {
        IDirectSoundBuffer* pBuffer = Module1.Create<IDirectSoundBuffer>();
        pBuffer->Flags = pDesc->dwFlags;
        pBuffer->BufferBytes = pDesc->dwBufferBytes;
        pBuffer->Format = *pDesc->lpwfxFormat;
        return pBuffer;
    }
}

public unsafe struct IDirectSoundCapture
{
    public uint RefCount;
    public uint Release() => Module1.Release(ref RefCount);
    public IDirectSoundCaptureBuffer* CreateCaptureBuffer(DSCBUFFERDESC* pDesc)
    {
        IDirectSoundCaptureBuffer* pBuffer = Module1.Create<IDirectSoundCaptureBuffer>();
        pBuffer->BufferBytes = pDesc->dwBufferBytes;
        pBuffer->Format = *pDesc->lpwfxFormat;
        return pBuffer;
    }
}

public static unsafe class Module1
{
    /// <summary>
    /// Zeroes the block it returns, where C++ operator new leaves memory uninitialized; Create sets
    /// only the reference count and leaves every other field zero.
    /// </summary>
    public static void* @new(uint size) => NativeMemory.AllocZeroed(size);
    public static void delete(void* p) => NativeMemory.Free(p);

    internal static T* Create<T>() where T : unmanaged
    {
        T* p = (T*)@new((uint)sizeof(T));
        *(uint*)p = 1;
        return p;
    }

    internal static uint Release(ref uint refCount)
    {
        uint count = --refCount;
        if (count == 0)
            delete(System.Runtime.CompilerServices.Unsafe.AsPointer(ref refCount));
        return count;
    }

    /// <summary>
    /// Ignores sdkVersion and never returns null, unlike d3d9's Direct3DCreate9, which returns null
    /// when the version does not match.
    /// </summary>
    public static IDirect3D9* Direct3DCreate9(uint sdkVersion) => Create<IDirect3D9>();
    public static IDirectInput8W* DirectInput8Create() => Create<IDirectInput8W>();
    public static IDirectSound8* DirectSoundCreate8() => Create<IDirectSound8>();
    public static IDirectSoundCapture* DirectSoundCaptureCreate8() => Create<IDirectSoundCapture>();

    static ref Vector3 V(D3DXVECTOR3* p) => ref *(Vector3*)p;
    static ref Matrix4x4 M(D3DXMATRIX* p) => ref *(Matrix4x4*)p;
    static ref Quaternion Q(D3DXQUATERNION* p) => ref *(Quaternion*)p;

    static D3DXVECTOR3* Set(D3DXVECTOR3* pOut, Vector3 v) { V(pOut) = v; return pOut; }
    static D3DXMATRIX* Set(D3DXMATRIX* pOut, Matrix4x4 m) { M(pOut) = m; return pOut; }

    public static D3DXVECTOR3* D3DXVec3Normalize(D3DXVECTOR3* pOut, D3DXVECTOR3* pV) => Set(pOut, Vector3.Normalize(V(pV)));

    public static D3DXVECTOR3* D3DXVec3TransformCoord(D3DXVECTOR3* pOut, D3DXVECTOR3* pV, D3DXMATRIX* pM)
    {
        Vector4 r = Vector4.Transform(V(pV), M(pM));
        return Set(pOut, new Vector3(r.X, r.Y, r.Z) / r.W);
    }

    public static D3DXVECTOR3* D3DXVec3TransformNormal(D3DXVECTOR3* pOut, D3DXVECTOR3* pV, D3DXMATRIX* pM) => Set(pOut, Vector3.TransformNormal(V(pV), M(pM)));

    public static D3DXVECTOR3* D3DXVec3Unproject(D3DXVECTOR3* pOut, D3DXVECTOR3* pV, _D3DVIEWPORT9* pViewport,
        D3DXMATRIX* pProjection, D3DXMATRIX* pView, D3DXMATRIX* pWorld)
    {
        Vector3 v = V(pV);
        Vector3 ndc = new Vector3(
            (v.X - pViewport->X) * 2 / pViewport->Width - 1,
            1 - (v.Y - pViewport->Y) * 2 / pViewport->Height,
            (v.Z - pViewport->MinZ) / (pViewport->MaxZ - pViewport->MinZ));
        Matrix4x4.Invert(M(pWorld) * M(pView) * M(pProjection), out Matrix4x4 inverse);
        return D3DXVec3TransformCoord(pOut, (D3DXVECTOR3*)&ndc, (D3DXMATRIX*)&inverse);
    }

    public static D3DXMATRIX* D3DXMatrixTranslation(D3DXMATRIX* pOut, float x, float y, float z) => Set(pOut, Matrix4x4.CreateTranslation(x, y, z));
    public static D3DXMATRIX* D3DXMatrixScaling(D3DXMATRIX* pOut, float x, float y, float z) => Set(pOut, Matrix4x4.CreateScale(x, y, z));
    public static D3DXMATRIX* D3DXMatrixMultiply(D3DXMATRIX* pOut, D3DXMATRIX* pM1, D3DXMATRIX* pM2) => Set(pOut, M(pM1) * M(pM2));
    public static D3DXMATRIX* D3DXMatrixLookAtLH(D3DXMATRIX* pOut, D3DXVECTOR3* pEye, D3DXVECTOR3* pAt, D3DXVECTOR3* pUp) => Set(pOut, Matrix4x4.CreateLookAtLeftHanded(V(pEye), V(pAt), V(pUp)));
    public static D3DXMATRIX* D3DXMatrixOrthoLH(D3DXMATRIX* pOut, float w, float h, float zn, float zf) => Set(pOut, Matrix4x4.CreateOrthographicLeftHanded(w, h, zn, zf));
    public static D3DXMATRIX* D3DXMatrixPerspectiveFovLH(D3DXMATRIX* pOut, float fovy, float aspect, float zn, float zf) => Set(pOut, Matrix4x4.CreatePerspectiveFieldOfViewLeftHanded(fovy, aspect, zn, zf));
    public static D3DXMATRIX* D3DXMatrixRotationX(D3DXMATRIX* pOut, float angle) => Set(pOut, Matrix4x4.CreateRotationX(angle));
    public static D3DXMATRIX* D3DXMatrixRotationY(D3DXMATRIX* pOut, float angle) => Set(pOut, Matrix4x4.CreateRotationY(angle));
    public static D3DXMATRIX* D3DXMatrixRotationZ(D3DXMATRIX* pOut, float angle) => Set(pOut, Matrix4x4.CreateRotationZ(angle));
    public static D3DXMATRIX* D3DXMatrixRotationAxis(D3DXMATRIX* pOut, D3DXVECTOR3* pV, float angle) => Set(pOut, Matrix4x4.CreateFromAxisAngle(Vector3.Normalize(V(pV)), angle));
    public static D3DXMATRIX* D3DXMatrixRotationQuaternion(D3DXMATRIX* pOut, D3DXQUATERNION* pQ) => Set(pOut, Matrix4x4.CreateFromQuaternion(Q(pQ)));

    public static D3DXQUATERNION* D3DXQuaternionRotationMatrix(D3DXQUATERNION* pOut, D3DXMATRIX* pM)
    {
        Q(pOut) = Quaternion.CreateFromRotationMatrix(M(pM));
        return pOut;
    }

    public static D3DXQUATERNION* D3DXQuaternionSlerp(D3DXQUATERNION* pOut, D3DXQUATERNION* pQ1, D3DXQUATERNION* pQ2, float t)
    {
        Q(pOut) = Quaternion.Slerp(Q(pQ1), Q(pQ2), t);
        return pOut;
    }

    public static D3DXVECTOR3* D3DXPlaneIntersectLine(D3DXVECTOR3* pOut, D3DXPLANE* pP, D3DXVECTOR3* pV1, D3DXVECTOR3* pV2)
    {
        Plane plane = *(Plane*)pP;
        Vector3 direction = V(pV2) - V(pV1);
        float dot = Plane.DotNormal(plane, direction);
        if (dot == 0)
            return null;
        return Set(pOut, V(pV1) - Plane.DotCoordinate(plane, V(pV1)) / dot * direction);
    }
}
