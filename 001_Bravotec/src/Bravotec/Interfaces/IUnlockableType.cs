/*
 * Lets an implementing object report which UnlockType value applies to it.
 */
using UnityEngine;

namespace Bravotec.Interfaces
{
    public interface IUnlockableType
    {
        UnlockType GetUnlockType();
    }
}
