using System;

namespace Facebook
{
    /// <summary>
    /// Delegate called with the result of a Facebook request.
    /// </summary>
    public delegate void FacebookDelegate(FBResult result);
}
