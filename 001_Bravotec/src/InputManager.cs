/*
 * Each frame, reads the first touch, converts its screen position to world space and casts a 2D
 * point ray there, then calls the callback matching the touch phase on each interactable MyObject
 * that was hit. RaycastSingleObject chooses between only the first hit and all hits. The four
 * phase handlers share ObjRef and hits as scratch fields. GetInstance attaches the component to a
 * persistent _MasterGame object on first use.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour {

	/// <summary>
	/// When true, only the collider returned by Physics2D.Raycast gets the callback; when false,
	/// every collider under the touch point does.
	/// </summary>
	public bool RaycastSingleObject;

	private TimeSpan ts;
	private DateTime TouchBeganTime;
	/// <summary>
	/// Overwritten for each hit in every handler and reset to null only after a release.
	/// </summary>
	private MyObject ObjRef;
	private RaycastHit2D[] hits;
	private bool MouseDownLB;

	private static InputManager mInstance = null;
	/// <summary>
	/// Finds or creates the shared _MasterGame object, kept across scene loads only when created
	/// here, and reuses an InputManager already on it instead of adding another.
	/// </summary>
	public static InputManager GetInstance ()
	{
		if(mInstance == null)
		{
			GameObject Container = GameObject.Find("_MasterGame");
			if(Container == null)
			{
				Container = new GameObject("_MasterGame");
				DontDestroyOnLoad(Container);
			}
			InputManager master = Container.GetComponent<InputManager>();
			if(master == null)
			{
				mInstance = Container.AddComponent<InputManager>();
			}
			else
			{
				mInstance = master;
			}
		}
		return mInstance;
	}

	void OnTouch()
	{
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				TouchBeganTime = DateTime.Now;
				// A zero direction turns the raycast into a point query that returns colliders
				// overlapping the touched world position.
				Vector3 pos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				if(RaycastSingleObject)
				{
					RaycastHit2D hit = Physics2D.Raycast(pos,Vector2.zero);
					if(hit)
					{
						ObjRef = hit.transform.gameObject.GetComponent<MyObject>();
						if(ObjRef != null && ObjRef.isInteractuable)
						{
							ObjRef.OnTouch(pos);
						}
					}
				}
				else
				{
					// Several overlapping objects can all react to one touch here.
					hits = Physics2D.RaycastAll(pos,Vector2.zero);
					if(hits.Length > 0)
					{
						foreach(RaycastHit2D hit in hits)
						{
							ObjRef = hit.transform.gameObject.GetComponent<MyObject>();
							if(ObjRef != null && ObjRef.isInteractuable)
							{
								ObjRef.OnTouch(pos);
							}
						}
					}
				}
			}
		}
	}
	void OnStationaryTouch()
	{
		if(Input.touchCount > 0)
		{
			Vector3 pos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			// Stationary is reported on each frame the finger stays still, so objects get repeated
			// calls while it is held.
			if(Input.GetTouch(0).phase == TouchPhase.Stationary)
			{
				if(RaycastSingleObject)
				{
					RaycastHit2D hit = Physics2D.Raycast(pos,Vector2.zero);
					if(hit)
					{
						ObjRef = hit.transform.gameObject.GetComponent<MyObject>();
						if(ObjRef != null && ObjRef.isInteractuable)
						{
							ObjRef.OnStationaryTouch(pos);
						}
					}
				}
				else
				{
					hits = Physics2D.RaycastAll(pos,Vector2.zero);
					if(hits.Length > 0)
					{
						foreach(RaycastHit2D hit in hits)
						{
							ObjRef = hit.transform.gameObject.GetComponent<MyObject>();
							if(ObjRef != null && ObjRef.isInteractuable)
							{
								ObjRef.OnStationaryTouch(pos);
							}
						}
					}
				}
			}
		}
	}
	void OnDragg()
	{
		if(Input.touchCount > 0)
		{
			// Moved is reported on each frame the finger changes position, giving objects a stream
			// of drag positions.
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				Vector3 pos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				if(RaycastSingleObject)
				{
					RaycastHit2D hit = Physics2D.Raycast(pos,Vector2.zero);
					if(hit)
					{
						ObjRef = hit.transform.gameObject.GetComponent<MyObject>();
						if(ObjRef != null && ObjRef.isInteractuable)
						{
							ObjRef.OnDragg(pos);
						}
					}
				}
				else
				{
					hits = Physics2D.RaycastAll(pos,Vector2.zero);
					if(hits.Length > 0)
					{
						foreach(RaycastHit2D hit in hits)
						{
							ObjRef = hit.transform.gameObject.GetComponent<MyObject>();
							if(ObjRef != null && ObjRef.isInteractuable)
							{
								ObjRef.OnDragg(pos);
							}
						}
					}
				}
			}
		}
	}
	void OnRelease()
	{
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				Vector3 pos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				if(RaycastSingleObject)
				{
					RaycastHit2D hit = Physics2D.Raycast(pos,Vector2.zero);
					if(hit)
					{
						ObjRef = hit.transform.gameObject.GetComponent<MyObject>();
						if(ObjRef != null && ObjRef.isInteractuable)
						{
							ObjRef.OnRelease(pos);
						}
					}
				}
				else
				{
					hits = Physics2D.RaycastAll(pos,Vector2.zero);
					if(hits.Length > 0)
					{
						foreach(RaycastHit2D hit in hits)
						{
							ObjRef = hit.transform.gameObject.GetComponent<MyObject>();
							if(ObjRef != null && ObjRef.isInteractuable)
							{
								ObjRef.OnRelease(pos);
							}
						}
					}
				}
				// Cleared once the touch ends so the last reference does not outlive the gesture.
				ObjRef = null;
			}
		}
	}
	/// <summary>
	/// A missing event system logs every frame, a missing camera returns silently, and a pointer
	/// over UI skips dispatch. All four handlers test only the first touch's phase, so at most one
	/// of them acts per frame.
	/// </summary>
	void Update()
	{
		if(EventSystem.current == null)
		{
			Debug.Log("InputManager: No hay event system");
			return;
		}
		if(Camera.main == null) return;
		if (!EventSystem.current.IsPointerOverGameObject() )
		{
			if(Camera.main)
			{
				OnTouch();
				OnStationaryTouch();
				OnDragg();
				OnRelease();
			}
		}

	}
}
