// Stands in for the background vector-grid renderer plug-in (a shader-driven grid behind the board that
// bends under forces and lights up around lights). It renders nothing: it only records each force and light
// that BoardStateManager hands on, in order, so the example and the tests can read them.
using System.Collections.Generic;
using UnityEngine;

namespace Grid
{
	/// <summary>A push on the grid at a world position.</summary>
	public struct GridForce
	{
		public Vector3 Position;
		public float Force;
	}

	/// <summary>A light on the grid at a world position.</summary>
	public struct GridLight
	{
		public Vector3 Position;
		public float Radius;
		public Color Color;
	}

	public class VectorGrid : MonoBehaviour
	{
		public List<GridForce> Forces = new List<GridForce>();
		public List<GridLight> Lights = new List<GridLight>();

		public void AddForce(Vector3 position, float force)
		{
			Forces.Add(new GridForce { Position = position, Force = force });
		}

		public void AddLight(Vector3 position, float radius, Color color)
		{
			Lights.Add(new GridLight { Position = position, Radius = radius, Color = color });
		}
	}
}
