/*
 * Stand-in for the Unity engine's built-in components (UnityEngine): 2D physics kept plain
 * (Rigidbody2D keeps velocity and gravityScale, the host delivers contacts, OverlapCircleAll
 * tests real collider bounds), Animator, AudioSource, Camera, Canvas, SpriteRenderer, and the
 * camera and UI maths (orthographic).
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
	}

	/// <summary>
	/// A box of the given size around the object's position (scaled by the object's scale).
	/// </summary>
	public class Collider2D : Behaviour
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		public Bounds bounds {
			get { return new Bounds(transform.position + (Vector3)offset, Vector3.Scale(transform.lossyScale, size)); }
		}
	}

	/// <summary>A contact that the host delivers with OnCollisionEnter2D/Stay2D/Exit2D.</summary>
	public class Collision2D
	{
		private readonly GameObject _Other;

		public Collision2D(GameObject other) { _Other = other; }

		public GameObject gameObject { get { return _Other; } }
		public Transform transform { get { return _Other.transform; } }
	}

	public static class Physics2D
	{
		/// <summary>
		/// The active colliders on the mask's layers whose bounds meet the circle.
		/// </summary>
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
		{
			List<Collider2D> hits = new List<Collider2D>();
			foreach (GameObject go in Engine.Objects) {
				Collider2D collider = go.GetComponent<Collider2D>();
				if (collider == null || !collider.enabled || !go.activeInHierarchy || (layerMask & 1 << go.layer) == 0) {
					continue;
				}
				Bounds b = collider.bounds;
				float dx = point.x - Math.Clamp(point.x, b.min.x, b.max.x);
				float dy = point.y - Math.Clamp(point.y, b.min.y, b.max.y);
				if (dx * dx + dy * dy <= radius * radius) {
					hits.Add(collider);
				}
			}
			return hits.ToArray();
		}
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime;
	}

	/// <summary>
	/// Keeps its parameters; every clip lasts one second of game time from the moment the object
	/// was last activated.
	/// </summary>
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, int> _Integers = new Dictionary<string, int>();

		public void SetInteger(string name, int value) { _Integers[name] = value; }

		public int GetInteger(string name)
		{
			int value;
			_Integers.TryGetValue(name, out value);
			return value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { normalizedTime = Time.time - gameObject._ActivatedTime };
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	/// <summary>There is no sound here: it keeps whether it plays, for its clip's length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		private bool _Playing;
		private float _PlayTime;

		public bool isPlaying {
			get { return _Playing && (clip == null || Time.time - _PlayTime < clip.length); }
		}

		public void Play()
		{
			_Playing = true;
			_PlayTime = Time.time;
		}

		public void Stop() { _Playing = false; }
	}

	/// <summary>An orthographic camera looking along +z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int pixelWidth = 1280;
		public int pixelHeight = 720;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;

		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		/// <summary>The camera on the active object tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera camera = go.GetComponent<Camera>();
					if (camera != null) {
						return camera;
					}
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3(d.x / (2 * orthographicSize * aspect) * pixelWidth + pixelWidth / 2f,
				d.y / (2 * orthographicSize) * pixelHeight + pixelHeight / 2f, d.z);
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public static class RectTransformUtility
	{
		/// <summary>
		/// With no camera (a screen-space overlay canvas, whose position is in pixels) the point
		/// is taken relative to the rectangle; with a camera, the screen point is first put in
		/// the world through it.
		/// </summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 point = screenPoint;
			if (cam != null) {
				point = new Vector3((screenPoint.x / cam.pixelWidth - 0.5f) * 2 * cam.orthographicSize * cam.aspect,
					(screenPoint.y / cam.pixelHeight - 0.5f) * 2 * cam.orthographicSize, 0) + cam.transform.position;
			}
			localPoint = rect.InverseTransformPoint(point);
			return true;
		}
	}

	public static class GeometryUtility
	{
		/// <summary>Left, right, bottom, top, near and far planes, their normals inward.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Vector3 p = camera.transform.position;
			float h = camera.orthographicSize;
			float w = h * camera.aspect;
			return new Plane[] {
				new Plane(new Vector3(1, 0, 0), p - new Vector3(w, 0, 0)),
				new Plane(new Vector3(-1, 0, 0), p + new Vector3(w, 0, 0)),
				new Plane(new Vector3(0, 1, 0), p - new Vector3(0, h, 0)),
				new Plane(new Vector3(0, -1, 0), p + new Vector3(0, h, 0)),
				new Plane(new Vector3(0, 0, 1), p + new Vector3(0, 0, camera.nearClipPlane)),
				new Plane(new Vector3(0, 0, -1), p + new Vector3(0, 0, camera.farClipPlane))
			};
		}

		/// <summary>False when the box lies wholly behind one of the planes.</summary>
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane plane in planes) {
				Vector3 e = bounds.extents;
				Vector3 far = bounds.center + new Vector3(Math.Sign(plane.normal.x) * e.x, Math.Sign(plane.normal.y) * e.y, Math.Sign(plane.normal.z) * e.z);
				if (plane.GetDistanceToPoint(far) < 0) {
					return false;
				}
			}
			return true;
		}
	}
}
