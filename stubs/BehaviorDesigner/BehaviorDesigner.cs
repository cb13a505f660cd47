// Stand-in for Behavior Designer's runtime: a BehaviorTree on an object runs the tasks of its
// ExternalBehavior (a settings asset listing task types and their field values) one after another,
// each from OnStart through OnUpdate until it is no longer Running.
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskCategoryAttribute : Attribute { public TaskCategoryAttribute(string category) { } }

    public abstract class Task
    {
        public GameObject gameObject;
        public Transform transform;
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
        public virtual void OnEnd() { }
        public virtual void OnReset() { }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public abstract class Action : Task { }
}

namespace BehaviorDesigner.Runtime
{
    /// <summary>One task of a tree: its type's name and the values of its fields.</summary>
    [Serializable]
    public class TaskData
    {
        public string type;
        public Dictionary<string, object> fields = new Dictionary<string, object>();
    }

    public class ExternalBehavior : ScriptableObject
    {
        public List<TaskData> tasks = new List<TaskData>();
    }

    public class BehaviorTree : MonoBehaviour
    {
        ExternalBehavior external;
        readonly List<Task> tasks = new List<Task>();
        int current = -1;
        bool currentStarted;

        /// <summary>Setting a tree starts it from its first task.</summary>
        public ExternalBehavior ExternalBehavior
        {
            get { return external; }
            set
            {
                external = value;
                tasks.Clear();
                foreach (var data in value.tasks)
                {
                    Type type = null;
                    foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                        if ((type = assembly.GetType(data.type)) != null) break;
                    var task = (Task)Activator.CreateInstance(type);
                    task.gameObject = gameObject;
                    task.transform = transform;
                    foreach (var pair in data.fields)
                    {
                        var f = type.GetField(pair.Key);
                        f.SetValue(task, Convert.ChangeType(pair.Value, f.FieldType));
                    }
                    tasks.Add(task);
                }
                current = 0;
                currentStarted = false;
            }
        }

        public bool IsRunning { get { return current >= 0 && current < tasks.Count; } }

        void Update()
        {
            while (IsRunning)
            {
                var task = tasks[current];
                if (!currentStarted) { currentStarted = true; task.OnStart(); }
                if (tasks.Count == 0 || task != tasks[current]) return; // the task set another tree
                if (task.OnUpdate() == TaskStatus.Running) return;
                task.OnEnd();
                current++;
                currentStarted = false;
            }
        }
    }
}
