/*
 * Drives one DOTween animation of a sprite, text mesh or game object along a single property
 * chosen by integer codes. The Set*Attr methods only store the target, the property code, the ease
 * and the target kind. An Add method then reads those fields, builds the tweener, keeps it in
 * tween and tags it with Name as its DOTween id. Add and AddAtStart look the target up by name on
 * each call, while AddS and AddAtStartS use the stored reference, so they need an object overload
 * of a Set method to have run first. The AddAtStart variants first force the property to a start
 * value and then tween it to the end value.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Wraps one DOTween tweener. Configure it first with SetAttr, SetTextAttr or SetObjAttr, then
/// start it with an Add method. SetLoop, SetDelay and OnComplete act on the tween most recently
/// started. A property with no branch for the target kind (fade, scale or rotation of a plain
/// GameObject, rotation of a TextMesh, any rotation in the AddAtStart methods) starts no tween and
/// leaves the last one as it was.
/// </summary>
public class Animate : MonoBehaviour {
	/// <summary>
	/// Lookup key for OT.Sprite or GameObject.Find in the name-based Add methods, and the DOTween
	/// id given to each new tween, so Stop(Name) can kill it.
	/// </summary>
	public string Name;
	/// <summary>
	/// Property code read by the Add methods: 0 local x, 1 local y, 2 alpha, 3 scale, 4 z rotation;
	/// any other value starts no tween.
	/// </summary>
	public int AType;
	/// <summary>
	/// Ease code: 1 gives InQuad, -1 makes the Add methods use EType, and any other value gives
	/// OutQuad; every Ease overload sets -1.
	/// </summary>
	public int MType;
	public Ease EType;
	/// <summary>
	/// Target kind: 0 OTSprite, 1 TextMesh, 2 plain GameObject; the move branches send every value
	/// other than 0 and 1 down the GameObject path.
	/// </summary>
	public int OType;
	/// <summary>
	/// Last tween started; each Add method saves it before branching and compares afterwards to
	/// learn whether a branch built a new one.
	/// </summary>
	public Tweener tween;
	/// <summary>
	/// Set only by the OTSprite overload and read only by AddS and AddAtStartS, as are TObject and
	/// GObject for their kinds.
	/// </summary>
	public OTSprite OTObject;
	public TextMesh TObject;
	public GameObject GObject;
	
	/// <summary>
	/// Integer-ease overload: EType keeps its old value, because any MType other than -1 makes the
	/// Add methods ignore it; for example, SetAttr("x", 0, 1) moves x with InQuad.
	/// </summary>
	public void SetAttr(string ot, int a, int m){
		Name = ot;
		AType = a;
		MType = m;
		OType = 0;
	}

	public void SetAttr(string ot, int a, Ease m){
		MType = -1;
		Name = ot;
		AType = a;
		EType = m;
		OType = 0;
	}

	/// <summary>
	/// Reads ot.name, so ot must not be null; Name still serves as the tween id and as the lookup
	/// used by the sprite fade in AddS.
	/// </summary>
	public void SetAttr(OTSprite ot, int a, Ease m){
		MType = -1;
		Name = ot.name;
		OTObject = ot;
		AType = a;
		EType = m;
		OType = 0;
	}

	public void SetObjAttr(string ot, int a, int m){
		Name = ot;
		AType = a;
		MType = m;
		OType = 2;
	}

	public void SetObjAttr(string ot, int a, Ease m){
		MType = -1;
		Name = ot;
		AType = a;
		EType = m;
		OType = 2;
	}

	public void SetObjAttr(GameObject ot, int a, Ease m){
		MType = -1;
		Name = ot.name;
		GObject = ot;
		AType = a;
		EType = m;
		OType = 2;
	}

	public void SetTextAttr(string ot, int a, int m){
		Name = ot;
		AType = a;
		MType = m;
		OType = 1;
	}
	
	public void SetTextAttr(string ot, int a, Ease m){
		MType = -1;
		Name = ot;
		AType = a;
		EType = m;
		OType = 1;
	}

	public void SetTextAttr(TextMesh ot, int a, Ease m){
		MType = -1;
		Name = ot.name;
		TObject = ot;
		AType = a;
		EType = m;
		OType = 1;
	}
	
	/// <summary>
	/// Any type other than 1 restarts each loop. The id set here replaces Name, so Stop must then
	/// be called with this name. An Add call must have set tween first.
	/// </summary>
	public void SetLoop(string name, int times, int type){
		LoopType t = LoopType.Restart;
		if (type == 1) {
			t = LoopType.Yoyo;
		}
		tween.SetLoops (times, t).SetId (name);
	}

	public void SetDelay(float time){
		tween.SetDelay (time);
	}

	public void OnComplete(TweenCallback callback){
		tween.OnComplete (callback);
	}

	/// <summary>
	/// Kills every tween carrying this id, including tweens from other Animate instances that share
	/// the same name.
	/// </summary>
	public void Stop(string name){
		DOTween.Kill(name);
	}

	/// <summary>
	/// Tweens the chosen property from its current value to end over speed seconds, looking the
	/// target up by Name every time it is needed.
	/// </summary>
	public void Add(float end, float speed){
		Ease e = Ease.OutQuad;
		if (MType == 1) {
			e = Ease.InQuad;
		}

		if (MType == -1) {
			e = EType;
		}
		// Kept so the check at the end can tell whether any branch assigned a new tweener.
		Tweener last = tween;

		if (AType == 0) {
			if(OType == 0){
				// The y and z read here are kept in the target, so only x moves, in the parent's
				// local space.
				Vector3 pos = OT.Sprite(Name).transform.localPosition;
				tween = OT.Sprite(Name).transform.DOLocalMove(new Vector3(end, pos.y, pos.z), speed);
			}
			else if(OType == 1){
				Vector3 pos = GameObject.Find(Name).GetComponent<TextMesh>().transform.localPosition;
				tween = GameObject.Find(Name).GetComponent<TextMesh>().transform.DOLocalMove(new Vector3(end, pos.y, pos.z), speed);
			}
			else{
				Vector3 pos = GameObject.Find(Name).transform.localPosition;
				tween = GameObject.Find(Name).transform.DOLocalMove(new Vector3(end, pos.y, pos.z), speed);
			}
				
		} else if (AType == 1) {
			if(OType == 0){
				Vector3 pos = OT.Sprite(Name).transform.localPosition;
				tween = OT.Sprite(Name).transform.DOLocalMove(new Vector3(pos.x, end, pos.z), speed);
			}
			else if(OType == 1){
				Vector3 pos = GameObject.Find(Name).GetComponent<TextMesh>().transform.localPosition;
				tween = GameObject.Find(Name).GetComponent<TextMesh>().transform.DOLocalMove(new Vector3(pos.x, end, pos.z), speed);
			}
			else{
				Vector3 pos = GameObject.Find(Name).transform.localPosition;
				tween = GameObject.Find(Name).transform.DOLocalMove(new Vector3(pos.x, end, pos.z), speed);
			}
		} else if (AType == 2) {
			if(OType == 0){
				// Copied into a local so the setter lambda keeps this target even if Name later
				// changes; the lambda still looks the sprite up each frame, and the start value is
				// the alpha read now.
				string name = Name;
				tween = DOTween.To(x=>OT.Sprite(name).alpha = x,
					OT.Sprite(name).alpha, 
					end, 
					speed);
			} else if(OType == 1){
				TextMesh t = GameObject.Find (Name).GetComponent<TextMesh> ();
				// Tweens the renderer's material colour, taking r, g and b from TextMesh.color and
				// sending only alpha to end.
				tween = t.GetComponent<MeshRenderer>().material.DOColor(new Color(t.color.r,t.color.g,t.color.b,end),speed);
			}
		} else if (AType == 3) {
			if(OType == 0){
				// Keeps the sprite's width-to-height ratio: for size 200x100 and end 2 the target
				// scale is (2, 1).
				float s = OT.Sprite(Name).size.x;
				tween = OT.Sprite(Name).transform.DOScale(new Vector3(end, OT.Sprite(Name).size.y / s * end),speed);
			}
			else if(OType == 1){
				// Keeps the current scale ratio: for localScale (2, 1) and end 4 the target is (4,
				// 2).
				float s = GameObject.Find(Name).GetComponent<TextMesh>().transform.localScale.x;
				tween = GameObject.Find(Name).GetComponent<TextMesh>().transform.DOScale(new Vector3(end, GameObject.Find(Name).GetComponent<TextMesh>().transform.localScale.y / s * end),speed);
			}
		}
		else if (AType == 4) {
			if(OType == 0){
				// FastBeyond360 takes end literally, so 720 spins two full turns instead of
				// stopping at the nearest equal angle.
				tween = OT.Sprite(Name).transform.DORotate(new Vector3(0,0,end),speed,RotateMode.FastBeyond360);
			}
		}
		// When no branch matched, tween still equals last, and the old tween keeps its ease and
		// id; a null tween with no match also skips this step.
		if (tween != last) {
			tween.SetEase (e).SetId (Name);
		}
	}

	/// <summary>
	/// Same branches as Add, but first puts the property at start, so the tween always runs start
	/// to end.
	/// </summary>
	public void AddAtStart(float start, float end, float speed){
		Ease e = Ease.OutQuad;
		if (MType == 1) {
			e = Ease.InQuad;
		}
		
		if (MType == -1) {
			e = EType;
		}
		Tweener last = tween;
		if (AType == 0) {
			if(OType == 0){
				// pos is read before being overwritten, so the target keeps the original y and z.
				Vector3 pos = OT.Sprite(Name).transform.localPosition;
				OT.Sprite(Name).transform.localPosition = new Vector3(start, pos.y, pos.z);
				tween = OT.Sprite(Name).transform.DOLocalMove(new Vector3(end, pos.y, pos.z), speed);
			}
			else if(OType == 1){
				Vector3 pos = GameObject.Find(Name).GetComponent<TextMesh>().transform.localPosition;
				GameObject.Find(Name).GetComponent<TextMesh>().transform.localPosition = new Vector3(start, pos.y, pos.z);
				tween = GameObject.Find(Name).GetComponent<TextMesh>().transform.DOLocalMove(new Vector3(end, pos.y, pos.z), speed);
			}
			else{
				Vector3 pos = GameObject.Find(Name).transform.localPosition;
				GameObject.Find(Name).transform.localPosition = new Vector3(start, pos.y, pos.z);
				tween = GameObject.Find(Name).transform.DOLocalMove(new Vector3(end, pos.y, pos.z), speed);
			}
		} else if (AType == 1) {
			if(OType == 0){
				Vector3 pos = OT.Sprite(Name).transform.localPosition;
				OT.Sprite(Name).transform.localPosition = new Vector3(pos.x, start, pos.z);
				tween = OT.Sprite(Name).transform.DOLocalMove(new Vector3(pos.x, end, pos.z), speed);
			}
			else if(OType == 1){
				Vector3 pos = GameObject.Find(Name).GetComponent<TextMesh>().transform.localPosition;
				GameObject.Find(Name).GetComponent<TextMesh>().transform.localPosition = new Vector3(pos.x, start, pos.z);
				tween = GameObject.Find(Name).GetComponent<TextMesh>().transform.DOLocalMove(new Vector3(pos.x, end, pos.z), speed);
			}
			else{
				Vector3 pos = GameObject.Find(Name).transform.localPosition;
				GameObject.Find(Name).transform.localPosition = new Vector3(pos.x, start, pos.z);
				tween = GameObject.Find(Name).transform.DOLocalMove(new Vector3(pos.x, end, pos.z), speed);
			}
		} else if (AType == 2) {
			if(OType == 0){
				string name = Name;
				// Set before the call, so the start value read on the next line is start.
				OT.Sprite(name).alpha = start;
				tween = DOTween.To(x=>OT.Sprite(name).alpha = x,
					OT.Sprite(name).alpha, 
					end, 
					speed);
			} else if(OType == 1){
				TextMesh t = GameObject.Find (Name).GetComponent<TextMesh> ();
				t.GetComponent<MeshRenderer>().material.color = new Color(t.color.r,t.color.g,t.color.b,start);
				tween = t.GetComponent<MeshRenderer>().material.DOColor(new Color(t.color.r,t.color.g,t.color.b,end),speed);
			}
		} else if (AType == 3) {
			if(OType == 0){
				float s = OT.Sprite(Name).size.x;
				// The right-hand side is evaluated before the assignment, so size.y and s are
				// still the old size. For 200x100 and start 50, the size becomes (50, 25). This
				// sets size, while the tween drives transform scale.
				tween = OT.Sprite(Name).transform.DOScale(new Vector3(end, OT.Sprite(Name).size.y / s * end),speed);
				OT.Sprite(Name).size = new Vector2(start, OT.Sprite(Name).size.y / s * start);
			}
			else if(OType == 1){
				float s = GameObject.Find(Name).GetComponent<TextMesh>().transform.localScale.x;
				// DOTween reads a tweener's start value when the tween first runs, so the
				// localScale assigned on the next line, after creation, becomes the scale the
				// tween starts from. For localScale (2, 1) and start 1, that is (1, 0.5).
				tween = GameObject.Find(Name).GetComponent<TextMesh>().transform.DOScale(new Vector3(end, GameObject.Find(Name).GetComponent<TextMesh>().transform.localScale.y / s * end),speed);
				GameObject.Find(Name).GetComponent<TextMesh>().transform.localScale = new Vector2(start, GameObject.Find(Name).GetComponent<TextMesh>().transform.localScale.y / s * start);
			}
		}
		if (tween != last) {
			tween.SetEase (e).SetId (Name);
		}
	}

	/// <summary>
	/// Same as Add, but it uses the stored OTObject, TObject or GObject instead of looking them up
	/// by name.
	/// </summary>
	public void AddS(float end, float speed){
		Ease e = Ease.OutQuad;
		if (MType == 1) {
			e = Ease.InQuad;
		}
		
		if (MType == -1) {
			e = EType;
		}
		Tweener last = tween;
		
		if (AType == 0) {
			if(OType == 0){
				Vector3 pos = OTObject.transform.localPosition;
				tween = OTObject.transform.DOLocalMove(new Vector3(end, pos.y, pos.z), speed);
			}
			else if(OType == 1){
				Vector3 pos = TObject.transform.localPosition;
				tween = TObject.transform.DOLocalMove(new Vector3(end, pos.y, pos.z), speed);
			}
			else{
				Vector3 pos = GObject.transform.localPosition;
				tween = GObject.transform.DOLocalMove(new Vector3(end, pos.y, pos.z), speed);
			}
		} else if (AType == 1) {
			if(OType == 0){
				Vector3 pos = OTObject.transform.localPosition;
				tween = OTObject.transform.DOLocalMove(new Vector3(pos.x, end, pos.z), speed);
			}
			else if(OType == 1){
				Vector3 pos = TObject.transform.localPosition;
				tween = TObject.transform.DOLocalMove(new Vector3(pos.x, end, pos.z), speed);
			}
			else{
				Vector3 pos = GObject.transform.localPosition;
				tween = GObject.transform.DOLocalMove(new Vector3(pos.x, end, pos.z), speed);
			}
		} else if (AType == 2) {
			if(OType == 0){
				string name = Name;
				// The sprite fade here still finds its target through Name, not through OTObject.
				tween = DOTween.To(x=>OT.Sprite(name).alpha = x,
					OT.Sprite(name).alpha, 
					end, 
					speed);
			} else if(OType == 1){
				TextMesh t = TObject;
				tween = t.GetComponent<MeshRenderer>().material.DOColor(new Color(t.color.r,t.color.g,t.color.b,end),speed);
			}
		} else if (AType == 3) {
			if(OType == 0){
				float s = OTObject.size.x;
				tween = OTObject.transform.DOScale(new Vector3(end, OTObject.size.y / s * end),speed);
			}
			else if(OType == 1){
				float s = TObject.transform.localScale.x;
				tween = TObject.transform.DOScale(new Vector3(end,  TObject.transform.localScale.y / s * end),speed);
			}
		}
		else if (AType == 4) {
			if(OType == 0){
				tween = OTObject.transform.DORotate(new Vector3(0,0,end),speed,RotateMode.FastBeyond360);
			}
		}
		if (tween != last) {
			tween.SetEase (e).SetId (Name);
		}
	}
	
	/// <summary>
	/// Same as AddAtStart, but it uses the stored object references.
	/// </summary>
	public void AddAtStartS(float start, float end, float speed){
		Ease e = Ease.OutQuad;
		if (MType == 1) {
			e = Ease.InQuad;
		}
		
		if (MType == -1) {
			e = EType;
		}
		Tweener last = tween;
		if (AType == 0) {
			if(OType == 0){
				Vector3 pos = OTObject.transform.localPosition;
				OTObject.transform.localPosition = new Vector3(start, pos.y, pos.z);
				tween = OTObject.transform.DOLocalMove(new Vector3(end, pos.y, pos.z), speed);
			}
			else if(OType == 1){
				Vector3 pos = TObject.transform.localPosition;
				TObject.transform.localPosition = new Vector3(start, pos.y, pos.z);
				tween = TObject.transform.DOLocalMove(new Vector3(end, pos.y, pos.z), speed);
			}
			else{
				Vector3 pos = GObject.transform.localPosition;
				GObject.transform.localPosition = new Vector3(start, pos.y, pos.z);
				tween = GObject.transform.DOLocalMove(new Vector3(end, pos.y, pos.z), speed);
			}
		} else if (AType == 1) {
			if(OType == 0){
				Vector3 pos = OTObject.transform.localPosition;
				OTObject.transform.localPosition = new Vector3(pos.x, start, pos.z);
				tween = OTObject.transform.DOLocalMove(new Vector3(pos.x, end, pos.z), speed);
			}
			else if(OType == 1){
				Vector3 pos = TObject.transform.localPosition;
				TObject.transform.localPosition = new Vector3(pos.x, start, pos.z);
				tween = TObject.transform.DOLocalMove(new Vector3(pos.x, end, pos.z), speed);
			}
			else{
				Vector3 pos = GObject.transform.localPosition;
				GObject.transform.localPosition = new Vector3(pos.x, start, pos.z);
				tween = GObject.transform.DOLocalMove(new Vector3(pos.x, end, pos.z), speed);
			}
		} else if (AType == 2) {
			if(OType == 0){
				OTObject.alpha = start;
				// The lambda reads the OTObject field each frame, so assigning a new sprite
				// through SetAttr redirects a running fade.
				tween = DOTween.To(x=>OTObject.alpha = x,
					OTObject.alpha, 
					end, 
					speed);
			} else if(OType == 1){
				TextMesh t = TObject;
				t.GetComponent<MeshRenderer>().material.color = new Color(t.color.r,t.color.g,t.color.b,start);
				tween = t.GetComponent<MeshRenderer>().material.DOColor(new Color(t.color.r,t.color.g,t.color.b,end),speed);
			}
		} else if (AType == 3) {
			if(OType == 0){
				float s = OTObject.size.x;
				tween = OTObject.transform.DOScale(new Vector3(end, OTObject.size.y / s * end),speed);
				// As in AddAtStart, the ratio uses the size from before this assignment.
				OTObject.size = new Vector2(start, OTObject.size.y / s * start);
			}
			else if(OType == 1){
				float s =TObject.transform.localScale.x;
				tween = TObject.transform.DOScale(new Vector3(end, TObject.transform.localScale.y / s * end),speed);
				TObject.transform.localScale = new Vector2(start, TObject.transform.localScale.y / s * start);
			}
		}
		// Applies ease and id only to a newly built tween, as in the other Add methods.
		if (tween != last) {
			tween.SetEase (e).SetId (Name);
		}
	}
}
