using System;

namespace Facebook
{
    /// <summary>
    /// Enum representing what the getter properties should return if they do
    /// not exist in the dictionary.
    /// </summary>
    public enum IfNotExist
    {
        /// <summary>
        /// Add a new object with the appropriate type and return it
        /// </summary>
        AddNew,

        /// <summary>
        /// Return null.
        /// </summary>
        ReturnNull,
    }
}
