/*
 * Routes remote method calls over a Socket.IO connection. RPC and RPCTo encode their arguments
 * into a JSON array and emit them for the current room. Incoming "rpc" events are decoded back
 * into an object array and dispatched by name to registered objects whose matching method carries
 * the LGT attribute. The class also tracks the current room (lobby, hosted or joined) and whether
 * this client hosts it. Connect, disconnect, poll and reply events are forwarded to callbacks set
 * through the On methods. Start must run before any other call, because it finds the socket and
 * creates the registration list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using SocketIO;
using System;
using System.Linq;

public class LightNet : MonoBehaviour
{
    /// <summary>
    /// Set true by the join and reply events and false by a close event.
    /// </summary>
    public bool isOnline = true;
	/// <summary>
	/// True once the server's join event has been handled; Disconnect clears it.
	/// </summary>
	public bool isConnect = false;
	/// <summary>
	/// True after Host or HostFriend and false after Connect or Disconnect. It decides whether
	/// server-targeted calls run locally and whether they are sent.
	/// </summary>
	public bool isServer = false;

    private SocketIOComponent socket;
    
    private List<UnityEngine.Object> objList;

    /// <summary>
    /// Decoded arguments of the incoming call being handled, rebuilt for each message.
    /// </summary>
    private object[] objectArr;
    /// <summary>
    /// The from field of the latest incoming call; RPCTo addresses its packet to it.
    /// </summary>
    private string sender = string.Empty;
    /// <summary>
    /// Empty until the join event sets it to "lobby". While it is "lobby", RPC and RPCTo send
    /// nothing.
    /// </summary>
    private string roomname = string.Empty;

    private Action<bool> connectHandler;
    private Action<int> disconnectHandler;
    private Action<string> pollHandler;
    private Action<string> replyHandler;
    
    public void Start()
    {
        // Expects a GameObject named SocketIO carrying a SocketIOComponent.
        GameObject go = GameObject.Find("SocketIO");

        socket = go.GetComponent<SocketIOComponent>();
        
        objList = new List<UnityEngine.Object>();

		socket.On("rpc", SocketMessageReceived);
		
		socket.On ("join", JoinLobby);
		
		socket.On ("error", SocketError);
		socket.On ("close", SocketClose);
		socket.On ("connected", Connected);
		socket.On ("leave", Disconnected);
		socket.On ("polled", RoomReceived);
        socket.On("reply", ReplyCall);
    }

    public string RoomName()
    {
        return roomname;
    }

    public void EmitInfo()
    {
        // Call to update online users
        JSONObject info = new JSONObject (JSONObject.Type.OBJECT);
        info.AddField ("message", string.Empty);
        socket.Emit ("info", info);
    }

    public void EmitCall(string msg)
    {
        JSONObject info = new JSONObject(JSONObject.Type.OBJECT);
        info.AddField("message", msg);
        socket.Emit("reply", info);
    }

    /// <summary>
    /// Ignored when no callback is registered. Otherwise it passes the message field on and marks
    /// the client online.
    /// </summary>
    private void ReplyCall(SocketIOEvent e)
    {
        if (replyHandler == null)
        {
            return;
        }
        
        JSONObject reply = new JSONObject(e.data.ToString());

        replyHandler(reply.GetField("message").str);
                
        isOnline = true;
    }
    
    /// <summary>
    /// Mode decides both local execution and the target. Self runs locally only. Server targets the
    /// server and also runs locally when this client hosts. All targets others and runs locally.
    /// Others targets others without running locally. Example: a host calling with Server runs the
    /// method locally and, by the check below, sends nothing.
    /// </summary>
    public void RPC(string method, Light.Mode mode, params object[] args)
    {
        if (mode == Light.Mode.Self)
        {
            RPCClient(method, args);
			return;
        }

        JSONObject packet = new JSONObject(JSONObject.Type.OBJECT);
        packet.AddField("room", roomname);
        packet.AddField("method", method);
        
        if (mode == Light.Mode.Server)
        {
            packet.AddField("target", "server");

			if (isServer)
			{
				RPCClient(method, args);
			}
        }
        
        else
        {
            packet.AddField("target", "other");

            if (mode == Light.Mode.All)
            {
                RPCClient(method, args);
            }
        }
        
        // not to send if just local
        
        if (roomname == "lobby")
        {
            return;
        }
        
		// sends only if client and outbound
        
		if (isServer && mode == Light.Mode.Server)
		{
			return;
		}

        // Arguments are serialized in order. A type that ToStream doesn't handle adds nothing, so
        // the later arguments move up one slot on the receiving side.
        JSONObject jArr = new JSONObject(JSONObject.Type.ARRAY);
        foreach (object obj in args)
        {
            ToStream(obj, jArr);
        }

        packet.AddField("data", jArr);

        socket.Emit("send", packet);
    }

    /// <summary>
    /// Addresses only the sender of the last received call. It does nothing in the lobby and never
    /// runs the method locally.
    /// </summary>
    public void RPCTo(string method, params object[] args)
    {
        if (roomname == "lobby")
        {
            return;
        }

        JSONObject packet = new JSONObject(JSONObject.Type.OBJECT);
        packet.AddField("room", roomname);
        packet.AddField("method", method);
        packet.AddField("sendto", sender);

        JSONObject jArr = new JSONObject(JSONObject.Type.ARRAY);
        foreach (object obj in args)
        {
            ToStream(obj, jArr);
        }

        packet.AddField("data", jArr);

        socket.Emit("sendto", packet);
    }

    public void OnConnect(Action<bool> callback)
    {
        connectHandler = callback;
    }

    public void OnDisconnect(Action<int> callback)
    {
        disconnectHandler = callback;
    }

    public void OnPoll(Action<string> callback)
    {
        pollHandler = callback;
    }

    public void OnReply(Action<string> callback)
    {
        replyHandler = callback;
    }

    /// <summary>
    /// The server's answer arrives as a "polled" event, which RoomReceived handles.
    /// </summary>
    public void Poll(int vip)
    {
        JSONObject join = new JSONObject(JSONObject.Type.OBJECT);
        join.AddField("vip", vip);
        socket.Emit("getroom", join);
    }

    /// <summary>
    /// Only the host of a non-lobby room emits leaveroom before dropping back to the lobby.
    /// </summary>
    public void DisconnectAll()
    {
        if (roomname != "lobby")
        {
            if (isServer)
            {
                JSONObject leave = new JSONObject(JSONObject.Type.OBJECT);
                leave.AddField("room", roomname);
                socket.Emit("leaveroom", leave);
            }            
        }
        Disconnect();
    }

    /// <summary>
    /// Outside the lobby this rejoins the lobby and reports code 0, so disconnectHandler must
    /// already be set. Because Connect sets roomname to "lobby", a second call only clears the
    /// flags.
    /// </summary>
    public void Disconnect()
    {
        isServer = false;
        isConnect = false;
        if (roomname != "lobby")
        {
            Connect("lobby");
            disconnectHandler(0);
        }
    }
    
    /// <summary>
    /// Expects an array of at least four entries: index 1 holds the method name and index 3 the
    /// argument array. A message that fails any of these shape checks is dropped without effect.
    /// </summary>
    public void SocketMessageReceived(SocketIOEvent e)
    {
        if (e.data == null)
        {
            return;
        }

        JSONObject recv = new JSONObject(e.data.ToString());

        if (recv.list == null || recv.list.Count < 4)
        {
            return;
        }

        JSONObject methodField = recv[1];
        JSONObject dataField = recv[3];
        if (methodField == null || methodField.type != JSONObject.Type.STRING || string.IsNullOrEmpty(methodField.str))
        {
            return;
        }
        if (dataField == null || dataField.type != JSONObject.Type.ARRAY || dataField.list == null)
        {
            return;
        }

        JSONObject fromField = recv.GetField("from");
        sender = (fromField != null && fromField.str != null) ? fromField.str : string.Empty;
        // Slots for null entries, NULL values, object values and arrays that decode to nothing
        // stay null, so argument positions keep matching the sender's.
        objectArr = new object[dataField.list.Count];

        for (int i = 0; i < dataField.list.Count; i++)
        {
            if (dataField.list[i] != null)
            {
                Decode(i, dataField.list[i]);
            }
        }

        RPCClient(methodField.str, objectArr);
    }
    
    /// <summary>
    /// The message carries both the current room and the target room. Local room and host state
    /// switch at once, before the server answers.
    /// </summary>
    public void Host(string roomid, int vip)
    {
        JSONObject join = new JSONObject(JSONObject.Type.OBJECT);
        join.AddField("current", roomname);
        join.AddField("room", roomid);
        join.AddField("host", true);
        join.AddField("friendonly", false);
        join.AddField("vip", vip);
        roomname = roomid;
        isServer = true;
        socket.Emit("connect", join);
    }

    /// <summary>
    /// Same as Host, but friend-only and without a vip field.
    /// </summary>
    public void HostFriend(string roomid)
    {
        JSONObject join = new JSONObject(JSONObject.Type.OBJECT);
        join.AddField("current", roomname);
        join.AddField("room", roomid);
        join.AddField("host", true);
        join.AddField("friendonly", true);
        roomname = roomid;
        isServer = true;
        socket.Emit("connect", join);
    }

    public void Connect(string roomid)
    {
        JSONObject join = new JSONObject(JSONObject.Type.OBJECT);
        join.AddField("current", roomname);
        join.AddField("room", roomid);
        join.AddField("host", false);
        join.AddField("friendonly", false);
        roomname = roomid;
        isServer = false;
        socket.Emit("connect", join);
    }

    /// <summary>
    /// Only opening a room changes roomname; closing it leaves roomname as it is.
    /// </summary>
    public void ToggleRoom(string roomid, bool open, bool friendonly, int players)
    {
        JSONObject join = new JSONObject(JSONObject.Type.OBJECT);
        join.AddField("room", roomid);
        join.AddField("open", open);
        join.AddField("friendonly", friendonly);
        join.AddField("players", players);
        socket.Emit("toggleroom", join);

        if (open)
        {
            roomname = roomid;
        }
    }

    /// <summary>
    /// Handles the server's join event. It answers with a join for "lobby" and marks the client
    /// connected and online.
    /// </summary>
    private void JoinLobby(SocketIOEvent e)
    {
        JSONObject join = new JSONObject (JSONObject.Type.OBJECT);
		join.AddField ("room", "lobby");
		roomname = "lobby";
        socket.Emit ("join", join);
        isConnect = true;
        isOnline = true;
    }
    
    /// <summary>
    /// Invokes the named method on every registered object whose method has the LGT attribute, so
    /// one name can run on several objects. Wrong argument counts or types are logged and skipped
    /// for that object, and other exceptions from the invoked method propagate.
    /// </summary>
    private void RPCClient(string method, params object[] args)
    {
        foreach (UnityEngine.Object obj in objList)
        {
            if (Light.HasMethod(obj, method))
            {                
                MethodInfo method_info = obj.GetType().GetMethod(method, BindingFlags.Instance |
                                                              BindingFlags.Static |
                                                              BindingFlags.Public |
                                                              BindingFlags.NonPublic);
                
                if (method_info != null && method_info.GetCustomAttributes(typeof(LGT), true).Any())
                {
                    try
                    {
                        method_info.Invoke(obj, args);
                    }
                    catch (TargetParameterCountException)
                    {
                        Debug.LogWarning("RPC " + method + ": wrong number of arguments");
                    }
                    catch (ArgumentException)
                    {
                        Debug.LogWarning("RPC " + method + ": arguments do not match");
                    }
                }
            }            
        }
    }

    public void Register(UnityEngine.Object attClass)
    {
        // Duplicates are not filtered, so an object registered twice receives each call twice.
        objList.Add(attClass);
    }

    private void SocketError(SocketIOEvent e)
    {
		
    }
    
    /// <summary>
    /// Passes the event's connect flag on; OnConnect must have set a handler before this event
    /// arrives.
    /// </summary>
    private void Connected(SocketIOEvent e)
    {
        JSONObject meg = new JSONObject(e.data.ToString());
        connectHandler(meg.GetField("connect").b);
    }

    /// <summary>
    /// A mid of 0 resets the room to lobby. Every mid, 0 included, goes to disconnectHandler.
    /// </summary>
    private void Disconnected(SocketIOEvent e)
    {
        JSONObject meg = new JSONObject(e.data.ToString());
        if ((int)meg.GetField("mid").n == 0)
        {
            roomname = "lobby";
        }
        disconnectHandler((int)meg.GetField("mid").n);
    }

    /// <summary>
    /// The data is an array holding a success flag and then a room id. Example: [true, "r12"]
    /// yields "r12", and [false] yields an empty string.
    /// </summary>
    private void RoomReceived(SocketIOEvent e)
    {
        if (pollHandler == null)
        {
            return;
        }

        JSONObject msg = e.data;
        if (msg.list[0].b)
        {
            pollHandler(msg.list[1].str);
        }
        else
        {
            pollHandler(string.Empty);
        }
    }

    /// <summary>
    /// Only marks the client offline; room and host state stay unchanged.
    /// </summary>
    private void SocketClose(SocketIOEvent e)
    {
        Debug.Log("[SocketIO] Close received: " + e.name + " " + e.data);
        print("T");
        isOnline = false;
    }
    
    /// <summary>
    /// Matches exact runtime types: int, string, float, bool, and arrays of int, float or bool.
    /// Anything else, such as double or string[], adds nothing to the array.
    /// </summary>
    private void ToStream(object o, JSONObject jArr)
    {
        if (typeof(int) == o.GetType())
    	{
            jArr.Add((int)o);
    	}
		
		else if (typeof(string) == o.GetType())
		{
            jArr.Add((string)o);
		}
		
		else if (typeof(float) == o.GetType())
		{
			jArr.Add((float)o);
		}
		
		else if (typeof(bool) == o.GetType())
		{
            jArr.Add((bool)o);
		}
    	
		else if (typeof(int[]) == o.GetType())
		{
            int[] temp = (int[])o;

            JSONObject b = new JSONObject(JSONObject.Type.ARRAY);
            foreach (int i in temp)
            {
                b.Add(i);
            }
            jArr.Add(b);
		}

        else if (typeof(float[]) == o.GetType())
        {
            float[] temp = (float[])o;

            JSONObject b = new JSONObject(JSONObject.Type.ARRAY);
            foreach (float i in temp)
            {
                b.Add(i);
            }
            jArr.Add(b);
        }

        else if (typeof(bool[]) == o.GetType())
        {
            bool[] temp = (bool[])o;
            JSONObject b = new JSONObject(JSONObject.Type.ARRAY);
            foreach (bool i in temp)
            {
                b.Add(i);
            }
            jArr.Add(b);
        }
    }

    private void Decode(int index, JSONObject obj)
    {
        switch (obj.type)
        {
            case JSONObject.Type.ARRAY:
                {
                    DecodeArray(index, obj);
                    break;
                }
            case JSONObject.Type.STRING:
                {
                    objectArr[index] = obj.str;
                    break;
                }
            case JSONObject.Type.NUMBER:
                {
                    // Whole numbers become int. Example: 3.0 decodes to int 3, while 2.5 keeps n
                    // as it is.
                    if (obj.n % 1 == 0)
                    {
                        objectArr[index] = (int)obj.n;
                    }
                    else
                    {
                        objectArr[index] = obj.n;
                    }
                    break;
                }
            case JSONObject.Type.BOOL:
                {
                    objectArr[index] = obj.b;
                    break;
                }
            case JSONObject.Type.NULL:
                {
                    Debug.Log("NULL");
                    break;
                }
        }
    }

    /// <summary>
    /// The first element's type picks the array type. An empty array, or one with any null element,
    /// leaves the slot null, and so do arrays whose first element is an object or an array.
    /// </summary>
    private void DecodeArray(int index, JSONObject obj)
    {
        if (obj.list == null || obj.list.Count == 0 || obj.list[0] == null)
        {
            return;
        }

        for (int i = 0; i < obj.list.Count; i++)
        {
            if (obj.list[i] == null)
            {
                return;
            }
        }

        switch (obj.list[0].type)
        {
            case JSONObject.Type.STRING:
                {
                    string[] s = new string[obj.list.Count];
                    for (int i = 0; i < obj.list.Count; i++)
                    {
                        s[i] = obj.list[i].str;
                    }
                    objectArr[index] = s;
                    break;
                }
            case JSONObject.Type.NUMBER:
                {
                    // Number arrays become int[] only when every element is whole. Example: [1,2]
                    // gives int[], and [1,2.5] gives float[].
                    if (obj.list.TrueForAll(x => x.n % 1 == 0))
                    {
                        int[] s = new int[obj.list.Count];
                        for (int i = 0; i < obj.list.Count; i++)
                        {
                            s[i] = (int)obj.list[i].n;
                        }
                        objectArr[index] = s;
                    }
                    else
                    {
                        float[] s = new float[obj.list.Count];
                        for (int i = 0; i < obj.list.Count; i++)
                        {
                            s[i] = obj.list[i].n;
                        }
                        objectArr[index] = s;
                    }
                    break;
                }
            case JSONObject.Type.BOOL:
                {
                    bool[] s = new bool[obj.list.Count];
                    for (int i = 0; i < obj.list.Count; i++)
                    {
                        s[i] = obj.list[i].b;
                    }
                    objectArr[index] = s;
                    break;
                }
        }
    }
}
