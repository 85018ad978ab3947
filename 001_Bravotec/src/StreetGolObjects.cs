/*
 * Serializable data records: ObjectSaver holds an object's name, 2D position, quaternion rotation,
 * layer and parent name, and BallObject holds a ball's name, type, active flag and quantity.
 */
using UnityEngine;
using System;

[Serializable()]
public class ObjectSaver
{
    public string name = string.Empty;
    public float posX;
    public float posY;
    public float rotX;
    public float rotY;
    public float rotZ;
    public float rotW;
    public int layer;
    public string ParentName = string.Empty;
}

[Serializable()]
public class BallObject
{
    public string _name;
    public BallType _type;
    public bool _active;
    public int _quantity;

    public BallObject(string name, BallType type,bool active,int quantity) 
    {
        _name = name;
        _type = type;
        _active = active;
        _quantity = quantity;
    }
    public BallObject() { }
}

public class StreetGolObjects : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // Destroy(this) removes only this component, not its GameObject.
        Destroy(this);
	}


}
