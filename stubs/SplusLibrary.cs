// Stand-in for the Crestron processor's SIMPL+ runtime: the Crestron.Logos.SplusLibrary functions the module calls.
using Crestron.Logos.SplusObjects;

namespace Crestron.Logos.SplusLibrary
{
    public static class Functions
    {
        public static bool TestForTrue(int value) { return value != 0; }

        public static int BoolToInt(bool value) { return value ? 1 : 0; }

        public static void SetArray(InOutArray<DigitalOutput> array, int value)
        {
            foreach (DigitalOutput output in array.items)
                output.Value = (uint)value;
        }

        public static void SetArray(ref ushort[] array, ushort value) { System.Array.Fill(array, value); }

        // The 1-based array position of the input whose push raised the event.
        public static uint GetLastModifiedArrayIndex(SignalEventArgs args) { return args.Input.Signal - args.Input.ArrayStart + 1; }
    }
}
