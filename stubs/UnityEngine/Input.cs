// Stand-in for Unity's Input, Camera, Physics and colliders. The host presses keys and moves and
// presses the mouse over objects; the screen and the world share coordinates (one orthographic
// camera looking along +z), so Physics.Raycast hits the BoxCollider under the mouse.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, A, E, Q, S, W, Escape, KeypadPlus,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
	}

	public struct Touch { }

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool button, buttonDown, buttonUp, mousePresent;
		static GameObject pressed, hovered;
		static readonly List<KeyValuePair<GameObject, string>> messages = new List<KeyValuePair<GameObject, string>>();

		public static Vector3 mousePosition;
		public static bool multiTouchEnabled = true;
		public static Touch[] touches { get { return new Touch[0]; } }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int b) { return b == 0 && button; }

		// ---- the host's side ----

		/// <summary>The key goes down in the next frame and up in the frame after.</summary>
		public static void PressKey(KeyCode key) { down.Add(key); }

		/// <summary>The mouse goes to the object and presses it (OnMouseDown in the next frame).</summary>
		public static void MouseDown(GameObject target)
		{
			MoveTo(target);
			button = buttonDown = true;
			pressed = target;
			messages.Add(new KeyValuePair<GameObject, string>(target, "OnMouseDown"));
		}

		/// <summary>The pressed mouse moves over the object (OnMouseDrag to the pressed one).</summary>
		public static void MouseMove(GameObject target)
		{
			MoveTo(target);
			if (pressed != null) messages.Add(new KeyValuePair<GameObject, string>(pressed, "OnMouseDrag"));
		}

		/// <summary>The mouse is released where it is (OnMouseUp to the pressed object).</summary>
		public static void MouseUp()
		{
			button = false;
			buttonUp = true;
			if (pressed != null)
			{
				messages.Add(new KeyValuePair<GameObject, string>(pressed, "OnMouseUp"));
				if (pressed == Hit()) messages.Add(new KeyValuePair<GameObject, string>(pressed, "OnMouseUpAsButton"));
			}
			pressed = null;
		}

		static void MoveTo(GameObject target)
		{
			mousePosition = target.transform.position;
			mousePosition.z = 0;
			mousePresent = true;
		}

		static GameObject Hit()
		{
			RaycastHit hit;
			return Physics.Raycast(Camera.ScreenRay(mousePosition), out hit) ? hit.collider.gameObject : null;
		}

		internal static void DispatchMouse()
		{
			GameObject over = mousePresent ? Hit() : null;
			if (hovered != null && hovered != over) Send(hovered, "OnMouseExit");
			if (over != null && over != hovered) Send(over, "OnMouseEnter");
			hovered = over;
			if (over != null) Send(over, "OnMouseOver");
			foreach (var m in messages.ToList()) Send(m.Key, m.Value);
			messages.Clear();
		}

		static void Send(GameObject g, string message)
		{
			if (g == null) return;
			foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>().Where(b => b.isActiveAndEnabled)) Engine.Call(b, message);
		}

		internal static void EndFrame()
		{
			up.Clear();
			up.UnionWith(down);
			down.Clear();
			buttonDown = false;
			if (buttonUp) { buttonUp = false; if (pressed == null) mousePresent = false; }
		}

		internal static void Reset()
		{
			down.Clear(); up.Clear(); messages.Clear();
			button = buttonDown = buttonUp = mousePresent = false;
			pressed = hovered = null;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal bool Contains(Vector3 p)
		{
			Vector3 c = transform.position + center, half = Vector3.Scale(size, transform.lossyScale) / 2;
			return System.Math.Abs(p.x - c.x) <= System.Math.Abs(half.x) && System.Math.Abs(p.y - c.y) <= System.Math.Abs(half.y);
		}
	}

	public static class Physics
	{
		/// <summary>The nearest active, enabled BoxCollider on the ray's line of sight along +z.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			BoxCollider best = Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider>())
				.Where(b => b.enabled && b.Contains(ray.origin)).OrderBy(b => b.transform.position.z).FirstOrDefault();
			if (best == null) return false;
			hit.collider = best;
			hit.point = new Vector3(ray.origin.x, ray.origin.y, best.transform.position.z);
			return true;
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
		public Ray ScreenPointToRay(Vector3 p) { return ScreenRay(p); }
		internal static Ray ScreenRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, -1000f), new Vector3(0, 0, 1)); }
	}
}
