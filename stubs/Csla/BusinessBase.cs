// Stand-in for CSLA .NET Csla.Core.BusinessBase and its field manager: only the members PELSANIA.RALSAVEL.DMS uses, over .NET Framework classes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Csla.Core.FieldManager;

namespace Csla.Core.FieldManager
{
    [Serializable]
    public class FieldDataManager
    {
        private readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public bool FieldExists(IPropertyInfo propertyInfo)
        {
            return fields.ContainsKey(propertyInfo.Name);
        }

        internal bool TryGetValue(IPropertyInfo propertyInfo, out object value)
        {
            return fields.TryGetValue(propertyInfo.Name, out value);
        }

        internal void SetValue(IPropertyInfo propertyInfo, object value)
        {
            fields[propertyInfo.Name] = value;
        }
    }
}

namespace Csla.Core
{
    [Serializable]
    public abstract class BusinessBase : INotifyPropertyChanged
    {
        private readonly FieldDataManager fieldManager = new FieldDataManager();

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsChild { get; private set; }

        protected FieldDataManager FieldManager
        {
            get { return fieldManager; }
        }

        /// <summary>
        /// Returns info without recording it anywhere, unlike CSLA, which registers it in the
        /// type's property list.
        /// </summary>
        protected static PropertyInfo<P> RegisterProperty<P>(Type objectType, PropertyInfo<P> info)
        {
            return info;
        }

        protected P GetProperty<P>(PropertyInfo<P> propertyInfo)
        {
            object value;
            return fieldManager.TryGetValue(propertyInfo, out value) && value != null ? (P)value : default(P);
        }

        protected void LoadProperty<P>(PropertyInfo<P> propertyInfo, P newValue)
        {
            fieldManager.SetValue(propertyInfo, newValue);
        }

        /// <summary>
        /// This stub only coerces the value, stores it if it differs and raises PropertyChanged;
        /// CSLA's SetProperty also checks write authorization, marks the object dirty and runs its
        /// business rules.
        /// </summary>
        protected void SetProperty(IPropertyInfo propertyInfo, object newValue)
        {
            newValue = CoerceValue(propertyInfo.Type, newValue);
            object oldValue;
            if (fieldManager.TryGetValue(propertyInfo, out oldValue) && Equals(oldValue, newValue))
                return;
            fieldManager.SetValue(propertyInfo, newValue);
            OnPropertyChanged(propertyInfo.Name);
        }

        protected void MarkAsChild()
        {
            IsChild = true;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private static object CoerceValue(Type type, object value)
        {
            Type valueType = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null)
                return type.IsValueType && valueType == type ? Activator.CreateInstance(type) : null;
            if (valueType.IsInstanceOfType(value))
                return value;
            if (valueType.IsEnum)
                return value is string ? Enum.Parse(valueType, (string)value) : Enum.ToObject(valueType, value);
            return Convert.ChangeType(value, valueType);
        }
    }
}
