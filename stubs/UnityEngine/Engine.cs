// The Unity stand-in's own frame loop and input hooks: what the engine does between the scripts, driven by the start and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;

			/// <summary>
			/// Runs the coroutine on unless it waits on an unfinished WWW; false once it has ended.
			/// </summary>
			public bool Step()
			{
				if (steps.Current is WWW www && !www.isDone)
				{
					return true;
				}
				try
				{
					return steps.MoveNext();
				}
				catch (Exception error)
				{
					Report(owner, "coroutine", error);
					return false;
				}
			}
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static GameObject clicked;
		static readonly Dictionary<(Type, string), MethodInfo> lifecycle = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// The exceptions that scripts threw, logged as the engine logs them.
		/// </summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>
		/// The objects of the scene, in the order they were made.
		/// </summary>
		public static IEnumerable<GameObject> Objects { get { return objects; } }

		/// <summary>
		/// One frame: Start of new scripts, the input, Update, due invokes, coroutines, tweens,
		/// LateUpdate, then the objects destroyed during the frame go.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour script in Scripts())
			{
				if (!script.started)
				{
					script.started = true;
					Call(script, "Start");
				}
			}
			if (clicked != null)
			{
				foreach (OTObject sprite in clicked.components.OfType<OTObject>().ToArray())
				{
					sprite.clicked = true;
					if (sprite.registerInput && sprite.onInput != null)
					{
						Run(sprite, "onInput", () => sprite.onInput(sprite));
					}
				}
			}
			foreach (MonoBehaviour script in Scripts().Where(s => s.started))
			{
				Call(script, "Update");
			}
			foreach (Invocation due in invokes.Where(i => i.due <= Time.time).ToArray())
			{
				invokes.Remove(due);
				if (due.target.alive)
				{
					Run(due.target, due.method, () => Method(due.target.GetType(), due.method).Invoke(due.target, null));
				}
			}
			foreach (Routine routine in routines.ToArray())
			{
				if (!routine.owner.alive || !routine.Step())
				{
					routines.Remove(routine);
				}
			}
			DG.Tweening.DOTween.Step(deltaTime);
			foreach (MonoBehaviour script in Scripts().Where(s => s.started))
			{
				Call(script, "LateUpdate");
			}
			if (clicked != null)
			{
				foreach (OTObject sprite in clicked.components.OfType<OTObject>())
				{
					sprite.clicked = false;
				}
				clicked = null;
			}
			foreach (Object gone in pendingDestroy.ToArray())
			{
				if (gone is GameObject gameObject)
				{
					gameObject.Remove();
				}
				else if (gone is Component component && !component.isDestroyed)
				{
					component.isDestroyed = true;
					component.gameObject.components.Remove(component);
					Call(component, "OnDestroy");
				}
			}
			pendingDestroy.Clear();
		}

		/// <summary>
		/// Clicks an active object, by name or path, in the next frame; false when none is found.
		/// </summary>
		public static bool Click(string path)
		{
			clicked = GameObject.Find(path);
			return clicked != null;
		}

		/// <summary>
		/// Drags a draggable sprite by dx: its drag start, dragging and drag end handlers run.
		/// </summary>
		public static bool Drag(string path, float dx)
		{
			GameObject found = GameObject.Find(path);
			OTObject sprite = found == null ? null : found.GetComponent<OTObject>();
			if (sprite == null || !sprite.draggable)
			{
				return false;
			}
			Run(sprite, "drag", () =>
			{
				sprite.onDragStart?.Invoke(sprite);
				sprite.position = new Vector2(sprite.position.x + dx, sprite.position.y);
				sprite.onDragging?.Invoke(sprite);
				sprite.onDragEnd?.Invoke(sprite);
			});
			return true;
		}

		/// <summary>
		/// Finishes the open on-screen keyboard with the text, or cancels it; false when none is open.
		/// </summary>
		public static bool Type(string text, bool canceled = false)
		{
			TouchScreenKeyboard keyboard = TouchScreenKeyboard.current;
			if (keyboard == null || keyboard.done)
			{
				return false;
			}
			keyboard.text = text;
			keyboard.wasCanceled = canceled;
			keyboard.done = true;
			return true;
		}

		/// <summary>
		/// Ends the scene: every object is destroyed, and invokes, coroutines, tweens, input and
		/// preferences are cleared.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (gameObject.transform.parent == null)
				{
					gameObject.Remove();
				}
			}
			pendingDestroy.Clear();
			invokes.Clear();
			routines.Clear();
			clicked = null;
			TouchScreenKeyboard.current = null;
			DG.Tweening.DOTween.Clear();
			PlayerPrefs.DeleteAll();
			Errors.Clear();
		}

		static IEnumerable<MonoBehaviour> Scripts()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray().Where(s => s.alive);
		}

		static MethodInfo Method(Type type, string name)
		{
			if (!lifecycle.TryGetValue((type, name), out MethodInfo method))
			{
				for (Type step = type; method == null && step != null && step != typeof(Component); step = step.BaseType)
				{
					method = step.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
				}
				lifecycle[(type, name)] = method;
			}
			return method;
		}

		internal static void Call(Component component, string name)
		{
			MethodInfo method = Method(component.GetType(), name);
			if (method != null)
			{
				Run(component, name, () => method.Invoke(component, null));
			}
		}

		static void Run(Component component, string what, Action action)
		{
			try
			{
				action();
			}
			catch (Exception error)
			{
				Report(component, what, error);
			}
		}

		internal static void Report(Component component, string what, Exception error)
		{
			Exception inner = error is TargetInvocationException && error.InnerException != null ? error.InnerException : error;
			Errors.Add(inner);
			Console.Error.WriteLine("[" + component.GetType().Name + "." + what + "] " + inner);
		}
	}
}
