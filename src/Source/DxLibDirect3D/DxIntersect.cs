/*
 * Plain mutable holder for an unsigned face index and three float values, with no logic.
 */
namespace DxLibDirect3D
{
	public class DXINTERSECTINFORMATION
	{
		public uint FaceIndex;

		public float U;

		public float V;

		public float Dist;
	}
}
