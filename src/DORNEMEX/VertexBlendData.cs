/*
 * A serializable vertex blend entry: three 16-bit deltas and two byte shape fields.
 */
using System;
using UnityEngine;

namespace DORNEMEX
{
	[Serializable]
	public struct VertexBlendData
	{
		public UInt16 delta_x;
		public UInt16 delta_y;
		public UInt16 delta_z;
		public byte shape1;
		public byte shape2;
	}
}
