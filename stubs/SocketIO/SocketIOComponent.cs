// Replacement for the Unity Socket.IO client component: hands on to NuGet SocketIOClient (Engine.IO 3, as socket.io 2 servers speak) and hands the events to their handlers in Update.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace SocketIO
{
	public class SocketIOEvent
	{
		public string name;
		public JSONObject data;

		public SocketIOEvent(string name, JSONObject data)
		{
			this.name = name;
			this.data = data;
		}
	}

	public class SocketIOComponent : MonoBehaviour
	{
		public string url;

		SocketIOClient.SocketIO client;
		Task sending = Task.CompletedTask;
		readonly Queue<KeyValuePair<string, JsonElement>> held = new Queue<KeyValuePair<string, JsonElement>>();
		readonly ConcurrentQueue<SocketIOEvent> events = new ConcurrentQueue<SocketIOEvent>();
		readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();

		public void On(string ev, Action<SocketIOEvent> callback)
		{
			if (!handlers.ContainsKey(ev))
			{
				handlers[ev] = new List<Action<SocketIOEvent>>();
			}
			handlers[ev].Add(callback);
		}

		/// <summary>
		/// Sends in order; while the connection is down the event is held, and sent in Update once connected.
		/// </summary>
		public void Emit(string ev, JSONObject data)
		{
			JsonElement payload = JsonSerializer.Deserialize<JsonElement>(data.ToString());
			if (client == null || !client.Connected || held.Count > 0)
			{
				held.Enqueue(new KeyValuePair<string, JsonElement>(ev, payload));
				return;
			}
			sending = sending.ContinueWith(_ => client.EmitAsync(ev, payload)).Unwrap();
		}

		void Start()
		{
			client = new SocketIOClient.SocketIO(url, new SocketIOClient.SocketIOOptions { EIO = 3, Transport = SocketIOClient.Transport.TransportProtocol.WebSocket, ReconnectionDelay = 500 });
			client.OnConnected += (sender, e) => events.Enqueue(new SocketIOEvent("open", null));
			client.OnDisconnected += (sender, reason) => events.Enqueue(new SocketIOEvent("close", new JSONObject(JSONObject.Type.STRING) { str = reason }));
			client.OnError += (sender, message) => events.Enqueue(new SocketIOEvent("error", new JSONObject(JSONObject.Type.STRING) { str = message }));
			client.OnAny((name, response) => events.Enqueue(new SocketIOEvent(name, response.Count == 0 ? null : new JSONObject(response.GetValue<JsonElement>(0).GetRawText()))));
			client.ConnectAsync().ContinueWith(t => t.Exception);
		}

		void Update()
		{
			while (held.Count > 0 && client.Connected)
			{
				KeyValuePair<string, JsonElement> e = held.Dequeue();
				sending = sending.ContinueWith(_ => client.EmitAsync(e.Key, e.Value)).Unwrap();
			}
			while (events.TryDequeue(out SocketIOEvent e))
			{
				if (handlers.TryGetValue(e.name, out List<Action<SocketIOEvent>> listeners))
				{
					foreach (Action<SocketIOEvent> listener in listeners.ToArray())
					{
						listener(e);
					}
				}
			}
		}

		void OnDestroy()
		{
			if (client != null)
			{
				client.DisconnectAsync().ContinueWith(t => client.Dispose());
			}
		}
	}
}
