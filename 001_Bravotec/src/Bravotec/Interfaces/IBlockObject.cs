/*
 * Contract for objects that provide one parameterless save operation returning nothing.
 */
using UnityEngine;

namespace Bravotec.Interfaces
{
    public interface IBlockObject
    {

        void SaveToManager();
    }
}
