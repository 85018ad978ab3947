/*
 * Contract for objects that can be killed through one parameterless call.
 */
using UnityEngine;

namespace Bravotec.Interfaces
{
    public interface IKillable
    {

        void Kill();
    }
}
