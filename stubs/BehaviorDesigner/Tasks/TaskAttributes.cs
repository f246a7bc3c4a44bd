// Stand-in for Behavior Designer's task attributes (replacement for Behavior Designer).
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class TaskCategoryAttribute : Attribute
    {
        public readonly string Category;

        public TaskCategoryAttribute(string category)
        {
            Category = category;
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class TaskDescriptionAttribute : Attribute
    {
        public readonly string Description;

        public TaskDescriptionAttribute(string description)
        {
            Description = description;
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class TaskIconAttribute : Attribute
    {
        public readonly string IconPath;

        public TaskIconAttribute(string iconPath)
        {
            IconPath = iconPath;
        }
    }

    /// <summary>Marks a shared field that should refer to a variable.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SharedRequiredAttribute : Attribute
    {
    }
}
