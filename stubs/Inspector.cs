// Stand-in for the Unity editor's inspector and scene loader: reads and sets a serialized field
// by reflection, private or not, as a scene's data does.
using System.Reflection;

namespace UnityEngine
{
    public static class Inspector
    {
        public static void Set(object target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
        }

        public static T Get<T>(object target, string field)
        {
            return (T)Field(target, field).GetValue(target);
        }

        static FieldInfo Field(object target, string name)
        {
            for (var type = target.GetType(); ; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                    return field;
            }
        }
    }
}
