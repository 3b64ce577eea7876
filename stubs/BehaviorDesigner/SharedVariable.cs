// Stands in for Behavior Designer's shared variables (BehaviorDesigner.Runtime): a named value that tasks and the tree share.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        public string Name { get; set; }

        public abstract object GetValue();

        public abstract void SetValue(object value);
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        public T Value { get; set; }

        public override object GetValue()
        {
            return Value;
        }

        public override void SetValue(object value)
        {
            Value = (T)value;
        }
    }

    public class SharedInt : SharedVariable<int>
    {
    }

    public class SharedFloat : SharedVariable<float>
    {
    }

    public class SharedVector3 : SharedVariable<Vector3>
    {
    }

    public class SharedGameObject : SharedVariable<GameObject>
    {
    }
}
