// Stand-in for the MeldaRel.SharedPhidgets library (the interface kit device shared over a
// dictionary, as Office and Melreren call it): only the members OfficeForm and FormController call,
// over the simulated kit of SimulatedKit.cs. ConnectionManager only records its URL and open state.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MeldaRel.Phidgets;

namespace MeldaRel.SharedPhidgets
{
    /// <summary>
    /// ConnectionManager only stores its URL and an open flag, and nothing reads either.
    /// InterfaceKit adds itself to the given container and builds its eight DigitalOutput wrappers
    /// once. It raises its events on whichever thread the SimulatedKit calls back from: the thread
    /// pool for Attach, and the standard-input reader thread for input and sensor changes. Its
    /// description, GUID, visibility and lock properties only hold values, and its serial-number
    /// filter is never consulted.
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

    public class ConnectionManager : Component
    {
        private string sharedDictionaryURL;
        private bool opened;

        public ConnectionManager() { }

        public ConnectionManager(IContainer container)
        {
            container.Add(this);
        }

        public string SharedDictionaryURL
        {
            get { return sharedDictionaryURL; }
            set { sharedDictionaryURL = value; }
        }

        public void OpenConnection()
        {
            opened = true;
        }

        public void CloseConnection()
        {
            opened = false;
        }
    }

    /// <summary>One digital output of the kit.</summary>
    public class DigitalOutput
    {
        private readonly SimulatedKit kit;
        private readonly int index;

        internal DigitalOutput(SimulatedKit kit, int index)
        {
            this.kit = kit;
            this.index = index;
        }

        public bool State
        {
            get { return kit.GetOutput(index); }
            set { kit.SetOutput(index, value); }
        }
    }

    public class InterfaceKit : Component
    {
        private readonly SimulatedKit kit;
        private readonly List<string> filterSerialNumbers = new List<string>();
        private readonly DigitalOutput[] outputs = new DigitalOutput[SimulatedKit.Count];

        public event EventHandler Attach;
        public event EventHandler Detach;
        public event BitStateChangeEventHandler InputChange;
        public event IndexSensorChangeEventHandler SensorChangeAsynchronous;

        public InterfaceKit(IContainer container)
        {
            container.Add(this);
            kit = new SimulatedKit(this,
                delegate(object sender, EventArgs e) { if (Attach != null) Attach(sender, e); },
                delegate(int index, bool state) { if (InputChange != null) InputChange(this, new BitStateChangeEventArgs(index, state)); },
                delegate(int index, int value) { if (SensorChangeAsynchronous != null) SensorChangeAsynchronous(this, new IndexSensorChangeEventArgs(index, value)); });
            for (int i = 0; i < outputs.Length; i++)
                outputs[i] = new DigitalOutput(kit, i);
        }

        public bool AutoAttach
        {
            get { return kit.AutoAttach; }
            set { kit.AutoAttach = value; }
        }

        public string ComponentDescriptionPrefix { get; set; }
        public string GUID { get; set; }
        public bool Invisible { get; set; }
        public bool OverrideDesignTimeLock { get; set; }

        public List<string> FilterSerialNumbers { get { return filterSerialNumbers; } }

        public bool Attached { get { return kit.Attached; } }

        public DigitalOutput[] Outputs { get { return outputs; } }

        protected override void Dispose(bool disposing)
        {
            kit.Detach();
            base.Dispose(disposing);
        }
    }
}
