// Stand-in for the MeldaRel.Phidgets library (the interface kit device as Home calls it): only the
// members HomeWindow calls, over the simulated kit of SimulatedKit.cs.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace MeldaRel.Phidgets
{
    /// <summary>
    /// InterfaceKit runs its events through a SimulatedKit and posts each attach, input and sensor
    /// callback to the SynchronizationContext that was current when it was built; without one, a
    /// plain SynchronizationContext runs them on the thread pool. AutoAttach and Attached pass
    /// through to the kit. Each read of Outputs builds new wrappers over the same output states,
    /// and Dispose removes the kit from the simulation.
    /// </summary>
    public class BitStateChangeEventArgs : EventArgs
    {
        public readonly int Index;
        public readonly bool State;

        public BitStateChangeEventArgs(int index, bool state)
        {
            Index = index;
            State = state;
        }
    }

    public class IndexSensorChangeEventArgs : EventArgs
    {
        public readonly int Index;
        public readonly int Value;

        public IndexSensorChangeEventArgs(int index, int value)
        {
            Index = index;
            Value = value;
        }
    }

    public delegate void BitStateChangeEventHandler(object sender, BitStateChangeEventArgs e);
    public delegate void IndexSensorChangeEventHandler(object sender, IndexSensorChangeEventArgs e);

    public class InterfaceKit : Component
    {
        private readonly SimulatedKit kit;
        private readonly List<int> filterSerialNumbers = new List<int>();

        public event EventHandler Attach;
        public event EventHandler Detach;
        public event BitStateChangeEventHandler InputChange;
        public event IndexSensorChangeEventHandler SensorChange;

        /// <summary>Raises its events on the thread that made it, as Home's handlers (which start a window timer) need.</summary>
        public InterfaceKit()
        {
            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
            kit = new SimulatedKit(this,
                delegate(object sender, EventArgs e) { context.Post(delegate { if (Attach != null) Attach(sender, e); }, null); },
                delegate(int index, bool state) { context.Post(delegate { if (InputChange != null) InputChange(this, new BitStateChangeEventArgs(index, state)); }, null); },
                delegate(int index, int value) { context.Post(delegate { if (SensorChange != null) SensorChange(this, new IndexSensorChangeEventArgs(index, value)); }, null); });
        }

        public bool AutoAttach
        {
            get { return kit.AutoAttach; }
            set { kit.AutoAttach = value; }
        }

        public List<int> FilterSerialNumbers { get { return filterSerialNumbers; } }

        public bool Attached { get { return kit.Attached; } }

        /// <summary>The kit's outputs, as Home's kit monitor reads them.</summary>
        public MeldaRel.SharedPhidgets.DigitalOutput[] Outputs
        {
            get
            {
                MeldaRel.SharedPhidgets.DigitalOutput[] outputs = new MeldaRel.SharedPhidgets.DigitalOutput[SimulatedKit.Count];
                for (int i = 0; i < outputs.Length; i++)
                    outputs[i] = new MeldaRel.SharedPhidgets.DigitalOutput(kit, i);
                return outputs;
            }
        }

        protected override void Dispose(bool disposing)
        {
            kit.Detach();
            base.Dispose(disposing);
        }
    }
}
