using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inherit from this class to create any Object in the game.
/// DO NOT use it when you instantiate a pool object, instead inherit from MyPoolObject or MyLevelPoolObject
/// </summary>
public abstract class MyObject : MonoBehaviour
{
    /// <summary>
    /// Shared by all MyObject instances, so ids are unique across types; it is never reset while
    /// the app runs.
    /// </summary>
    private static int sIDCreator = 0;
    private int id = -1;
    public int OBJECT_ID
    {
        get
        {
            // An id is given lazily on first read, so ids follow the order of first access, not of
            // creation.
            if (id == -1)
            {
                id = sIDCreator;
                sIDCreator++;
            }
            return id;
        }

    }

    /// <summary>
    /// Set by PoolManager when it creates the object.
    /// </summary>
    [HideInInspector]
    public bool isPoolObject = false;
    public bool isUnlockableObject = false;
    protected UnlockableObject UObject;
    public bool isInteractuable = true;

    /// <summary>
    /// Called before Start Event, use it for initializations
    /// </summary>
    public virtual void InitUnlockable()
    {
    }

    public virtual void Awake()
    {
        // Use this for initialization
    }
    /// <summary>
    /// Start forwards to Begin so pooled and non-pooled objects share one setup path; PoolManager
    /// calls Begin again on reuse, when Start does not rerun.
    /// </summary>
    public virtual void Start()
    {
        Begin();
    }
    /// <summary>
    /// Called once per frame
    /// </summary>
    public virtual void Update()
    {

    }

    /// <summary>
    /// Destroy respectively, If it´s a pool object just Deactivate it and add it to a pool manager queue.
    /// </summary>
    protected virtual void Delete()
    {
        // A pool object goes back to the pool by the GameObject name; any other is destroyed.
        if (!isPoolObject)
        {
            Destroy(this.gameObject);
            return;
        }
        GameObject obj = this.gameObject;
        PoolManager.GetInstance().DestroyPoolObject(ref obj, this.gameObject.name);
    }
    /// <summary>
    /// Called when a pool object is instantiated using Pool Manager, use instead of start.
    /// </summary>
    public virtual void Begin()
    {

    }
    /// <summary>
    /// Example: if the user revives, we need to restart all objects that are dependent of the user.
    /// </summary>
    public virtual void Respawn()
    {

    }

    public virtual void OnCollisionStart(Collision2D collision) { }
    public virtual void OnCollisionInside(Collision2D collision) { }
    public virtual void OnCollisionFinish(Collision2D collision) { }
    public virtual void OnTriggerStart(Collider2D collider) { }
    public virtual void OnTriggerInside(Collider2D collider) { }
    public virtual void OnTriggerFinish(Collider2D collider) { }
    public virtual void OnTouch(Vector2 pos) { }
    public virtual void OnStationaryTouch(Vector2 pos) { }
    public virtual void OnDragg(Vector2 pos) { }
    public virtual void OnRelease(Vector2 pos) { }
    /// <summary>
    /// Mouse position is converted from screen to world space through Camera.main, so a scene needs
    /// a camera tagged MainCamera.
    /// </summary>
    private void OnMouseDrag()
    {

        if (isInteractuable)
        {
            Vector3 toConvert = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            OnDragg(new Vector2(toConvert.x, toConvert.y));
        }



    }
    private void OnMouseUp()
    {

        if (isInteractuable)
        {
            Vector3 toConvert = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            OnRelease(new Vector2(toConvert.x, toConvert.y));
        }


    }

    /// <summary>
    /// Unity physics messages are private and forwarded to virtual hooks, so subclasses override
    /// the hooks rather than the messages.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        this.OnCollisionStart(collision);

    }
    private void OnCollisionStay2D(Collision2D collision)
    {
        this.OnCollisionInside(collision);

    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        this.OnCollisionFinish(collision);

    }
    private void OnTriggerEnter2D(Collider2D collider)
    {
        this.OnTriggerStart(collider);

    }
    private void OnTriggerStay2D(Collider2D collider)
    {

        this.OnTriggerInside(collider);

    }
    private void OnTriggerExit2D(Collider2D collider)
    {

        this.OnTriggerFinish(collider);

    }




    public virtual void LoadFromParseComplete(Dictionary<string, ParseInfo> info)
    {

    }

    public virtual void SaveToParseComplete() { }

}
