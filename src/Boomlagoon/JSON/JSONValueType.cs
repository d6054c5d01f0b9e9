using System;

namespace Boomlagoon.JSON
{
    /// <summary>
    /// 
    /// Defines the supported JSON datatypes.
    /// 
    /// </summary>
    public enum JSONValueType
    {
        /// <summary>
        /// Member order fixes the underlying values, String = 0 through Null = 5.
        /// </summary>
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null,
    }
}
