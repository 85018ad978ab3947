/*
 * Generic contract for taking damage, where the implementer chooses the damage value's type.
 */
using UnityEngine;

namespace Bravotec.Interfaces
{
    public interface IDamageable<T>
    {
        void Damage(T damage);
    }
}
