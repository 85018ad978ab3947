using System;

namespace Facebook
{
    /// <summary>
    /// Delegate for Init with no parameters.
    /// </summary>
    public delegate void InitDelegate();
}
