using System;

namespace TypeDefs.Utils
{
    /// <summary>
    /// Base class of the [Serializable] data types: class X : Serializable&lt;X&gt;.
    /// </summary>
    [Serializable]
    public class Serializable<T>
    {
    }
}
