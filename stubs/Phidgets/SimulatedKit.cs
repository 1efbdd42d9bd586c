// Stand-in for the Phidgets interface kit device, shared by both of its libraries (MeldaRel.Phidgets
// and MeldaRel.SharedPhidgets): a simulated kit with 8 inputs, 8 outputs and 8 sensors. Output
// changes are printed on standard output; lines on standard input ("input N true|false",
// "sensor N VALUE") change inputs and sensors of every attached kit in the process.
using System;
using System.Collections.Generic;
using System.Threading;

namespace MeldaRel.Phidgets
{
    /// <summary>
    /// SimulatedKit holds eight inputs, outputs and sensors per kit. Setting AutoAttach to true
    /// adds the kit to a static list and starts a single background reader on the first such kit.
    /// About 200 ms later, on the thread pool, it marks the kit attached and calls the attach
    /// callback. The reader applies each well-formed standard-input line to every attached kit and
    /// calls back only when a value actually changes. Detach removes the kit from the list without
    /// any callback.
    /// </summary>
    internal delegate void InputChanged(int index, bool state);
    internal delegate void SensorChanged(int index, int value);

    internal class SimulatedKit
    {
        public const int Count = 8;

        private static readonly List<SimulatedKit> kits = new List<SimulatedKit>();
        private static Thread reader;

        private readonly bool[] inputs = new bool[Count];
        private readonly bool[] outputs = new bool[Count];
        private readonly int[] sensors = new int[Count];
        private readonly EventHandler attach;
        private readonly InputChanged inputChange;
        private readonly SensorChanged sensorChange;
        private readonly object sender;
        private bool autoAttach;
        private volatile bool attached;

        public SimulatedKit(object sender, EventHandler attach, InputChanged inputChange, SensorChanged sensorChange)
        {
            this.sender = sender;
            this.attach = attach;
            this.inputChange = inputChange;
            this.sensorChange = sensorChange;
        }

        public bool Attached { get { return attached; } }

        /// <summary>Setting it attaches the kit a moment later, as a device does, raising Attach.</summary>
        public bool AutoAttach
        {
            get { return autoAttach; }
            set
            {
                autoAttach = value;
                if (!value || attached)
                    return;
                lock (kits)
                {
                    kits.Add(this);
                    if (reader == null)
                    {
                        reader = new Thread(ReadInput);
                        reader.IsBackground = true;
                        reader.Start();
                    }
                }
                ThreadPool.QueueUserWorkItem(delegate
                {
                    Thread.Sleep(200);
                    attached = true;
                    attach(sender, EventArgs.Empty);
                });
            }
        }

        public bool GetOutput(int index)
        {
            return outputs[index];
        }

        public void SetOutput(int index, bool state)
        {
            if (outputs[index] == state)
                return;
            outputs[index] = state;
            Console.WriteLine("InterfaceKit output {0} = {1}", index, state);
        }

        public void Detach()
        {
            lock (kits)
                kits.Remove(this);
            attached = false;
        }

        private static void ReadInput()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                int index, value;
                bool state;
                if (words.Length != 3 || !int.TryParse(words[1], out index) || index < 0 || index >= Count)
                    continue;
                SimulatedKit[] current;
                lock (kits)
                    current = kits.ToArray();
                foreach (SimulatedKit kit in current)
                {
                    if (!kit.attached)
                        continue;
                    if (words[0] == "input" && bool.TryParse(words[2], out state) && kit.inputs[index] != state)
                    {
                        kit.inputs[index] = state;
                        kit.inputChange(index, state);
                    }
                    else if (words[0] == "sensor" && int.TryParse(words[2], out value) && kit.sensors[index] != value)
                    {
                        kit.sensors[index] = value;
                        kit.sensorChange(index, value);
                    }
                }
            }
        }
    }
}
