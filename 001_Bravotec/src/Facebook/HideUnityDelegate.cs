using System;

namespace Facebook
{
    /// <summary>
    /// Delegate called when ShowUnity occurs
    /// </summary>
    public delegate void HideUnityDelegate(bool isUnityShown);
}
