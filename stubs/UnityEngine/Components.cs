// Stand-in for the Unity engine: renderers, meshes, colliders, materials, textures, Animator and the humanoid pose.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material myMaterial;
		// Not copied by Instantiate: a copy makes its own material on first use, as in Unity.
		[NonSerialized] bool isOwnMaterial;

		public bool enabled { get; set; } = true;

		// Unity's `material` gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!isOwnMaterial)
				{
					myMaterial = myMaterial is null ? new Material((Shader)null) : new Material(myMaterial);
					isOwnMaterial = true;
				}
				return myMaterial;
			}
			set
			{
				myMaterial = value;
				isOwnMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }

		/// <summary>
		/// Copies the shared mesh's vertices unchanged, while Unity's BakeMesh writes them in the
		/// pose the bones hold now. With no shared mesh, the result has no vertices.
		/// </summary>
		public void BakeMesh(Mesh mesh)
		{
			mesh.vertices = sharedMesh is null ? new Vector3[0] : sharedMesh.vertices;
		}
	}

	public class Mesh : Object
	{
		Vector3[] myVertices = new Vector3[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])myVertices.Clone(); }
			set { myVertices = (Vector3[])value.Clone(); }
		}

		public Bounds bounds
		{
			get
			{
				if (myVertices.Length == 0)
					return new Bounds(Vector3.zero, Vector3.zero);
				var b = new Bounds(myVertices[0], Vector3.zero);
				foreach (Vector3 v in myVertices)
					b.Encapsulate(v);
				return b;
			}
		}
	}

	public class Collider : Component
	{
		// World-space bounds.
		public Bounds bounds { get { return WorldBounds(); } }

		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }

		internal override Bounds WorldBounds()
		{
			Vector3[] verts = sharedMesh is null ? new Vector3[0] : sharedMesh.vertices;
			if (verts.Length == 0)
				return base.WorldBounds();
			var b = new Bounds(transform.TransformPoint(verts[0]), Vector3.zero);
			foreach (Vector3 v in verts)
				b.Encapsulate(transform.TransformPoint(v));
			return b;
		}
	}

	public class Shader : Object { }

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;

		/// <summary>
		/// The shader is ignored and not kept, while a Unity material draws with the shader it is
		/// given.
		/// </summary>
		public Material(Shader shader) { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			color = source.color;
		}
	}

	public class Texture : Object { }

	public class Animator : Behaviour
	{
		public Avatar avatar { get; set; }
	}

	// Unity builds avatars with AvatarBuilder; here a plain constructor does.
	public class Avatar : Object { }

	public struct HumanPose
	{
		public Vector3 bodyPosition;
		public Quaternion bodyRotation;
		public float[] muscles;
	}

	public class HumanPoseHandler : IDisposable
	{
		// There is no body to move: each muscle whose value changes is printed instead.
		float[] lastMuscles = new float[HumanTrait.MuscleCount];

		/// <summary>
		/// Avatar and root are ignored here. In Unity, the handler is bound to that avatar and to
		/// the hierarchy under root.
		/// </summary>
		public HumanPoseHandler(Avatar avatar, Transform root)
		{
		}

		public void SetHumanPose(ref HumanPose humanPose)
		{
			for (int i = 0; i < lastMuscles.Length; i++)
			{
				if (humanPose.muscles[i] != lastMuscles[i])
					Debug.Log(string.Format(CultureInfo.InvariantCulture, "Muscle {0} {1}: {2}", i, HumanTrait.MuscleName[i], humanPose.muscles[i]));
			}
			lastMuscles = (float[])humanPose.muscles.Clone();
		}

		// The engine frees the handler's native memory here; the stand-in holds none.
		public void Dispose()
		{
		}
	}

	public static class HumanTrait
	{
		public static readonly string[] MuscleName = MakeMuscleNames();

		public static int MuscleCount { get { return MuscleName.Length; } }

		// 95 names: body, head, legs, arms, then the fingers of both hands.
		static string[] MakeMuscleNames()
		{
			var names = new List<string>();
			foreach (string part in new[] { "Spine", "Chest", "UpperChest" })
				names.AddRange(new[] { part + " Front-Back", part + " Left-Right", part + " Twist Left-Right" });
			foreach (string part in new[] { "Neck", "Head" })
				names.AddRange(new[] { part + " Nod Down-Up", part + " Tilt Left-Right", part + " Turn Left-Right" });
			foreach (string side in new[] { "Left", "Right" })
				names.AddRange(new[] { side + " Eye Down-Up", side + " Eye In-Out" });
			names.AddRange(new[] { "Jaw Close", "Jaw Left-Right" });
			string[] leg = { "Upper Leg Front-Back", "Upper Leg In-Out", "Upper Leg Twist In-Out", "Lower Leg Stretch", "Lower Leg Twist In-Out", "Foot Up-Down", "Foot Twist In-Out", "Toes Up-Down" };
			string[] arm = { "Shoulder Down-Up", "Shoulder Front-Back", "Arm Down-Up", "Arm Front-Back", "Arm Twist In-Out", "Forearm Stretch", "Forearm Twist In-Out", "Hand Down-Up", "Hand In-Out" };
			foreach (string[] limb in new[] { leg, arm })
				foreach (string side in new[] { "Left", "Right" })
					foreach (string m in limb)
						names.Add(side + " " + m);
			foreach (string side in new[] { "Left", "Right" })
				foreach (string finger in new[] { "Thumb", "Index", "Middle", "Ring", "Little" })
					foreach (string m in new[] { "1 Stretched", "Spread", "2 Stretched", "3 Stretched" })
						names.Add(side + "Hand." + finger + "." + m);
			return names.ToArray();
		}
	}
}
