/*
 * Touch callbacks for press, hold, drag and release, each receiving a Vector2 position.
 */
using UnityEngine;

namespace Bravotec.Interfaces
{
    public interface ITouchable
    {
        void OnTouch(Vector2 pos);
        void OnStationaryTouch(Vector2 pos);
        void OnDragg(Vector2 pos);
        void OnRelease(Vector2 pos);
    }
}
