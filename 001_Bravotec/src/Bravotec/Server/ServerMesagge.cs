/*
 * Outcome codes for server exchanges; Complete, listed first, is the enum's default value.
 */
using UnityEngine;

namespace Bravotec.Server {
    public enum ServerMesagge
    {
        Complete,
        Incomplete,
        Error,
        NoConection
    }

}
