/*
 * Drives simple per-frame property tweens on named scene objects: the Set*Attr methods choose a
 * target and its kind, and Add, AddAtStart or Replace then queue a Frame with those settings. Each
 * Update looks up every queued target by name, reads its x, y, alpha or width, and moves it part
 * of the way toward the frame's end value with one of the easing helpers. Frames are dropped once
 * the value is close enough to the end or the target can no longer be found. The list only exists
 * after Start has run, so frames cannot be queued before that.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimateBackup : MonoBehaviour
{
	/// <summary>
	/// One queued animation. ot is the target's name, end is the goal value, speed scales the
	/// per-frame step, atype picks the property (0 x, 1 y, 2 alpha, 3 width), mtype picks the
	/// easing (0 Hermite, 1 Sinerp, 2 Coserp, 3 Berp) and otype picks the lookup (0 OT sprite, 1
	/// TextMesh, 2 plain GameObject).
	/// </summary>
	private struct Frame
	{
		public string ot;

		public float end;

		public float speed;

		public int mtype;

		public int atype;

		public int otype;

		public Frame(string ob, float e, float spd, int a, int m, int o)
		{
			this.ot = ob;
			this.end = e;
			this.speed = spd;
			this.atype = a;
			this.mtype = m;
			this.otype = o;
		}
	}

	/// <summary>
	/// Name, AType, MType and OType are copied into every frame created afterwards, so set them
	/// first with one of the Set*Attr methods.
	/// </summary>
	public string Name;

	public int AType;

	public int MType;

	public int OType;

	private List<AnimateBackup.Frame> frames;

	/// <summary>
	/// The three setters differ only in the object kind they record: 0 here, 2 in SetObjAttr, 1 in
	/// SetTextAttr.
	/// </summary>
	public void SetAttr(string ot, int a, int m)
	{
		this.Name = ot;
		this.AType = a;
		this.MType = m;
		this.OType = 0;
	}

	public void SetObjAttr(string ot, int a, int m)
	{
		this.Name = ot;
		this.AType = a;
		this.MType = m;
		this.OType = 2;
	}

	public void SetTextAttr(string ot, int a, int m)
	{
		this.Name = ot;
		this.AType = a;
		this.MType = m;
		this.OType = 1;
	}

	/// <summary>
	/// Overwrites the first frame whose target matches ot. If there is none, a new frame is
	/// appended instead. Either way the new frame takes its target and codes from the current
	/// attributes, not from ot.
	/// </summary>
	public void Replace(string ot, float end, float speed)
	{
		AnimateBackup.Frame frame = new AnimateBackup.Frame(this.Name, end, speed, this.AType, this.MType, this.OType);
		int index = this.frames.FindIndex((AnimateBackup.Frame x) => x.ot == ot);
		if (index == -1)
		{
			this.Add(end, speed);
		}
		else
		{
			this.frames[index] = frame;
		}
	}

	/// <summary>
	/// Drops every queued frame for that target, whatever property it animates.
	/// </summary>
	public void Remove(string otname)
	{
		this.frames.RemoveAll((AnimateBackup.Frame x) => x.ot == otname);
	}

	public void Add(float end, float speed)
	{
		AnimateBackup.Frame frame = new AnimateBackup.Frame(this.Name, end, speed, this.AType, this.MType, this.OType);
		this.frames.Add(frame);
	}

	/// <summary>
	/// Queues a frame and then jumps the property straight to start, so the tween runs from start
	/// to end. Only the animated axis or channel changes; the other coordinate and the colour
	/// channels are kept.
	/// </summary>
	public void AddAtStart(float start, float end, float speed)
	{
		this.Add(end, speed);
		if (this.AType == 0)
		{
			Vector2 pos;
			if (this.OType == 0)
			{
				pos = OT.Sprite(this.Name).transform.localPosition;
				OT.Sprite(this.Name).transform.localPosition = new Vector2(start, pos.y);
				return;
			}
			if (this.OType == 1)
			{
				pos = GameObject.Find(this.Name).GetComponent<TextMesh>().transform.localPosition;
				GameObject.Find(this.Name).GetComponent<TextMesh>().transform.localPosition = new Vector2(start, pos.y);
				return;
			}
			pos = GameObject.Find(this.Name).transform.localPosition;
			GameObject.Find(this.Name).transform.localPosition = new Vector2(start, pos.y);
			return;
		}
		else
		{
			if (this.AType == 1)
			{
				Vector2 pos;
				if (this.OType == 0)
				{
					pos = OT.Sprite(this.Name).transform.localPosition;
					OT.Sprite(this.Name).transform.localPosition = new Vector2(pos.x, start);
					return;
				}
				if (this.OType == 1)
				{
					pos = GameObject.Find(this.Name).GetComponent<TextMesh>().transform.localPosition;
					GameObject.Find(this.Name).GetComponent<TextMesh>().transform.localPosition = new Vector2(pos.x, start);
					return;
				}
				pos = GameObject.Find(this.Name).transform.localPosition;
				GameObject.Find(this.Name).transform.localPosition = new Vector2(pos.x, start);
				return;
			}
			else if (this.AType == 2)
			{
				if (this.OType == 0)
				{
					OT.Sprite(this.Name).alpha = start;
					return;
				}
				if (this.OType == 1)
				{
					TextMesh textMesh = GameObject.Find(this.Name).GetComponent<TextMesh>();
					textMesh.GetComponent<MeshRenderer>().material.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, start);
					return;
				}
			}
			else if (this.AType == 3)
			{
				if (this.OType == 0)
				{
					// Height is scaled by the same ratio as width to keep the aspect. For a size
					// of (100, 50) and start 200, the new size is (200, 50 / 100 * 200) = (200,
					// 100).
					float x = OT.Sprite(this.Name).size.x;
					OT.Sprite(this.Name).size = new Vector2(start, OT.Sprite(this.Name).size.y / x * start);
					return;
				}
				if (this.OType == 1)
				{
					float x = GameObject.Find(this.Name).GetComponent<TextMesh>().transform.localScale.x;
					GameObject.Find(this.Name).GetComponent<TextMesh>().transform.localScale = new Vector2(start, GameObject.Find(this.Name).GetComponent<TextMesh>().transform.localScale.y / x * start);
				}
			}
			return;
		}
	}

	/// <summary>
	/// Every other method uses this list, so it must exist before anything is queued.
	/// </summary>
	private void Start()
	{
		this.frames = new List<AnimateBackup.Frame>();
	}

	/// <summary>
	/// Lerps with the smoothstep factor t²(3 − 2t). For t = 0.1 the factor is 0.01 * 2.8 = 0.028.
	/// Mathf.Lerp clamps the factor to 0..1.
	/// </summary>
	public float Hermite(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, value * value * (3f - 2f * value));
	}

	public float Sinerp(float start, float end, float value)
	{
		// Quarter sine. For t = 0.1 the factor is sin(0.157) ≈ 0.156, so the step is larger than
		// Hermite's at the same t.
		return Mathf.Lerp(start, end, Mathf.Sin(value * 3.14159274f * 0.5f));
	}

	public float Coserp(float start, float end, float value)
	{
		// One minus a quarter cosine. For t = 0.1 the factor is about 0.012, so the step starts
		// slow.
		return Mathf.Lerp(start, end, 1f - Mathf.Cos(value * 3.14159274f * 0.5f));
	}

	public float Berp(float start, float end, float value)
	{
		// After clamping, the factor rises above 1 before settling. Unlike Mathf.Lerp, the final
		// expression does not clamp it, so the result can overshoot end.
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * 3.14159274f * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + 1.2f * (1f - value));
		return start + (end - start) * value;
	}

	public static bool Approx(float val, float about, float range)
	{
		// Strictly less than range, so a gap exactly equal to range still counts as not reached.
		return Mathf.Abs(val - about) < range;
	}

	private void Update()
	{
		// i only advances when a frame is kept. After a RemoveAt, the next frame slides into slot
		// i.
		int i = 0;
		while (i < this.frames.Count)
		{
			AnimateBackup.Frame frame = this.frames[i];
			OTSprite sprite = null;
			TextMesh textMesh = null;
			GameObject gameObject = null;
			Vector3 pos;
			if (frame.otype == 0)
			{
				// A name not found as a plain sprite is tried as an animating sprite before the
				// frame is given up.
				if (OT.Sprite(frame.ot) != null)
				{
					sprite = OT.Sprite(frame.ot);
				}
				else
				{
					if (!(OT.AnimatingSprite(frame.ot) != null))
					{
						// Removing a frame whose target is gone also ends this pass. Frames after
						// it are handled on the next Update.
						this.frames.RemoveAt(i);
						break;
					}
					sprite = OT.AnimatingSprite(frame.ot);
				}
				pos = sprite.position;
			}
			else if (frame.otype == 1)
			{
				if (GameObject.Find(frame.ot) == null)
				{
					this.frames.RemoveAt(i);
					break;
				}
				textMesh = GameObject.Find(frame.ot).GetComponent<TextMesh>();
				pos = textMesh.transform.localPosition;
			}
			else
			{
				gameObject = GameObject.Find(frame.ot);
				if (gameObject == null)
				{
					this.frames.RemoveAt(i);
					break;
				}
				pos = gameObject.transform.localPosition;
			}
			// current stays 0 for alpha or width on a plain GameObject. The stop test just below
			// removes those frames anyway.
			float current = 0f;
			float t;
			if (frame.atype == 0)
			{
				current = pos.x;
			}
			else if (frame.atype == 1)
			{
				current = pos.y;
			}
			else if (frame.atype == 2)
			{
				if (frame.otype == 0)
				{
					current = sprite.alpha;
				}
				else if (frame.otype == 1)
				{
					current = textMesh.GetComponent<MeshRenderer>().material.color.a;
				}
			}
			if (frame.atype == 3)
			{
				if (frame.otype == 0)
				{
					current = sprite.size.x;
				}
				else if (frame.otype == 1)
				{
					current = textMesh.transform.localScale.x;
				}
			}
			// Position and width stop within 0.5 units, alpha within 0.005. The value is not
			// snapped to end, so it can rest just short of it. A plain GameObject has no alpha or
			// width here, so such a frame is dropped.
			if ((frame.atype != 2 && AnimateBackup.Approx(current, frame.end, 0.5f)) || (frame.atype == 2 && AnimateBackup.Approx(current, frame.end, 0.005f)) || (frame.otype == 2 && frame.atype > 1))
			{
				this.frames.RemoveAt(i);
			}
			else
			{
				// An mtype outside 0..3 leaves next equal to current, so the frame never moves.
				if (frame.atype < 2)
				{
					float next = current;
					if (frame.mtype == 0)
					{
						float end = frame.end;
						// Each call lerps from the current value, not from a fixed start, so the
						// motion closes a share of the remaining gap every frame. For example,
						// with speed 5 at 0.02 s per frame, t = 0.1 and Hermite covers 2.8 % of
						// what remains.
						t = Time.deltaTime * frame.speed;
						next = this.Hermite(next, end, t);
					}
					else if (frame.mtype == 1)
					{
						float end = frame.end;
						t = Time.deltaTime * frame.speed;
						next = this.Sinerp(next, end, t);
					}
					else if (frame.mtype == 2)
					{
						float end = frame.end;
						t = Time.deltaTime * frame.speed;
						next = this.Coserp(next, end, t);
					}
					else if (frame.mtype == 3)
					{
						float end = frame.end;
						t = Time.deltaTime * frame.speed;
						next = this.Berp(next, end, t);
					}
					if (frame.atype == 0)
					{
						if (frame.otype == 0)
						{
							sprite.position = new Vector2(next, pos.y);
						}
						else if (frame.otype == 1)
						{
							textMesh.transform.localPosition = new Vector2(next, pos.y);
						}
						else
						{
							gameObject.transform.localPosition = new Vector3(next, pos.y, pos.z);
						}
					}
					else if (frame.otype == 0)
					{
						sprite.position = new Vector2(pos.x, next);
					}
					else if (frame.otype == 1)
					{
						textMesh.transform.localPosition = new Vector2(pos.x, next);
					}
					else
					{
						gameObject.transform.localPosition = new Vector3(pos.x, next, pos.z);
					}
				}
				else if (frame.atype == 2)
				{
					// Alpha ignores mtype and always eases with Hermite.
					if (frame.otype == 0)
					{
						float next = current;
						float end = frame.end;
						t = Time.deltaTime * frame.speed;
						next = this.Hermite(next, end, t);
						sprite.alpha = next;
					}
					else if (frame.otype == 1)
					{
						MeshRenderer meshRenderer = textMesh.GetComponent<MeshRenderer>();
						float next = current;
						float end = frame.end;
						t = Time.deltaTime * frame.speed;
						next = this.Hermite(next, end, t);
						meshRenderer.material.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, next);
					}
				}
				else if (frame.atype == 3)
				{
					if (frame.otype == 0)
					{
						float next = current;
						if (frame.mtype == 0)
						{
							float end = frame.end;
							t = Time.deltaTime * frame.speed;
							next = this.Hermite(next, end, t);
						}
						else if (frame.mtype == 1)
						{
							float end = frame.end;
							t = Time.deltaTime * frame.speed;
							next = this.Sinerp(next, end, t);
						}
						else if (frame.mtype == 2)
						{
							float end = frame.end;
							t = Time.deltaTime * frame.speed;
							next = this.Coserp(next, end, t);
						}
						else if (frame.mtype == 3)
						{
							float end = frame.end;
							t = Time.deltaTime * frame.speed;
							next = this.Berp(next, end, t);
						}
						// Height follows width by the ratio next / current. From a size of (100,
						// 50) with next = 110, the size becomes (110, 55).
						sprite.size = new Vector2(next, sprite.size.y / current * next);
					}
					else if (frame.otype == 1)
					{
						float next = current;
						float end = frame.end;
						t = Time.deltaTime * frame.speed;
						next = this.Hermite(next, end, t);
						textMesh.transform.localScale = new Vector2(next, textMesh.transform.localScale.y / current * next);
					}
				}
				i++;
			}
		}
	}
}
