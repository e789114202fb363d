// Stand-in for the Unity engine's script component: Invoke and StartCoroutine by name, run by the stand-in's frame loop.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Component
	{
		internal bool started;

		public static void print(object message) { Debug.Log(message); }

		/// <summary>
		/// Calls the named method once the delay has passed.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time });
		}

		/// <summary>
		/// A method that returns an IEnumerator runs as a coroutine, waiting on each WWW it yields
		/// until that is done; any other method is just called.
		/// </summary>
		public void StartCoroutine(string methodName, object value = null)
		{
			foreach (MethodInfo method in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				ParameterInfo[] parameters = method.GetParameters();
				if (method.Name != methodName || parameters.Length != (value == null ? 0 : 1) || (value != null && !parameters[0].ParameterType.IsInstanceOfType(value)))
				{
					continue;
				}
				object result = method.Invoke(this, value == null ? null : new object[] { value });
				if (result is IEnumerator routine)
				{
					Engine.Routine started = new Engine.Routine { owner = this, steps = routine };
					if (started.Step())
					{
						Engine.routines.Add(started);
					}
				}
				return;
			}
			throw new MissingMethodException(GetType().Name, methodName);
		}

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.started = false;
			return copy;
		}
	}
}
