// Stand-in for the Crestron processor's SIMPL+ runtime: the Crestron.Logos.SplusObjects types the module uses,
// and a push for the host. The nonvolatile memory is kept in the file <instance name>.nvram in the working directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding
    {
    }

    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int position, bool isStructure, bool isArray) { }
    }

    public class SplusExecutionContext
    {
        public int SourceCodeLine;
    }

    public abstract class SplusObject
    {
        public Dictionary<uint, DigitalInput> m_DigitalInputList = new Dictionary<uint, DigitalInput>();
        public Dictionary<uint, DigitalOutput> m_DigitalOutputList = new Dictionary<uint, DigitalOutput>();
        readonly string nvramPath;
        SplusStructureBase nvram;

        protected SplusObject(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType) { nvramPath = InstanceName + ".nvram"; }

        public abstract void LogosSplusInitialize();

        public abstract void LogosSimplSharpInitialize();

        protected SplusStructureBase NVRAM
        {
            set
            {
                nvram = value;
                // Loading happens only when the derived class assigns NVRAM, so a new instance
                // with the same name picks up the values saved last.
                if (File.Exists(nvramPath))
                    nvram.Load(nvramPath);
            }
        }

        protected SplusExecutionContext SplusThreadStartCode(SignalEventArgs args) { return new SplusExecutionContext(); }

        protected void ObjectCatchHandler(Exception e) { Console.Error.WriteLine(e); }

        /// <summary>
        /// Writes the file after every handler, because the file is the only storage this stub
        /// keeps; the processor's nonvolatile memory needs no such save.
        /// </summary>
        protected void ObjectFinallyHandler(object eventInfo)
        {
            if (nvram != null)
                nvram.Save(nvramPath);
        }
    }

    public class SplusStructureBase
    {
        FieldInfo[] fields = new FieldInfo[0];

        public SplusStructureBase(SplusObject owner) { }

        public void PopulateCustomAttributeList(bool nonvolatile)
        {
            // The nonvolatile flag is ignored: only public fields marked with SplusStructAttribute
            // are kept, and Save casts each to ushort[].
            fields = Array.FindAll(GetType().GetFields(), f => f.IsDefined(typeof(SplusStructAttribute), false));
        }

        // One line a field, "name=value,value,...": ushort[] fields only.
        internal void Load(string path)
        {
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('=');
                FieldInfo field = Array.Find(fields, f => f.Name == parts[0]);
                if (field != null)
                    field.SetValue(this, Array.ConvertAll(parts[1].Split(','), ushort.Parse));
            }
        }

        internal void Save(string path)
        {
            File.WriteAllLines(path, Array.ConvertAll(fields, f => f.Name + "=" + string.Join(",", (ushort[])f.GetValue(this))));
        }
    }

    public class SignalEventArgs : EventArgs
    {
        public readonly DigitalInput Input;

        public SignalEventArgs(DigitalInput input) { Input = input; }
    }

    public class InputChangeHandlerWrapper
    {
        public readonly Func<object, object> Handler;

        public InputChangeHandlerWrapper(Func<object, object> handler, bool runInThread) { Handler = handler; }
    }

    public class DigitalInput
    {
        public readonly uint Signal;
        public readonly uint ArrayStart;
        public readonly List<InputChangeHandlerWrapper> OnDigitalPush = new List<InputChangeHandlerWrapper>();

        public DigitalInput(uint signal, SplusObject owner) : this(signal, signal, owner) { }

        public DigitalInput(uint signal, uint arrayStart, SplusObject owner)
        {
            Signal = signal;
            ArrayStart = arrayStart;
        }

        // The host's push: each handler in turn, on the calling thread.
        public void Push()
        {
            foreach (InputChangeHandlerWrapper wrapper in OnDigitalPush)
                wrapper.Handler(new SignalEventArgs(this));
        }
    }

    public class DigitalOutput
    {
        public uint Value;

        public DigitalOutput(uint signal, SplusObject owner) { }
    }

    // Indexed 1..count.
    public class InOutArray<T>
    {
        internal readonly T[] items;

        public InOutArray(int count, SplusObject owner) { items = new T[count]; }

        public T this[uint index]
        {
            get { return items[index - 1]; }
            set { items[index - 1] = value; }
        }
    }
}
