/*
 * Exercises the Direct3D math wrappers, which hold their data in unmanaged memory exposed through
 * Ptr properties; each operation writes its result into the receiving object. Tests build inputs,
 * call one operation and compare the receiver's fields against hand-computed values. The Near
 * helpers compare to four decimal places, so trigonometric results that are only close to 0 or 1
 * still pass.
 */
using System;
using DxLibDirect3D;
using Xunit;

public class MathTests
{
	const float Pi = (float)Math.PI;

	static void Near(float expected, float actual) => Assert.Equal(expected, actual, 4);

	static void Near(float x, float y, float z, DxVector3 v)
	{
		Near(x, v.X);
		Near(y, v.Y);
		Near(z, v.Z);
	}

	/// <summary>
	/// Compares all 16 floats in storage order, so it checks every element and not only the named
	/// properties.
	/// </summary>
	static void Near(DxMatrix expected, DxMatrix actual)
	{
		for (int i = 0; i < 16; i++)
			Near(Element(expected, i), Element(actual, i));
	}

	/// <summary>
	/// Reads element i straight from unmanaged storage; the Matrices test shows the layout is
	/// row-major, with M14, M24, M34 and M44 at indices 3, 7, 11 and 15.
	/// </summary>
	static unsafe float Element(DxMatrix m, int i) => ((float*)m.PtrOutMatrix)[i];

	/// <summary>
	/// Lets a rotation be built inline and still be owned by a using declaration at the call site.
	/// </summary>
	static DxMatrix Rotation(Action<DxMatrix> rotate)
	{
		var m = new DxMatrix();
		rotate(m);
		return m;
	}

	[Fact]
	public void Vectors()
	{
		using var v2 = new DxVector2(1, 2);
		Assert.Equal((1f, 2f), (v2.X, v2.Y));
		using var a = new DxVector3(1, 2, 3);
		using var b = new DxVector3(4, 5, 6);
		// 1*4 + 2*5 + 3*6 = 32, checked through both the static and the instance form.
		Assert.Equal(32f, DxVector3.stDot(a.PtrOutVector, b.PtrOutVector));
		Assert.Equal(32f, a.Dot(a.PtrOutVector, b.PtrOutVector));
		using var n = new DxVector3();
		// (3,0,4) has length 5, giving (0.6, 0, 0.8).
		n.Normalize(new DxVector3(3, 0, 4).PtrOutVector);
		Near(0.6f, 0, 0.8f, n);
		using var l = new DxVector3();
		l.Lerp(a.PtrOutVector, b.PtrOutVector, 0.5f);
		Near(2.5f, 3.5f, 4.5f, l);
	}

	[Fact]
	public void TransformPointAndDirection()
	{
		using var m = new DxMatrix();
		m.Translation(1, 2, 3);
		using var src = new DxVector3(1, 1, 1);
		using var v = new DxVector3();
		// TransformCoordinate treats the source as a point with w = 1, so the translation row adds
		// (1,2,3) to give (2,3,4); TransformNormal ignores that row and leaves (1,1,1).
		v.TransformCoordinate(src.PtrOutVector, m.PtrOutMatrix);
		Near(2, 3, 4, v);
		v.TransformNormal(src.PtrOutVector, m.PtrOutMatrix);
		Near(1, 1, 1, v);
	}

	[Fact]
	public void TransformCoordinateDividesByW()
	{
		using var proj = new DxMatrix();
		// With a 90° field of view and aspect 1, both scales are 1, M33 = 10/9, M43 = -10/9 and
		// M34 = 1.
		proj.PerspectivLH(Pi / 2, 1, 1, 10);
		using var src = new DxVector3(1, 1, 2);
		using var v = new DxVector3();
		v.TransformCoordinate(src.PtrOutVector, proj.PtrOutMatrix);
		// (1,1,2) gives x = 1, y = 1, z = 2*10/9 - 10/9 = 10/9 and w = 2; dividing by w yields
		// 0.5, 0.5 and 5/9.
		Near(0.5f, 0.5f, 10f / 9 * 1 / 2, v);
	}

