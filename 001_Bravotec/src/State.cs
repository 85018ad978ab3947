using UnityEngine;

//------------------------------------------------------------------------
//
//  Name:   State.cs
//
//  Desc:   Abstract base class to define an interface for a state.
//
//------------------------------------------------------------------------


public abstract class State<EntityState>
{
	//this will execute when the state is entered
	public abstract void Enter();

	//this is the states normal update function
	public abstract void Execute(float delta);
	
	//this will execute when the state is exited. (My word, isn't
	//life full of surprises... ;o))
	public abstract void Exit();

    /// <summary>
    /// The entity this state acts on, set by the subclass.
    /// </summary>
    protected EntityState m_Entity;
    protected int m_ID = -1;
    /// <summary>
    /// Shared by every State of the same EntityState type, since each generic instantiation has its
    /// own static field.
    /// </summary>
    private static int idAssigner = 0;
    
    /// <summary>
    /// Unique state identifier assigned once called.
    /// </summary>
    public int Id
    {
        // Assigned lazily on first read unless the setter gave an id before; a set value is not
        // checked for duplicates.
        get
        {
            if (m_ID == -1)
            {
                m_ID = idAssigner;
                idAssigner++;
            }
            return m_ID;
        }
        set
        {
            m_ID = value;
        }
    }

}
