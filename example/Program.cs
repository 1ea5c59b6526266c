/*
 * Runs a short console walk-through of the wrapper libraries. It builds view, projection and world
 * matrices, turns a screen point into a ray and meets it with the ground, and blends two Y
 * rotations by slerp to turn a forward vector. It then sets up a light, a material, a keyboard
 * device and a sound buffer, printing a line after each step. Most objects are declared with using
 * var, so they are disposed in reverse order when the program ends.
 */
using System;
using DxLibDirect3D;
using DxSound;

// A camera looking down at the ground from (0, 10, -10).
using var eye = new DxVector3(0, 10, -10);
using var at = new DxVector3(0, 0, 0);
using var up = new DxVector3(0, 1, 0);
using var view = new DxMatrix();
view.LookAtLH(eye.PtrOutVector, at.PtrOutVector, up.PtrOutVector);
using var proj = new DxMatrix();
// A 45° (π/4) field of view, an 800/600 ≈ 1.333 aspect matching the viewport below, and depth from
// 1 to 100.
proj.PerspectivLH((float)Math.PI / 4, 800f / 600f, 1, 100);
using var world = new DxMatrix();
// Scale (1, 1, 1) makes the world matrix an identity, so picking depends only on view and
// projection.
world.Scaling(1, 1, 1);

// Pick: unproject the mouse at (500, 400) onto the near and far planes, then meet the ground.
using var viewport = new DxViewport { Width = 800, Height = 600, MaxZ = 1 };
// With MaxZ set to 1, depth 0 and depth 1 are the two ends of the viewport's depth range, so these
// points map to the near and far planes.
using var near = new DxVector3(500, 400, 0);
using var far = new DxVector3(500, 400, 1);
near.Unproject(viewport.PtrOutViewport, proj.PtrOutMatrix, view.PtrOutMatrix, world.PtrOutMatrix);
far.Unproject(viewport.PtrOutViewport, proj.PtrOutMatrix, view.PtrOutMatrix, world.PtrOutMatrix);
using var ground = new DxPlane();
// All three points have y = 0, so this plane is the ground y = 0.
ground.Set(new DxVector3(0, 0, 0), new DxVector3(0, 0, 1), new DxVector3(1, 0, 0));
using var hit = new DxVector3();
ground.IntersectLine(near.PtrOutVector, far.PtrOutVector, hit.PtrOutVector);
Console.WriteLine($"Mouse (500, 400) hits the ground at ({hit.X:F2}, {hit.Y:F2}, {hit.Z:F2})");

// Turn halfway between facing +z and facing +x.
using var from = new DxMatrix();
from.RotationY(0);
using var to = new DxMatrix();
to.RotationY((float)Math.PI / 2);
using var qFrom = new DxQuaternion();
qFrom.RotationMatrix(from.PtrOutMatrix);
using var qTo = new DxQuaternion();
qTo.RotationMatrix(to.PtrOutMatrix);
using var qHalf = new DxQuaternion();
// t = 0.5 gives the rotation halfway between 0 and π/2, a 45° turn about Y.
qHalf.Slerp(qFrom.PtrOutQuaternion, qTo.PtrOutQuaternion, 0.5f);
using var turn = new DxMatrix();
turn.RotationQuaternion(qHalf.PtrOutQuaternion);
using var forward = new DxVector3(0, 0, 1);
using var facing = new DxVector3();
// TransformNormal applies only the rotation part, so (0, 0, 1) should come out near (0.707, 0,
// 0.707), between +z and +x.
facing.TransformNormal(forward.PtrOutVector, turn.PtrOutMatrix);
Console.WriteLine($"Halfway turn faces ({facing.X:F3}, {facing.Y:F3}, {facing.Z:F3})");

// A spot light over the hit point and a red material.
using var light = new DxLight { Range = 20, Attenuation0 = 1, Theta = 0.4f, Phi = 0.8f };
light.SetType(LightType.Spot);
using var material = new DxMaterial();
material.SetDiffuseColor(1, 1, 0, 0);
material.SetAmbientColor(1, 0.2f, 0, 0);
Console.WriteLine($"Spot light: range {light.Range}, cone {light.Theta} to {light.Phi} rad; red material ready: {material.PtrOutMaterial != IntPtr.Zero}");

// A keyboard device and a one-second stereo sound buffer.
using var keyboard = new DxInput.Device(new Guid("6f1d2b61-d5a0-11cf-bfc7-444553540000"));
Console.WriteLine($"Input device opened: {keyboard.DiDevice != IntPtr.Zero}");
// BlockAlign 4 = 2 channels × 16 bits / 8, and 176400 = 44100 × 4 bytes per second, so using it as
// BufferBytes below gives one second of audio.
var pcm = new WaveFormat { FormatTag = WaveFormatTag.Pcm, Channels = 2, SamplesPerSecond = 44100, BitsPerSample = 16, BlockAlign = 4, AverageBytesPerSecond = 176400 };
using var sound = new DxSound.Device();
using var buffer = new SecondaryBuffer(new BufferDescription(pcm) { BufferBytes = pcm.AverageBytesPerSecond, ControlVolume = true }, sound);
Console.WriteLine($"Sound buffer created: {buffer.DsBuffer != IntPtr.Zero}, {pcm.AverageBytesPerSecond} bytes");