	[Fact]
	public void Matrices()
	{
		using var t = new DxMatrix();
		Assert.Equal(t.PtrOutMatrix, t.Translation(1, 2, 3));
		Assert.Equal((1f, 2f, 3f, 1f), (t.M41, t.M42, t.M43, t.M44));
		using var s = new DxMatrix();
		s.Scaling(2, 3, 4);
		Assert.Equal((2f, 3f, 4f), (s.M11, s.M22, s.M33));
		using var ts = new DxMatrix();
		// Scale first, then translate: the bottom row of s*t is (0,0,0,1)*t, so the translation
		// (1,2) passes through unscaled while M11 keeps the scale 2.
		ts.Multiply(s.PtrOutMatrix, t.PtrOutMatrix);
		Assert.Equal((2f, 1f, 2f), (ts.M11, ts.M41, ts.M42));

		using var x = Rotation(m => m.RotationX(Pi / 2));
		// Left-handed rotations put +sin and -sin in these mirrored off-diagonal slots; at 90° sin
		// is 1.
		Near(1, x.M23);
		Near(-1, x.M32);
		using var y = Rotation(m => m.RotationY(Pi / 2));
		Near(-1, y.M13);
		Near(1, y.M31);
		using var z = Rotation(m => m.RotationZ(Pi / 2));
		Near(1, z.M12);
		Near(-1, z.M21);
		using var axis = new DxVector3(0, 0, 1);
		using var a = Rotation(m => m.RotationAxis(axis.PtrOutVector, Pi / 2));
		// Rotating about +Z through RotationAxis must match RotationZ element for element.
		Near(z, a);

		using var c = new DxMatrix();
		c.CopyMatrix(ts.PtrOutMatrix);
		Near(ts, c);
		// Writes through the fourth-column setters and reads back by flat index to pin down the
		// storage order.
		c.M14 = 5;
		c.M24 = 6;
		c.M34 = 7;
		c.M44 = 8;
		Assert.Equal((5f, 6f, 7f, 8f), (Element(c, 3), Element(c, 7), Element(c, 11), Element(c, 15)));
	}

	[Fact]
	public void RotationAxisNormalizesTheAxis()
	{
		using var axis = new DxVector3(2, 2, 2);
		// (2,2,2) is not unit length; a 120° turn about the (1,1,1) diagonal maps X onto Y only if
		// the axis is normalized internally.
		using var m = Rotation(r => r.RotationAxis(axis.PtrOutVector, 2 * Pi / 3));
		using var xAxis = new DxVector3(1, 0, 0);
		using var v = new DxVector3();
		v.TransformNormal(xAxis.PtrOutVector, m.PtrOutMatrix);
		Near(0, 1, 0, v);
	}

	[Fact]
	public void Camera()
	{
		using var eye = new DxVector3(0, 0, -5);
		using var at = new DxVector3(0, 0, 0);
		using var up = new DxVector3(0, 1, 0);
		using var view = new DxMatrix();
		view.LookAtLH(eye.PtrOutVector, at.PtrOutVector, up.PtrOutVector);
		// With the eye at z = -5 looking at the origin, the axes stay unrotated and M43 =
		// -dot(zaxis, eye) = 5.
		Assert.Equal((1f, 1f, 1f, 5f), (view.M11, view.M22, view.M33, view.M43));
		using var proj = new DxMatrix();
		proj.PerspectivLH(Pi / 2, 2, 1, 10);
		// Aspect 2 halves the X scale: cot(45°)/2 = 0.5.
		Near(0.5f, proj.M11);
		Near(1, proj.M22);
		Near(10f / 9, proj.M33);
		Near(1, proj.M34);
		Near(-10f / 9, proj.M43);
		using var ortho = new DxMatrix();
		ortho.OrthoLH(2, 4, 0, 10);
		// Width 2, height 4 and depth range 0 to 10 give 2/2, 2/4 and 1/10; M34 is 0 because
		// orthographic projection does no w divide.
		Assert.Equal((1f, 0.5f, 0.1f, 0f), (ortho.M11, ortho.M22, ortho.M33, ortho.M34));
	}

