/*
 * Tutorial progress states; Complete is listed first, so it is the default value.
 */
using UnityEngine;

namespace Bravotec.Constants
{
    public enum TutorialState
    {
        Complete,
        PartA,
        PartB,
        PartC
    }


}
