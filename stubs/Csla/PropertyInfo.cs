// Stand-in for CSLA .NET Csla/Csla.Core property metadata: only the members PELSANIA.RALSAVEL.DMS uses, over .NET Framework classes.
using System;

namespace Csla.Core
{
    public interface IPropertyInfo
    {
        string Name { get; }
        Type Type { get; }
    }
}

namespace Csla
{
    [Serializable]
    public class PropertyInfo<T> : Core.IPropertyInfo
    {
        public PropertyInfo(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public Type Type
        {
            get { return typeof(T); }
        }
    }
}

namespace Csla.Data
{
    internal static class Namespace { }
}

namespace Csla.Serialization
{
    internal static class Namespace { }
}