	[Fact]
	public void ViewportAndPicking()
	{
		using var viewport = new DxViewport { X = 0, Y = 0, Width = 400, Height = 400, MinZ = 0, MaxZ = 1 };
		Assert.Equal((0, 0, 400, 400, 0f, 1f), (viewport.X, viewport.Y, viewport.Width, viewport.Height, viewport.MinZ, viewport.MaxZ));
		using var proj = new DxMatrix();
		proj.PerspectivLH(Pi / 2, 1, 1, 10);
		using var identity = new DxMatrix();
		// Scaling by 1 on every axis is how the identity world and view matrices are produced.
		identity.Scaling(1, 1, 1);
		using var v = new DxVector3(400, 0, 0);
		// Screen (400, 0) is the top-right corner at depth 0, which is NDC (1, 1, 0); on the near
		// plane z = 1 with unit scales, that unprojects to (1, 1, 1).
		v.Unproject(viewport.PtrOutViewport, proj.PtrOutMatrix, identity.PtrOutMatrix, identity.PtrOutMatrix);
		Near(1, 1, 1, v);
	}

	[Fact]
	public void Quaternions()
	{
		using var m = Rotation(r => r.RotationY(0.8f));
		using var q = new DxQuaternion();
		// Matrix to quaternion to matrix must round-trip the rotation.
		q.RotationMatrix(m.PtrOutMatrix);
		using var back = new DxMatrix();
		back.RotationQuaternion(q.PtrOutQuaternion);
		Near(m, back);

		using var q0 = new DxQuaternion();
		q0.RotationMatrix(Rotation(r => r.RotationY(0)).PtrOutMatrix);
		using var half = new DxQuaternion();
		// Halfway between the identity and a 0.8 rad Y rotation must equal a 0.4 rad Y rotation.
		half.Slerp(q0.PtrOutQuaternion, q.PtrOutQuaternion, 0.5f);
		back.RotationQuaternion(half.PtrOutQuaternion);
		Near(Rotation(r => r.RotationY(0.4f)), back);
	}

	[Fact]
	public unsafe void Planes()
	{
		using var plane = new DxPlane();
		// The three points lie on y = 2; the cross product of the edges (0,0,1) and (1,0,0) is
		// (0,1,0), and d = -dot(n, p0) = -2.
		plane.Set(new DxVector3(0, 2, 0), new DxVector3(0, 2, 1), new DxVector3(1, 2, 0));
		float* p = (float*)plane.PtrOutPlane;
		Assert.Equal((0f, 1f, 0f, -2f), (p[0], p[1], p[2], p[3]));
		using var start = new DxVector3(1, 5, 1);
		using var end = new DxVector3(1, -5, 1);
		using var hit = new DxVector3();
		// The vertical segment from y = 5 to y = -5 at x = z = 1 crosses y = 2 at (1, 2, 1).
		plane.IntersectLine(start.PtrOutVector, end.PtrOutVector, hit.PtrOutVector);
		Near(1, 2, 1, hit);
	}

	[Fact]
	public void IntersectLineParallelWritesZero()
	{
		using var plane = new DxPlane();
		plane.Set(new DxVector3(0, 0, 0), new DxVector3(0, 0, 1), new DxVector3(1, 0, 0));
		using var start = new DxVector3(0, 1, 0);
		using var end = new DxVector3(1, 1, 0);
		// Prefilled with 7s so the check proves the parallel case overwrites the output with
		// zeros.
		using var hit = new DxVector3(7, 7, 7);
		plane.IntersectLine(start.PtrOutVector, end.PtrOutVector, hit.PtrOutVector);
		Near(0, 0, 0, hit);
	}
}
