/*
 * Implements the save and load interface with empty virtual methods for subclasses to fill.
 */
using UnityEngine;

[System.Serializable]
public class Inventory : Bravotec.Interfaces.ISystemSaverLoader
{
    public virtual void Save(string dataName, bool isInGame = false)
    {
    }

    public virtual void Load(string dataName, bool isInGame = false)
    {
    }
}
