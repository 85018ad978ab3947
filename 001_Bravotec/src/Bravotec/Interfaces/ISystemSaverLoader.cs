/*
 * Saves and loads data by name; both calls default isInGame to false when omitted.
 */
using UnityEngine;

namespace Bravotec.Interfaces
{
    public interface ISystemSaverLoader
    {
        void Save(string dataName, bool isInGame = false);
        void Load(string dataName, bool isInGame = false);
    }
}
