using UnityEngine;

namespace Bravotec.Interfaces
{
    /// <summary>
    /// Start has the same name as Unity's Start message, so renaming it stops the engine calling it
    /// on MonoBehaviour implementers.
    /// </summary>
    public interface IPool
    {
        //Se llama en Start() del MonoBehavior
        void Start();
        //Inicio del respawm que preparara al objeto.
        void Begin();
        //Resetea las variables del objeto
        void ResetObject();
        //Para eliminar el objeto cuando la escena cambia
        void Delete();
        //Da la orden de hacer respawn.
        void Respawn();
    }
}
