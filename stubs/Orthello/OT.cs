// Stand-in for the Orthello 2D framework: sprites as components of the Unity stand-in, clicked through its input hooks.
using UnityEngine;

public static class OT
{
	public static OTView view = new OTView();

	public static OTSprite Sprite(string name)
	{
		GameObject found = GameObject.Find(name);
		return found == null ? null : found.GetComponent<OTSprite>();
	}

	public static OTAnimatingSprite AnimatingSprite(string name)
	{
		GameObject found = GameObject.Find(name);
		return found == null ? null : found.GetComponent<OTAnimatingSprite>();
	}

	/// <summary>
	/// True in the frame that the object of that name is clicked.
	/// </summary>
	public static bool Clicked(string name) { return Engine.clicked != null && Engine.clicked.name == name; }

	public static void DestroyObject(Object obj) { Object.Destroy(obj); }
}

public class OTView
{
	public Rect worldRect = new Rect(-640f, -360f, 1280f);
}

public class OTObject : MonoBehaviour
{
	public delegate void ObjectDelegate(OTObject owner);

	ObjectDelegate mOnInput;

	public bool clicked;
	public bool registerInput;
	public bool draggable;
	public float dragAlpha = 1f;
	public ObjectDelegate onDragStart;
	public ObjectDelegate onDragging;
	public ObjectDelegate onDragEnd;
	public Vector2 size = new Vector2(100f, 100f);

	/// <summary>
	/// Setting a handler registers the sprite for input.
	/// </summary>
	public ObjectDelegate onInput
	{
		get { return mOnInput; }
		set { mOnInput = value; registerInput = true; }
	}

	/// <summary>
	/// One world unit is one pixel here.
	/// </summary>
	public Vector2 worldSize { get { return size; } set { size = value; } }

	public Vector2 position
	{
		get { return transform.position; }
		set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
	}
}

public class OTSprite : OTObject
{
	public float alpha = 1f;
	public Texture texture;
}

public class OTAnimatingSprite : OTSprite
{
	public void Activate() { gameObject.SetActive(true); }

	public void Deactivate() { gameObject.SetActive(false); }
}
